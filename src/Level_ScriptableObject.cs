using UnityEngine;

/// <summary>
/// One level: its Tiled map (TMX text) and the zone it belongs to.
/// </summary>
public class Level_ScriptableObject : ScriptableObject
{
	[Tooltip("Set by the zone's InitializeLevels")]
	public Zone_ScriptableObject linkedZone;
	[Tooltip("The level's Tiled map, saved as TMX")]
	public string data;
}
