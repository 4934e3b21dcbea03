using UnityEngine;

/// <summary>
/// A component of which the scene holds one: Instance is set in Awake, so it can be used from any
/// Start.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	public static T Instance { get; private set; }

	protected virtual void Awake() {
		Instance = (T)this;
	}
}
