using UnityEngine;
using QualatraLevelManager;

/// <summary>
/// The ID selects the action: 0 goes to the menu, 1 goes to the next level, anything else reloads
/// the current scene.
/// </summary>
public class MenuButtons : MonoBehaviour 
{
	//if button ID 0 = menu; 1 = play, any other = play again
	public int ID = 0;
	
	//button activate action
	public void Activate()
	{
		if(ID == 0)
		{
			//to menu
			Application.LoadLevel("Level_Manager");
		}
		else if(ID == 1)
		{
			//play
			//increment game level per array level
		    int level = PlayerPrefs.GetInt("LevelNO" ) + 1; 
		    // Levels are counted from zero; past the group's last level it goes back to level 0
		    // and the stored group id goes up by one.
		    if (level < LevelManager.GetLevelsCountInGroup(LevelManager.GetCurrentGroup())) 
		    { 
		        Debug.Log("siguiente");
		        LevelManager.SetCurrentLevelInCurrentGroup(level); 
		        PlayerPrefs.SetInt("LevelNO", level); 
		    }
		    else 
		    { 
		        PlayerPrefs.SetInt("LevelNO", 0); 
		  		
		  		//if theres another group activate it
		  		PlayerPrefs.SetInt("GroupID", PlayerPrefs.GetInt("GroupID") + 1);
		    }
			
			Application.LoadLevel("GAME");
		}
		else
		{
			//play again
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	//reductive mode with mouse pointing the buttons (to debug inconvenients)
	void OnMouseUpAsButton()
	{
		Activate();
	}
}
