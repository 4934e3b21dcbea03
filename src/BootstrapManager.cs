using System.Collections;
using UnityEngine;

/// <summary>
/// The game's start: once every Start has subscribed, it finalizes loading with the level to play
/// (null: LevelManager's shuffled list picks) and whether the save is continued.
/// </summary>
public class BootstrapManager : Singleton<BootstrapManager>
{
	#region Variables
	[Header("Settings")]
	[Tooltip("Level to start on, null to let the shuffled list pick")]
	public Level_ScriptableObject levelToLoad;
	public bool continueGame;
	public bool useOnBoarding;
	#endregion

	#region Events
	public delegate void LoadFinalizedHandler(Level_ScriptableObject level_scriptable, bool continue_game);
	public event LoadFinalizedHandler LoadFinalized;
	#endregion

	#region Unity Methods
	private IEnumerator Start() {
		// One frame later, so that every Start has subscribed.
		yield return null;
		LoadFinalized?.Invoke(levelToLoad, continueGame);
	}
	#endregion
}
