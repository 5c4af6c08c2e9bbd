/*
 * Fires the particle effect at set points of the looping Take 001 clip, with hitNumber recording
 * how many points have passed.
 */
using UnityEngine;

public class TableTry : MonoBehaviour {
	
	public ParticleSystem particle;
	private int hitNumber;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Bursts begin past 21.5%, 30% and 43% of the clip. Past 95%, the effect stops, the clip
		// rewinds and hitNumber returns to 0.
		switch (hitNumber)
		{
		case 0:
			if (this.animation["Take 001"].normalizedTime > 0.215f)
			{
				particle.Play();
				hitNumber++;
			}
			break;
		case 1:
			if (this.animation["Take 001"].normalizedTime > 0.3f)
			{
				particle.Stop();
				particle.Play();
				hitNumber++;
			}
			break;
		case 2:
			if (this.animation["Take 001"].normalizedTime > 0.43f)
			{
				particle.Stop();
				particle.Play();
				hitNumber++;
			}
			break;
		default:
			if (this.animation["Take 001"].normalizedTime > 0.95f)
			{
				particle.Stop();
				this.animation["Take 001"].normalizedTime = 0.0f;
				hitNumber = 0;
			}
			break;
		}
	}
}
