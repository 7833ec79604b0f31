using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh game as the host starts it (its scenes, prefabs and persistent objects), with a new
/// save folder and a fresh profile, and frames run through the engine stand-in.
/// </summary>
public static class World
{
	public const float FRAME = 1f / 30f;

	public static void Reset()
	{
		Engine.Reset();
		typeof(PersistantData).GetField("_data", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Scenes.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		Definitions.make_sure_defs_are_loaded(true);
	}

	/// <summary>A fresh game with its persistent objects, one frame run.</summary>
	public static GameObject Start()
	{
		Reset();
		GameObject game = Scenes.BuildPersistent();
		Engine.Frame(FRAME);
		return game;
	}

	/// <summary>Starts the level through Campaign and taps through the start screens.</summary>
	public static Level StartLevel(string levelId)
	{
		Start();
		Campaign.LoadLevel(Campaign.instance.levels.Find(l => l.levelID == levelId));
		Run(2);
		Scenes.Tap(false);
		Run(2);
		return Level.current;
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++) Engine.Frame(FRAME);
	}
}
