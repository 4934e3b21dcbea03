using UnityEngine;

/// <summary>
/// An element of a level, spawned from a tile of its Tiled map.
/// </summary>
public class Spawnable : MonoBehaviour
{
	public Vector2Int mapCoordinates;

	/// <summary>
	/// Called once every element of the level is spawned, tiles first.
	/// </summary>
	public virtual void Initialize(Vector2Int coordinates) {
		mapCoordinates = coordinates;
	}
}
