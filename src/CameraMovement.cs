using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the start position, zooms in over five seconds, then follows the ball nearest the goal.
/// </summary>
public class CameraMovement : MonoBehaviour 
{
	/************* PUBLIC VARIABLES ***********/
	
	public bool followCamera = false;
	public bool zoomIn1 = false;
	public bool zoomIn2 = false;
	
	//position of delay
	public Vector3 initialPos = Vector3.zero;
	
	//the current target
	public GameObject ball;
	
	//the target goal
	public GameObject goal;
	
	//manager
	public GameManager manager;
	
	//Clamping limits
	public Vector2 minMaxX = Vector2.zero;
	public Vector2 minMaxY = Vector2.zero;
	
	//smoothdamp camera velocity
	public Vector3 camVel = Vector3.zero;
	
	//method that finds the targets and animates the camera start
	IEnumerator Start()
	{
		ball = GameObject.FindWithTag("AffectedByWind");
		goal = GameObject.FindWithTag("Goal");
		
		//desactivate top limit in levels with clamp limits
		if(minMaxX != Vector2.zero || minMaxY != Vector2.zero)
		{
			GameObject.Find("limitTop").SetActive(false);
		}
		
		transform.position = initialPos;
		manager = FindObjectOfType(typeof(GameManager)) as GameManager;
		
		//Animating camera delay
		
		yield return new WaitForSeconds(3.0f);
		zoomIn1 = true;
		// After 3 seconds the start target moves to z -20; one second later the ball is followed,
		// then normal follow begins.
		initialPos.z = -20.0f;
		
		yield return new WaitForSeconds(1.0f);
		zoomIn2 = true;
		
		yield return new WaitForSeconds(1.0f);
		followCamera = true;
	}
	
	//method to do some stuff
	void FixedUpdate()
	{
		//if the main camera havent a target
		if(!ball)
		{
			ball = GameObject.FindWithTag("AffectedByWind");
		}
		
		//start game and camera without delay
		if(manager.gameState == GameState.playing && ball && followCamera)
		{
			//camera folow
			//if has clamping limits
			if(minMaxX != Vector2.zero || minMaxY != Vector2.zero)
			{
				transform.position = Vector3.SmoothDamp(transform.position, ball.transform.position, ref camVel, 0.1f);
				// Clamped to the level limits with depth fixed at -20.
				transform.position = new Vector3(Mathf.Clamp(transform.position.x, minMaxX.x, minMaxX.y), Mathf.Clamp(transform.position.y, minMaxY.x, minMaxY.y), -20.0f);
			}
			
			//find copy mas cerca a la meta
			NearestToGoal();
		}
		else if(followCamera == false && zoomIn1 == true && zoomIn2 == true)
		{
			//camera folow
			//if has clamping limits
			if((minMaxX != Vector2.zero || minMaxY != Vector2.zero) && ball)
			{
				transform.position = Vector3.SmoothDamp(transform.position, ball.transform.position + Vector3.back * 20.0f, ref camVel, 0.25f);
				transform.position = new Vector3(Mathf.Clamp(transform.position.x, minMaxX.x, minMaxX.y), Mathf.Clamp(transform.position.y, minMaxY.x, minMaxY.y), transform.position.z);
			}
			
			//find copy mas cerca a la meta
			NearestToGoal();
		}
		else if(followCamera == false && zoomIn1 == true)
		{
			//camera folow
			//if has clamping limits
			if(minMaxX != Vector2.zero || minMaxY != Vector2.zero)
			{
				transform.position = Vector3.SmoothDamp(transform.position, initialPos, ref camVel, 0.25f);
				transform.position = new Vector3(Mathf.Clamp(transform.position.x, minMaxX.x, minMaxX.y), Mathf.Clamp(transform.position.y, minMaxY.x, minMaxY.y), transform.position.z);
			}
			
			//find copy mas cerca a la meta
			NearestToGoal();
		}
	}
	
	private void NearestToGoal()
	{
		// Only visible balls count; if none is visible the target becomes null and is looked up
		// again by tag on the next step.
		float shortestDistance = Mathf.Infinity;
		GameObject shortestDistanceObject = null;
		
		GameObject[] copys = GameObject.FindGameObjectsWithTag("AffectedByWind");
		
		foreach (GameObject copy in copys) 
		{
		    if(Vector3.Magnitude(goal.transform.position - copy.transform.position) < shortestDistance && copy.renderer.enabled == true)
		    {
		        shortestDistance = Vector3.Magnitude(goal.transform.position - copy.transform.position);
		        shortestDistanceObject = copy;
		    }
		}
		
		ball = shortestDistanceObject;
	}
	
	//changer target
	public void ChangeTarget(GameObject target)
	{
		ball = target;
	}
	
	//get the target
	public GameObject GetTarget()
	{
		return ball;
	}
}
