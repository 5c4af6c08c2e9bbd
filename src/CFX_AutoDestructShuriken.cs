/*
 * On each enable, plays the attached audio if a GameManager is found with sounds enabled. It then
 * checks the particle system every half second and, once it is dead, deactivates or destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	private GameManager manager;
	
	void OnEnable()
	{
		manager  = FindObjectOfType(typeof(GameManager)) as GameManager;
		
		
		if(audio && manager && manager.soundsEnabled)
		{
			audio.Play();
		}
		
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(true) {
			yield return new WaitForSeconds(0.5f);
			// IsAlive(true) includes child systems, so the effect ends only when every one of them
			// has finished.
			if(!particleSystem.IsAlive(true)) {
				if(OnlyDeactivate) {
					gameObject.SetActive(false);
				}
				else
					Destroy(gameObject);
				break;
			}
		}
	}
}
