/*
 * Builds an ecological score across days and counts the current day's work by kind. Each landing
 * adds the zone's landing score and sets landedToday. Each worked interactable whose asset matches
 * one of four settings assets adds that kind's score and bumps its daily counter. The LateEvening
 * phase resets the daily fields but keeps the score, and ratings are computed from the score and
 * crew activity when asked for.
 */
using UnityEngine;

/// <summary>
/// Counts the day's work on the planet's ecology and keeps the ecological score.
/// </summary>
public class ScoreManager : Singleton<ScoreManager>
{
	#region Variables
	[Header("State")]
	public int currentEcologicalScore;
	public bool landedToday;
	public int treesCutDownTodayAmount;
	public int rockDestroyedTodayAmount;
	public int treesPlantedTodayAmount;
	public int pollutionCleanedTodayAmount;
	#endregion

	#region Public Methods
	/// <summary>
	/// One level per ecologicalScorePerLevel points, rounded down and kept within ±maxRating.
	/// </summary>
	public int GetEcologicalPenaltyLevel() {
		GameSettings_ScriptableObject game_settings = GameManager.Instance.gameSettings;
		// The float division floors toward negative infinity: a score of -25 with 10 points per
		// level gives -2.5, then -3, where integer division would give -2. With a maxRating of 2,
		// the clamp then returns -2.
		int level = Mathf.FloorToInt((float)currentEcologicalScore / game_settings.ecologicalScorePerLevel);
		return Mathf.Clamp(level, -game_settings.maxRating, game_settings.maxRating);
	}

	public int GetEcologicalRating() {
		// Negative penalty levels count as a rating of 0.
		return Mathf.Max(GetEcologicalPenaltyLevel(), 0);
	}

	public int GetEfficiencyRating() {
		// An activity rate of 0.5 with a maxRating of 5 gives 2.5, which Mathf.RoundToInt rounds
		// to the even 2.
		return Mathf.RoundToInt(CrewManager.Instance.GetAverageActivityRate() * GameManager.Instance.gameSettings.maxRating);
	}
	#endregion

	#region Event Handlers
	private void LevelManager_OnLateLevelLoaded(Level_ScriptableObject level_scriptable) {
		landedToday = true;
		currentEcologicalScore += level_scriptable.linkedZone.landingScore;
	}

	private void InteractableManager_OnInteractableInteracted(InteractableDynamic interactable) {
		GameSettings_ScriptableObject game_settings = GameManager.Instance.gameSettings;
		// Assets are compared by reference, and an interactable matching none of the four leaves
		// the score and the counters unchanged.
		if (interactable.interactableSO == game_settings.interactableTreeSO) {
			treesCutDownTodayAmount++;
			currentEcologicalScore += game_settings.treeCutDownScoreAmount;
		}
		else if (interactable.interactableSO == game_settings.interactableBreakableWallSO) {
			rockDestroyedTodayAmount++;
			currentEcologicalScore += game_settings.rockDestroyedScoreAmount;
		}
		else if (interactable.interactableSO == game_settings.interactablePollutionSO) {
			pollutionCleanedTodayAmount++;
			currentEcologicalScore += game_settings.pollutionCleanedScoreAmount;
		}
		else if (interactable.interactableSO == game_settings.interactableFertileGroundSO) {
			treesPlantedTodayAmount++;
			currentEcologicalScore += game_settings.treePlantedScoreAmount;
		}
	}

	private void GameManager_OnPhaseChanged(GamePhase phase) {
		// Every other phase is ignored.
		if (phase != GamePhase.LateEvening) { return; }

		landedToday = false;
		treesCutDownTodayAmount = 0;
		rockDestroyedTodayAmount = 0;
		treesPlantedTodayAmount = 0;
		pollutionCleanedTodayAmount = 0;
	}
	#endregion

	#region Unity Methods
	private void Start() {
		LevelManager.Instance.LateLevelLoaded += LevelManager_OnLateLevelLoaded;
		InteractableManager.Instance.InteractableInteracted += InteractableManager_OnInteractableInteracted;
		GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
	}
	#endregion
}
