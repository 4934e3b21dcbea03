/*
 * An asset that names one resource type and holds no amount.
 */
using UnityEngine;

public class Resource_ScriptableObject : ScriptableObject
{
	public ResourceType resourceType;
}
