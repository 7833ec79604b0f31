/// <summary>
/// Handler that takes one level story, with its id and end flag.
/// </summary>
public delegate void LevelStoryDelegate( LevelStory story );
