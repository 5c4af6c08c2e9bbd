/*
 * Drives the lemur animation: any collision restarts Move, and LemurAppear, started as a coroutine
 * by TimedNutShooting, plays Rage once then Idle.
 */
using UnityEngine;
using System.Collections;

public class Appear : MonoBehaviour 
{
	public Animation lemur;
		
	void Start () {

	}
	
	public void OnCollisionEnter ( Collision col ) { 
		lemur.Rewind( "Move" );
		lemur.CrossFade( "Move" );
	}
	
	public IEnumerator LemurAppear()
	{
		lemur.CrossFade( "Rage" );
		yield return new WaitForSeconds( lemur["Rage"].length );
		lemur.CrossFade( "Idle" );
	}
}
