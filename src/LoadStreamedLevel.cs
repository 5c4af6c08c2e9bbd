/*
 * On start, stores 1 under both the LevelNO and GroupID player preferences.
 */
using UnityEngine;
using QualatraLevelManager;

public class LoadStreamedLevel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("LevelNO", 1);
        PlayerPrefs.SetInt("GroupID", 1);
    }
	
}
