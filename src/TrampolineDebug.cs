/*
 * Pressing A while idle plays the trampoline animation with morph clip 1, then later returns to
 * idle with clip 0.
 */
using UnityEngine;

public class TrampolineDebug : MonoBehaviour 
{
	private MegaMorphAnimator animator;
	private float time = 0.0f;
	public float endAnimTime = 4.0f;
	// Use this for initialization
	void Start () 
	{
		animator = GetComponent<MegaMorphAnimator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if(Input.GetKeyDown(KeyCode.A) && animation.IsPlaying("idle"))
	    {
	        animation.Play("trampoline");
	        animator.PlayClip(1);
	        
	        time = Time.time;
	    }
	    // With endAnimTime 4, the cross-fade starts once more than 4 seconds have passed since the
	    // press.
	    if(animation.IsPlaying("trampoline") && !animation.IsPlaying("idle") && Time.time - time > endAnimTime)
	    {
	        animation.CrossFade("idle");
	        animator.PlayClip(0);
	    }
	}
}
