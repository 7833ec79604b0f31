/// <summary>
/// What commandGameMode asks for a mode.
/// </summary>
public enum GameModeCommand
{
	SELECT,
	UNLOCK
}
