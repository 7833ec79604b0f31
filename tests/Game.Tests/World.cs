using System;
using System.Collections;
using System.IO;
using System.Reflection;
using ChartboostSDK;
using FyberPlugin;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh game as the host starts it (its scenes, prefabs and persistent objects), with a new
/// save folder and a fresh profile, and frames run through the engine stand-in.
/// </summary>
public static class World
{
	public const float FRAME = 1f / 30f;

	/// <summary>A fresh start of the game: no world, no profile, no achievements manager or listeners, nothing
	/// posted, fresh ad SDKs (every ad ready, or none) and billing.</summary>
	public static void Reset(bool adsReady = true)
	{
		Engine.Reset();
		typeof(PersistantData).GetField("_data", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(AchievementsManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		((IDictionary)typeof(EventManager).GetField("_listeners", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		GameCenterPlatform.reported.Clear();
		Application.isEditor = false;
		Advertisement.Reset(); Chartboost.Reset(); Vungle.Reset(); Fyber.Reset(); Supersonic.Reset();
		Advertisement.ready = Chartboost.ready = Vungle.ready = Fyber.ready = Supersonic.ready = adsReady;
		UnityPurchasing.paid = false;
		typeof(InAppPurchaser).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Scenes.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		Definitions.make_sure_defs_are_loaded(true);
	}

	/// <summary>A fresh game with its persistent objects, one frame run.</summary>
	public static GameObject Start(bool adsReady = true)
	{
		Reset(adsReady);
		GameObject game = Scenes.BuildPersistent();
		Engine.Frame(FRAME);
		return game;
	}

	/// <summary>Starts the level through Campaign and taps through the start screens.</summary>
	public static Level StartLevel(string levelId, bool adsReady = true)
	{
		Start(adsReady);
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
