/*
 * Plays the mouth morph clip once at start, then each frame spins the object about its forward
 * axis and bobs it above its start position.
 */
using UnityEngine;

public class AnimatedNut : MonoBehaviour 
{
	public MegaMorphAnimator anim;
	public float duration = 1f;
	public float distance = 1f;
	
	private Vector3 initialPos;
	
	void Start () 
	{
		anim.PlayClip( "mouth" );
		initialPos = transform.position;
	}
	
	void Update () 
	{
		transform.Rotate( Vector3.forward*45*Time.deltaTime );
		float progress =  Time.time / duration * 2 * Mathf.PI;
		// At time 0 the cosine gives full distance; at half a duration it gives 0, back at the
		// start height.
		float floatDistance = Mathf.Cos(progress)*0.5f + 0.5f;
		transform.position = initialPos + Vector3.up*floatDistance*distance;
	}
}
