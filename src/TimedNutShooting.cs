/*
 * Cycles a cannon through wait, shoot and rest states, timed from the last reset of time. After
 * waitTime it starts both Move clips. For the last three quarters of shotStateTime it eases both
 * clips toward an oscillating pose and has NutManager spawn a nut every shootRate seconds.
 * Afterwards it starts LemurAppear, returns to Idle and waits again.
 */
using UnityEngine;

public class TimedNutShooting : MonoBehaviour 
{
	public Appear lemur;
	public Animation cannon;
	public Transform shootPost;
	public float orientation = 1.0f;

	public float waitTime;
	public float shotStateTime;
	public float shootRate;

	private bool shooted;
	private float time;
	private float shootTime;
	
	private NutManager nutManager;
	
	void Start () 
	{
		orientation = 1.0f;
		nutManager = FindObjectOfType(typeof(NutManager)) as NutManager;
		time = Time.time;
		shootTime = Time.time;
	}
	
	void Update () 
	{
		if (!shooted)
		{
			if ( Time.time - time > waitTime ) 
			{
				cannon.CrossFade( "Move" );
				animation.CrossFade( "Move" );
				shooted = true;
				time = Time.time;
			}
		}
		else if ( Time.time - time > shotStateTime * 0.25f &&  Time.time - time < shotStateTime  ) 
		{
			// This uses absolute Time.time, so one oscillation lasts four shotStateTime. The
			// target pose stays within the first 30% of the clip.
			float shotProgress =  Time.time / shotStateTime * 0.25f * 2 * Mathf.PI;
			float normalizedTime = (Mathf.Cos(shotProgress)*0.5f + 0.5f) * 0.3f;
			animation["Move"].normalizedTime = Mathf.Lerp(animation["Move"].normalizedTime,normalizedTime,0.1f);
			cannon.animation["Move"].normalizedTime = Mathf.Lerp(cannon.animation["Move"].normalizedTime,normalizedTime,0.1f);
			if ( Time.time - shootTime > shootRate ) 
			{
				nutManager.SpawnNut( this );
				shootTime = Time.time;
			}
		}
		else if ( Time.time - time > shotStateTime  ) 
		{
			StartCoroutine( lemur.LemurAppear() );
			cannon.CrossFade( "Idle" );
			animation.CrossFade( "Idle" );
			shooted = false;
			time = Time.time;
		}
		else 
		{
			// During the first quarter of the shot state, both clips are held at their first
			// frame.
			animation["Move"].normalizedTime = 0;
			cannon.animation["Move"].normalizedTime = 0;
		}
	}
}
