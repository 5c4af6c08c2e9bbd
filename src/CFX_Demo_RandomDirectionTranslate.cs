/*
 * Picks a direction once at start and moves the object along it each frame, optionally adding a
 * gravity drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {	
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public float speed = 30;
	public bool gravity;
	
	private Vector3 dir;
	
	void Start ()
	{	
		// Every component is nonnegative here, so only a negative axis or baseDir can point the
		// direction backwards.
		dir = new Vector3( Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f) ).normalized;
		dir.Scale(axis);
		dir += baseDir;
	}
	
	void Update ()
	{
		transform.Translate(dir * speed * Time.deltaTime);
		
		if(gravity)
			transform.Translate(Physics.gravity*Time.deltaTime);
	}
}
