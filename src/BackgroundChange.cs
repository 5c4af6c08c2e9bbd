using UnityEngine;

public class BackgroundChange : MonoBehaviour 
{
	//bg to load
	public int bgSelect;
	
	//world bkground
	[HideInInspector]
	public Texture2D[] bgrounds;
	
	//distance of depth 
	public float backgroundDepth = 1.0f;
	
	//method that start the first application required
	void Start () 
	{
		// Picks a random index; bgrounds must not be empty.
		bgSelect = Random.Range(0, bgrounds.Length);
	}
	
	//method that does stuff per second
	void Update () 
	{
		//check bg texture
		if(renderer.material.mainTexture != bgrounds[bgSelect])
		{
			renderer.material.mainTexture = bgrounds[bgSelect];
		}
		
		//ubicate bg in depth
		transform.position = Vector3.forward * backgroundDepth;
	}
}
