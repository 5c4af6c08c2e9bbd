using UnityEngine;

/// <summary>
/// Fires the nut cannons' nuts, each a copy of the nut it holds.
/// </summary>
public class NutManager : MonoBehaviour 
{
	//the nut to copy
	public GameObject nut;
	
	//impulse of each shot
	public float shootForce = 10.0f;
	
	//fire from the shooter's post, toward its orientation
	public void SpawnNut(TimedNutShooting shooter)
	{
		GameObject shot = Instantiate(nut, shooter.shootPost.position, shooter.shootPost.rotation) as GameObject;
		shot.GetComponent<Rigidbody>().AddForce(Vector3.right * shooter.orientation * shootForce, ForceMode.Impulse);
	}
}
