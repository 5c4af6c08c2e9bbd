using UnityEngine;

public class DragDebug : MonoBehaviour 
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	   // Logs and draws the pointer ray for one second every frame.
	   Debug.Log(Camera.mainCamera.ScreenPointToRay(Input.mousePosition));
	   
	   Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
	   Debug.DrawRay(ray.origin, ray.direction, Color.red,1.0f);
	}
}
