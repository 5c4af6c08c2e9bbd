using UnityEngine;

/// <summary>
/// A block the ball can knock about; Restart puts it back as it was when the level started.
/// </summary>
public class TurnToDestructable : MonoBehaviour 
{
	//start place
	private Vector3 startPos;
	private Quaternion startRot;
	
	void Start()
	{
		startPos = transform.position;
		startRot = transform.rotation;
	}
	
	//back to the start
	public void Restart()
	{
		transform.position = startPos;
		transform.rotation = startRot;
		renderer.enabled = true;
		collider.enabled = true;
	}
}
