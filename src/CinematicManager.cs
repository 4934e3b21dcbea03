/*
 * Runs the morning cinematic as a timed coroutine. When GameManager's phase turns to
 * MorningCinematic, it waits morningSequenceDuration and then sets the phase to Morning.
 * SkipSequence stops the wait early and ends the sequence the same way.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the morning cinematic, which the player can skip by holding the mouse.
/// </summary>
public class CinematicManager : Singleton<CinematicManager>
{
	#region Settings
	[Header("Settings")]
	[Tooltip("How long the mouse is held to skip (s)")]
	public float pressDurationToSkip = 1f;
	[Tooltip("Duration of the morning sequence (s)")]
	public float morningSequenceDuration = 3f;
	#endregion

	private Coroutine _morningSequence;

	#region Public Methods
	public void SkipSequence() {
		StopCoroutine(_morningSequence);
		EndSequence();
	}
	#endregion

	#region Private Methods
	private IEnumerator MorningSequenceCoroutine() {
		yield return new WaitForSeconds(morningSequenceDuration);
		EndSequence();
	}

	private void EndSequence() {
		_morningSequence = null;
		GameManager.Instance.currentPhase = GamePhase.Morning;
	}
	#endregion

	#region Event Handlers
	private void GameManager_OnPhaseChanged(GamePhase phase) {
		if (phase == GamePhase.MorningCinematic) {
			// The handle is kept so that SkipSequence can stop this coroutine.
			_morningSequence = StartCoroutine(MorningSequenceCoroutine());
		}
	}
	#endregion

	#region Unity Methods
	private void Start() {
		GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
	}
	#endregion
}
