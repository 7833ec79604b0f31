using System;

/// <summary>
/// A story played when the level starts, or at its end when showAtEnd is set.
/// </summary>
[Serializable]
public class LevelStory
{
	public string storyID = string.Empty;
	public bool showAtEnd;
}
