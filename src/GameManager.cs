using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the day's phase, the crew's resources and the area's objectives: the missing crew members
/// and ship pieces of the loaded level.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	#region Variables
	[Header("References")]
	public GameSettings_ScriptableObject gameSettings;

	[Header("State")]
	public int currentZoneIndex;
	public ResourceInventory resourceInventory = new();
	public List<InteractableDynamic> missingCrewMembersInThisArea = new();
	public List<InteractableDynamic> shipPiecesInThisArea = new();

	private GamePhase _currentPhase;
	#endregion

	#region Events
	public delegate void GamePhaseHandler(GamePhase phase);
	public event GamePhaseHandler PhaseChanged;
	#endregion

	#region Properties
	/// <summary>
	/// Setting it raises PhaseChanged.
	/// </summary>
	public GamePhase currentPhase {
		get => _currentPhase;
		set {
			_currentPhase = value;
			PhaseChanged?.Invoke(value);
		}
	}
	#endregion

	#region Public Methods
	public void StartNextDay() {
		currentPhase = GamePhase.MorningCinematic;
	}

	/// <summary>
	/// Goes to the next zone when the objectives are met or the level is an onboarding one, and
	/// leaves the planet after the last zone. Otherwise the zone restarts.
	/// </summary>
	public void StartNextLevel() {
		if (AreAllObjectivesCompleted() || LevelManager.Instance.isCurrentLevelOnboarding) {
			if (IsLastZone()) {
				Application.Quit();
				return;
			}
			LevelManager.Instance.LoadNextLevel(currentZoneIndex + 1);
		}
		else {
			LevelManager.Instance.LoadNextLevel(currentZoneIndex);
		}
	}

	/// <summary>
	/// Ends the day: each available unit eats one food while the stock lasts, then the recap opens.
	/// </summary>
	public void EndDay() {
		int food_amount = resourceInventory.GetResourceAmount(ResourceType.Food);
		int eaten_food = Mathf.Min(CrewManager.Instance.availableUnitCount, food_amount);
		CrewManager.Instance.foodConsumedToday += eaten_food;
		resourceInventory.SetResourceAmount(ResourceType.Food, food_amount - eaten_food);

		InGameUIManager.Instance.currentState = InGameUIState.Recapitulation;
	}

	public bool IsLastZone() {
		return !LevelManager.Instance.DoesZoneExist(currentZoneIndex + 1);
	}

	public bool AreAllCrewMembersBack() {
		return missingCrewMembersInThisArea.TrueForAll(crew_member => !InteractableManager.Instance.IsUsable(crew_member));
	}

	public bool AreAllShipPiecesCollected() {
		return shipPiecesInThisArea.TrueForAll(ship_piece => !InteractableManager.Instance.IsUsable(ship_piece));
	}

	public bool AreAllObjectivesCompleted() {
		return AreAllCrewMembersBack() && AreAllShipPiecesCollected();
	}
	#endregion

	#region Event Handlers
	private void LevelManager_OnLevelStartedLoading(Level_ScriptableObject level_scriptable) {
		missingCrewMembersInThisArea.Clear();
		shipPiecesInThisArea.Clear();
	}

	private void LevelManager_OnInteractableInitialized(InteractableBase interactable, Tile tile, bool was_initialized) {
		if (!was_initialized || interactable is not InteractableDynamic dynamic) { return; }

		if (dynamic.interactableSO == gameSettings.interactableCrewMemberSO) {
			missingCrewMembersInThisArea.Add(dynamic);
		}
		else if (dynamic.interactableSO == gameSettings.interactableShipPieceSO) {
			shipPiecesInThisArea.Add(dynamic);
		}
	}

	private void LevelManager_OnLevelLoaded(Level_ScriptableObject level_scriptable) {
		currentPhase = GamePhase.Morning;
	}
	#endregion

	#region Unity Methods
	private void Start() {
		LevelManager.Instance.LevelStartedLoading += LevelManager_OnLevelStartedLoading;
		LevelManager.Instance.InteractableInitialized += LevelManager_OnInteractableInitialized;
		LevelManager.Instance.LevelLoaded += LevelManager_OnLevelLoaded;
	}
	#endregion
}
