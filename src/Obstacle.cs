using UnityEngine;

/// <summary>
/// An element that stands on a tile and blocks it.
/// </summary>
public class Obstacle : Spawnable
{
	[Tooltip("Child flipped by Tiled's flags")]
	public Transform transformRotatedByTiled;
}
