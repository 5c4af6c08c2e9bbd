using UnityEngine;

/// <summary>
/// Knows the real ball and counts the copy balls in play; a copy taken out of play is only
/// deactivated, so it can be reactivated later.
/// </summary>
public class BallManager : MonoBehaviour 
{
	//the ball that is not a copy
	public GameObject realBall;
	
	//number of copy balls in play
	public int GetBallsInGame()
	{
		int copies = 0;
		
		foreach (GameObject ball in GameObject.FindGameObjectsWithTag("AffectedByWind")) 
		{
			if(ball.GetComponent<Ball>().isCopy == true)
			{
				copies++;
			}
		}
		return copies;
	}
	
	//take a copy out of play
	public void DespawnCopyBall(GameObject copy)
	{
		copy.SetActive(false);
	}
}
