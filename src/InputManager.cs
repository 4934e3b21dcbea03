using UnityEngine;

/// <summary>
/// Reads the player's input once a frame, before the other scripts.
/// </summary>
[DefaultExecutionOrder(-100)]
public class InputManager : Singleton<InputManager>
{
	public bool isClicking { get; private set; }

	private void Update() {
		isClicking = Input.GetMouseButton(0);
	}
}
