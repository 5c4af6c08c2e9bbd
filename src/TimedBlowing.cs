/*
 * Sets the Move3 clip to play at half speed.
 */
using UnityEngine;

public class TimedBlowing : MonoBehaviour 
{
	void Start ()
	{
		animation["Move3"].speed = 0.5f;
	}
}
