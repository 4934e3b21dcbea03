using UnityEngine;

/// <summary>
/// A terrain tile, which may hold one interactable.
/// </summary>
public class Tile : Spawnable
{
	public InteractableBase interactable;
	public bool canReceiveInteractable = true;
	[Tooltip("Crew units land on spawn points")]
	public bool isSpawnPoint;
	[Tooltip("Child flipped by Tiled's flags")]
	public Transform transformRotatedByTiled;

	public override void Initialize(Vector2Int coordinates) {
		base.Initialize(coordinates);
		if (isSpawnPoint) {
			CrewManager.Instance.RegisterSpawnPoint(this);
		}
	}
}
