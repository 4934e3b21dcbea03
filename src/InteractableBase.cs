using UnityEngine;

/// <summary>
/// An element the crew can work, placed on the terrain tile at its coordinates.
/// </summary>
public class InteractableBase : Spawnable
{
	/// <summary>
	/// Takes the terrain tile when it can receive an interactable and is free, and reports whether
	/// it did.
	/// </summary>
	public override void Initialize(Vector2Int coordinates) {
		base.Initialize(coordinates);
		Tile tile = LevelManager.Instance.GetTerrainTile(coordinates);
		bool was_initialized = tile && tile.canReceiveInteractable && !tile.interactable;
		if (was_initialized) {
			tile.interactable = this;
		}
		LevelManager.Instance.InvokeInteractableInitialized(this, tile, was_initialized);
	}
}
