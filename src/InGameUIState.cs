/// <summary>
/// Whether the player sees the game itself or the day's recap.
/// </summary>
public enum InGameUIState
{
	InGame,
	Recapitulation
}
