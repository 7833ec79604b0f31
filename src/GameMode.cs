/// <summary>
/// The game modes; PersistantData stores the profile's current mode in gameMode.
/// </summary>
public enum GameMode
{
	NORMAL,
	HARD,
	SURVIVAL,
	ANY
}
