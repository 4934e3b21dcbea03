/*
 * Holds an integer amount for each resource, and a resource that was never set reads as 0. Every
 * set raises ResourceInventoryUpdated with that resource type.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The amount of each resource the crew holds.
/// </summary>
[Serializable]
public class ResourceInventory
{
	public delegate void ResourceTypeHandler(ResourceType resource_type);
	public event ResourceTypeHandler ResourceInventoryUpdated;

	private readonly Dictionary<ResourceType, int> _amounts = new();

	public int GetResourceAmount(ResourceType resource_type) {
		return _amounts.TryGetValue(resource_type, out int amount) ? amount : 0;
	}

	public void SetResourceAmount(ResourceType resource_type, int amount) {
		// Any int is stored as given, and the event fires even when the amount does not change.
		_amounts[resource_type] = amount;
		ResourceInventoryUpdated?.Invoke(resource_type);
	}
}
