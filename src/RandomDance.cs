/*
 * Plays one of ten dance clips, suffix 0 to 9, chosen at random.
 */
using UnityEngine;

public class RandomDance : MonoBehaviour {
	
	void Start () {
		animation.Play( "Dancing_Squirrel@dance" + Random.Range( 0, 10 ) );
	}
}
