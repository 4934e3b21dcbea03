using UnityEngine;

/// <summary>
/// Fades the loading screen in between levels, and out once the new level is loaded.
/// </summary>
public class TransitionManager : Singleton<TransitionManager>
{
	#region References
	[Header("References")]
	public CanvasGroup loadingScreen;
	#endregion

	#region Public Methods
	public void FadeToLoadingScreen(float duration) {
		DoTweenHelpers.AlphaTo(loadingScreen, 1, duration);
	}
	#endregion

	#region Event Handlers
	private void LevelManager_OnLevelLoaded(Level_ScriptableObject level_scriptable) {
		DoTweenHelpers.AlphaTo(loadingScreen, 0, GameManager.Instance.gameSettings.newLevelTransition.fadeOutDuration);
	}
	#endregion

	#region Unity Methods
	private void Start() {
		LevelManager.Instance.LevelLoaded += LevelManager_OnLevelLoaded;
	}
	#endregion
}
