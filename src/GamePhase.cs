/// <summary>
/// The day's phases, set through GameManager.currentPhase.
/// </summary>
public enum GamePhase
{
	MorningCinematic,
	Morning,
	LateEvening
}
