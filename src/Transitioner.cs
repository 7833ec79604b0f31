using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes: the main screen is "main_menu", the campaign screen "campaign_screen". A scene loads at
/// the end of the frame, and what is not kept across loads goes with the old one.
/// </summary>
public static class Transitioner
{
	public static void load_scene(string name)
	{
		SceneManager.LoadScene(name);
	}

	public static void load_main_screen()
	{
		load_scene("main_menu");
	}

	public static void load_campaign_screen()
	{
		load_scene("campaign_screen");
	}
}
