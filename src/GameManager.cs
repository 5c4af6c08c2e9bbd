using UnityEngine;

/// <summary>
/// The ball waits until it is let go; then the game is playing.
/// </summary>
public enum GameState
{
	waiting,
	playing
}

/// <summary>
/// Holds the sound setting, the game state and the stars collected in the current try.
/// </summary>
public class GameManager : MonoBehaviour 
{
	//sounds on or off
	public bool soundsEnabled = true;
	
	//state of the game
	public GameState gameState = GameState.waiting;
	
	//stars collected
	public int stars = 0;
	
	//the ball is let go, play begins
	public void GameStart()
	{
		gameState = GameState.playing;
	}
	
	//back to no stars
	public void ResetStars()
	{
		stars = 0;
	}
}
