using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: points the engine stand-in at the shipped data and a fresh save folder, and clears the world.
/// </summary>
public static class World
{
	public static string Root
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	public static void Reset()
	{
		Engine.Reset();
		Resources.root = Path.Combine(Root, "Assets", "Resources");
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		PlayerPrefs.Reload();
	}
}
