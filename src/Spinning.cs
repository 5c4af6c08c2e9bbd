/*
 * Rotates the object about its forward axis at 90 degrees per second.
 */
using UnityEngine;

public class Spinning : MonoBehaviour {
	
	void Update () {
		transform.Rotate( Vector3.forward * 90 * Time.deltaTime );
	}
}
