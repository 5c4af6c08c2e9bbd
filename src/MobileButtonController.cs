using UnityEngine;

public class MobileButtonController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Keeps the screen on during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.touches.Length > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			//Send actions to items
			RaycastHit hit;
			// Casts forward from the touch's world point; a touch on a button sends Activate once,
			// when it begins.
			if(Physics.Raycast(Camera.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position), Vector3.forward, out hit, Mathf.Infinity))
			{
				if(hit.collider.GetComponent<MenuButtons>())
				{
					hit.collider.SendMessage("Activate");
				}
			}
		}
	}
}
