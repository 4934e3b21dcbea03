using UnityEngine;

/// <summary>
/// A group of levels that are played one after the other until the zone's objectives are met.
/// </summary>
public class Zone_ScriptableObject : ScriptableObject
{
	public int zoneIndex;
	[Tooltip("-1 unless this is an onboarding zone")]
	public int onBoarderIndex = -1;
	[Tooltip("Ecological score added on landing")]
	public int landingScore;
	public Level_ScriptableObject[] levels;

	public bool IsOnBoarding() {
		return onBoarderIndex != -1;
	}

	/// <summary>
	/// Links each of the zone's levels to the zone.
	/// </summary>
	public void InitializeLevels() {
		foreach (Level_ScriptableObject level in levels) {
			level.linkedZone = this;
		}
	}
}
