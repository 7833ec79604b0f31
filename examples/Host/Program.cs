/*
 * Runs one campaign level without a player: it sets up a temporary save folder and the scene
 * builders, then picks a level from the arguments. It then steps frames at 30 per second with
 * right held and fire toggled, tapping whatever screens appear. The loop ends when the level scene
 * is left or the frame cap is reached. Kill and mission events are counted, and the saved data
 * from before and after is printed as a summary.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: builds the game's objects, starts a level through Campaign, holds right and fire, taps through
/// the screens as a player would, and prints what the game did.
/// Usage: dotnet run --project examples/Host [levelId] [maxFrames]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Setup(Path.Combine(Path.GetTempPath(), "game-host"));
		Scenes.BuildPersistent();
		Engine.Frame(1f / 30f);

		Campaign.LevelItemDescriptor level = args.Length > 0
			? Campaign.instance.levels.First(l => l.levelID == args[0])
			: Campaign.instance.levels.OrderBy(l => l.order).First();
		// The default of 30 * 60 * 5 = 9000 frames is five minutes at 30 frames per second.
		int maxFrames = args.Length > 1 ? int.Parse(args[1]) : 30 * 60 * 5;

		PersistantData data = PersistantData.Data;
		int goldBefore = data.gold, gemsBefore = data.gems;
		int spawned = 0, killed = 0, missions = 0;
		GlobalEventManager.Events.enemyKilled += definition => killed++;
		GlobalEventManager.Events.missionCompleted += mission => missions++;

		Campaign.LoadLevel(level);
		int frame = 0, revives = 0;
		for (; frame < maxFrames; frame++)
		{
			Input.Press(KeyCode.RightArrow);
			// Space goes down on even frames and up on odd ones, so fire is pressed anew every
			// other frame.
			if (frame % 2 == 0) Input.Press(KeyCode.Space); else Input.Release(KeyCode.Space);
			Engine.Frame(1f / 30f);
			// Gives a running lower bound on spawns, as kills so far plus enemies alive now; for
			// example, 3 killed with 4 alive gives at least 7.
			spawned = Math.Max(spawned, killed + UnityEngine.Object.FindObjectsOfType<Enemy>().Length);
			// Frame 0 is skipped, so a scene not yet switched to "graveyard" after LoadLevel does
			// not end the run at once.
			if (frame > 0 && SceneManager.GetActiveScene().name != "graveyard") break;
			// Taps every 15 frames (half a second); only the first revive offer is taken, and
			// later ones are declined.
			if (frame % 15 == 0 && Scenes.Tap(revives == 0)) revives++;
		}

		PersistantData.LevelData result = data.levels[level.levelID];
		Console.WriteLine("level: " + level.levelID + " (" + level.mode + ")");
		Console.WriteLine("frames: " + frame + ", outcome: " + (result.completed > 0 ? "completed" : result.failed > 0 ? "failed" : "running"));
		Console.WriteLine("enemies spawned: " + spawned + ", killed: " + killed);
		Console.WriteLine("gold: " + goldBefore + " -> " + data.gold + ", gems: " + gemsBefore + " -> " + data.gems);
		Console.WriteLine("stars: " + string.Join(" ", result.stars) + ", best streak: " + data.highestStreak);
		Console.WriteLine("survival time: " + result.longestSurvivalTime + ", score: " + data.score);
		Console.WriteLine("missions completed: " + missions + ", open: " + data.missions.Count);
		Console.WriteLine("save file: " + Path.Combine(Application.persistentDataPath, "save.json"));
		return 0;
	}
}
