/*
 * Pressing A plays the morph clip at index randomizer, and once the current time reaches that
 * clip's end, clip 7 plays.
 */
using UnityEngine;

public class FaceControl : MonoBehaviour 
{
	//Morph animator
	private MegaMorphAnimator animator;
	
	//inicio
	public int randomizer;
	
	//initialization method
	void Start () 
	{
		animator = GetComponent<MegaMorphAnimator>();
	}
	
	//stuff per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			animator.PlayClip(randomizer);
		}
		
		if(animator.GetTime() >= animator.clips[randomizer].end)
		{
			animator.PlayClip(7);
		}
		
	}
}
