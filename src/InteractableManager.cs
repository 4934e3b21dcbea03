/*
 * Tracks which dynamic interactables in the current level can still be worked, and grants each
 * one's resource reward once. The list is cleared when LevelManager starts loading a level, and it
 * is filled as LevelManager reports each interactable. InvokeInteractableInteracted raises
 * InteractableInteracted, drops the interactable from the list and pays its reward, so a repeat
 * call for the same interactable does nothing. Handlers are subscribed in Start, which relies on
 * LevelManager.Instance having been set in Awake.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the level's interactables, usable until the crew has worked them, and hands out their
/// rewards.
/// </summary>
public class InteractableManager : Singleton<InteractableManager>
{
	#region Events
	public delegate void InteractableDynamicHandler(InteractableDynamic interactable);
	public event InteractableDynamicHandler InteractableInteracted;
	#endregion

	#region Privates
	private readonly List<InteractableDynamic> _usableInteractables = new();
	#endregion

	#region Public Methods
	public bool IsAtLeastOneInteractableUsable() {
		return _usableInteractables.Count > 0;
	}

	public bool IsUsable(InteractableDynamic interactable) {
		return _usableInteractables.Contains(interactable);
	}

	/// <summary>
	/// Called when the crew has finished working an interactable.
	/// </summary>
	public void InvokeInteractableInteracted(InteractableDynamic interactable) {
		if (!IsUsable(interactable)) { return; }

		// Listeners run before the removal and the reward, so during this event IsUsable still
		// returns true for this interactable and the inventory shows the amount before the reward.
		InteractableInteracted?.Invoke(interactable);
		_usableInteractables.Remove(interactable);
		GiveReward(interactable.interactableSO);
	}
	#endregion

	#region Private Methods
	private void GiveReward(Interactable_ScriptableObject interactable_so) {
		ResourceInventory inventory = GameManager.Instance.resourceInventory;
		// Food 8 plus a reward of 5 gives 13; with a maxFood of 10 the next step stores 10. Other
		// resource types are not capped.
		int amount = inventory.GetResourceAmount(interactable_so.resourceType) + interactable_so.resourceAmount;
		if (interactable_so.resourceType == ResourceType.Food) {
			amount = UnityEngine.Mathf.Min(amount, GameManager.Instance.gameSettings.maxFood);
		}
		inventory.SetResourceAmount(interactable_so.resourceType, amount);
	}
	#endregion

	#region Event Handlers
	private void LevelManager_OnLevelStartedLoading(Level_ScriptableObject level_scriptable) {
		_usableInteractables.Clear();
	}

	private void LevelManager_OnInteractableInitialized(InteractableBase interactable, Tile tile, bool was_initialized) {
		// Interactables reported as not initialized, or not of the dynamic kind, never become
		// usable.
		if (was_initialized && interactable is InteractableDynamic dynamic) {
			_usableInteractables.Add(dynamic);
		}
	}
	#endregion

	#region Unity Methods
	private void Start() {
		LevelManager.Instance.LevelStartedLoading += LevelManager_OnLevelStartedLoading;
		LevelManager.Instance.InteractableInitialized += LevelManager_OnInteractableInitialized;
	}
	#endregion
}
