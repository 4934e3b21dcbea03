using UnityEngine;

/// <summary>
/// A kind of interactable, and the resource the crew gets for working it.
/// </summary>
public class Interactable_ScriptableObject : ScriptableObject
{
	[Header("Reward")]
	public ResourceType resourceType;
	public int resourceAmount;
}
