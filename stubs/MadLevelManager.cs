// Stand-in for the level-select asset (namespace MadLevelManager), which can't be had here: the level
// that its level select loads, and each level's completion, kept in PlayerPrefs.
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevel
	{
		// Set by the level select when it loads a level.
		public static string arguments;
		public static string currentLevelName;
	}

	public static class MadLevelProfile
	{
		public static void SetCompleted(string levelName, bool completed) { PlayerPrefs.SetInt("completed " + levelName, completed ? 1 : 0); }
		public static bool IsCompleted(string levelName) { return PlayerPrefs.GetInt("completed " + levelName) == 1; }
	}
}
