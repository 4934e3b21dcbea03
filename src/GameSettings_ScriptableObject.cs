/*
 * Holds the tuning values as a ScriptableObject asset. The interactable fields are compared by
 * reference against each interactable's asset to tell crew members and ship pieces apart, so each
 * field needs a distinct asset.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's tuning: level transitions, the interactables that count for the score and the
/// objectives, score amounts, food and ratings.
/// </summary>
public class GameSettings_ScriptableObject : ScriptableObject
{
	[Serializable]
	public class NewLevelTransition
	{
		[Tooltip("Fade to the loading screen (s)")]
		public float fadeInDuration = 1f;
		[Tooltip("Minimum time the loading screen stays up (s)")]
		public float waitDuration = 2f;
		[Tooltip("Fade back from the loading screen (s)")]
		public float fadeOutDuration = 1f;
	}

	[Header("Transitions")]
	public NewLevelTransition newLevelTransition = new();

	[Header("Interactables")]
	public Interactable_ScriptableObject interactablePollutionSO;
	public Interactable_ScriptableObject interactableBreakableWallSO;
	public Interactable_ScriptableObject interactableTreeSO;
	public Interactable_ScriptableObject interactableFertileGroundSO;
	public Interactable_ScriptableObject interactableCrewMemberSO;
	public Interactable_ScriptableObject interactableShipPieceSO;

	[Header("Ecological score")]
	public int pollutionCleanedScoreAmount = 5;
	public int rockDestroyedScoreAmount = -2;
	public int treeCutDownScoreAmount = -3;
	public int treePlantedScoreAmount = 4;
	[Tooltip("Score that makes one ecological level")]
	public int ecologicalScorePerLevel = 10;

	[Header("Food")]
	public int startingFood = 10;
	public int maxFood = 20;

	[Header("Ratings")]
	public int maxRating = 3;
}
