using UnityEngine;

namespace QualatraLevelManager
{
	/// <summary>
	/// Levels come in groups; the current group id and level are the ones the menus keep in
	/// PlayerPrefs "GroupID" and "LevelNO".
	/// </summary>
	public static class LevelManager
	{
		//number of levels of each group, from group id 1
		private static readonly int[] levelsInGroup = { 10, 10, 10 };
		
		public static int GetCurrentGroup()
		{
			return PlayerPrefs.GetInt("GroupID");
		}
		
		public static int GetLevelsCountInGroup(int group)
		{
			return levelsInGroup[group - 1];
		}
		
		public static void SetCurrentLevelInCurrentGroup(int level)
		{
			PlayerPrefs.SetInt("LevelNO", level);
		}
	}
}
