/*
 * Plays Move while the nut is within chompDistance of this object and Idle otherwise, rechecked
 * each frame.
 */
using UnityEngine;

public class TryNut : MonoBehaviour {
	public Transform nut;
	public float chompDistance;
	
	void Update ()
	{
		if ( Vector3.Magnitude( nut.position - transform.position ) < chompDistance ) {
			animation.CrossFade( "Move" );
		}
		else {
			animation.CrossFade( "Idle" );
		}
	}
}
