/// <summary>
/// Handler told which game mode to select or to unlock.
/// </summary>
public delegate void GameModeDelegate( GameMode mode, GameModeCommand command );
