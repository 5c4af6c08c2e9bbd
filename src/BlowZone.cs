using UnityEngine;

public class BlowZone : MonoBehaviour 
{
	//add a little force to ball
	public Vector3 windForce;
	
	//method to add force while player or ball is contained on blowzone
	void OnTriggerStay(Collider col)
	{
		// Force is added on each physics step while a ball tagged AffectedByWind stays in the
		// trigger.
		if(col.tag == "AffectedByWind")
		{
			col.rigidbody.AddForce(windForce);
		}
	}
}
