using UnityEngine;

/// <summary>
/// Keeps the zone, the food and the crew count in PlayerPrefs.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
	private const string ZONE_INDEX_KEY = "zoneIndex";
	private const string FOOD_KEY = "food";
	private const string CREW_COUNT_KEY = "crewCount";

	#region Public Methods
	public void Save() {
		PlayerPrefs.SetInt(ZONE_INDEX_KEY, GameManager.Instance.currentZoneIndex);
		PlayerPrefs.SetInt(FOOD_KEY, GameManager.Instance.resourceInventory.GetResourceAmount(ResourceType.Food));
		PlayerPrefs.SetInt(CREW_COUNT_KEY, CrewManager.Instance.availableUnitCount);
		PlayerPrefs.Save();
	}

	public int LoadZoneIndex() {
		return PlayerPrefs.GetInt(ZONE_INDEX_KEY);
	}

	/// <summary>
	/// Restores the food and the crew count where saved. Without a save, food starts at the
	/// settings' starting amount and the crew keeps its scene count.
	/// </summary>
	public void LoadGameplayData() {
		int food_amount = PlayerPrefs.HasKey(FOOD_KEY) ? PlayerPrefs.GetInt(FOOD_KEY) : GameManager.Instance.gameSettings.startingFood;
		GameManager.Instance.resourceInventory.SetResourceAmount(ResourceType.Food, food_amount);

		if (PlayerPrefs.HasKey(CREW_COUNT_KEY)) {
			CrewManager.Instance.availableUnitCount = PlayerPrefs.GetInt(CREW_COUNT_KEY);
		}
	}
	#endregion
}
