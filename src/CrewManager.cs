using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the crew: how many units are available, the roster in the order units join, their food
/// and their work of the day.
/// </summary>
public class CrewManager : Singleton<CrewManager>
{
	#region Variables
	[Header("Crew")]
	public int availableUnitCount;
	[Tooltip("The crew roster, in the order units join")]
	public Unit_ScriptableObject[] unitsSO;

	[Header("State")]
	public int foodConsumedToday;

	private int _tasksCompletedToday;
	private readonly List<Tile> _spawnPoints = new();
	#endregion

	#region Public Methods
	public void RegisterSpawnPoint(Tile spawn_point) {
		_spawnPoints.Add(spawn_point);
	}

	public void UnregisterAllSpawnPoints() {
		_spawnPoints.Clear();
	}

	/// <summary>
	/// Today's tasks per available unit, at most 1, and 0 without units.
	/// </summary>
	public float GetAverageActivityRate() {
		if (availableUnitCount == 0) { return 0; }
		return Mathf.Min((float)_tasksCompletedToday / availableUnitCount, 1);
	}

	/// <summary>
	/// True when no unit could eat at the day's end.
	/// </summary>
	public bool AreAllUnitsHungry() {
		return availableUnitCount > 0 && foodConsumedToday == 0;
	}
	#endregion

	#region Event Handlers
	private void InteractableManager_OnInteractableInteracted(InteractableDynamic interactable) {
		_tasksCompletedToday++;
		if (interactable.interactableSO == GameManager.Instance.gameSettings.interactableCrewMemberSO) {
			availableUnitCount++;
		}
	}

	private void GameManager_OnPhaseChanged(GamePhase phase) {
		if (phase != GamePhase.Morning) { return; }

		foodConsumedToday = 0;
		_tasksCompletedToday = 0;
	}
	#endregion

	#region Unity Methods
	private void Start() {
		InteractableManager.Instance.InteractableInteracted += InteractableManager_OnInteractableInteracted;
		GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
	}
	#endregion
}
