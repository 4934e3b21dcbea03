/// <summary>
/// Which interface the player sees: the game itself or the day's recap.
/// </summary>
public class InGameUIManager : Singleton<InGameUIManager>
{
	#region Events
	public delegate void InGameUIStateHandler(InGameUIState state);
	public event InGameUIStateHandler StateChanged;
	#endregion

	private InGameUIState _currentState;

	/// <summary>
	/// Raises StateChanged when it changes.
	/// </summary>
	public InGameUIState currentState {
		get => _currentState;
		set {
			if (_currentState == value) { return; }
			_currentState = value;
			StateChanged?.Invoke(value);
		}
	}

	#region Event Handlers
	private void GameManager_OnPhaseChanged(GamePhase phase) {
		// Back in game once the recap is left, so that the next day's end opens it again.
		if (phase == GamePhase.LateEvening) {
			currentState = InGameUIState.InGame;
		}
	}
	#endregion

	#region Unity Methods
	private void Start() {
		GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
	}
	#endregion
}
