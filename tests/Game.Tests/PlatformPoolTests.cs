/*
 * Covers platform services and object pools. ConnectionManager tests Network.status on a frame
 * interval and raises connectionChanged when the connection flips, and OverlaySwitcher follows
 * Settings.use_overlay. Platform posts achievements, sets quality and classifies the screen ratio.
 * EnemyPool, RecycleManager, Recycler and FXPool reuse or create objects. Static state changed by
 * a test, such as Network.status, Settings.use_overlay and the screen size, is put back in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;
using S = UnityEngine.ConnectionTesterStatus;

public class PlatformPoolTests
{
	/// <summary>
	/// A minimal IRecyclable whose recycle only deactivates its object.
	/// </summary>
	class Crate : MonoBehaviour, IRecyclable
	{
		public string recycler_identity { get { return "crates"; } }
		public void recycle() { gameObject.SetActive(false); }
	}

	static PostEffectsBase Overlay()
	{
		// Builds a "Main Camera" object whose OverlaySwitcher targets that same object's effect.
		PostEffectsBase overlay = new GameObject("Main Camera").AddComponent<PostEffectsBase>();
		overlay.gameObject.AddComponent<OverlaySwitcher>().target = overlay;
		return overlay;
	}

	[Fact]
	public void The_connection_is_tested_on_its_interval_and_the_overlay_and_achievements_follow_the_settings()
	{
		World.Start();
		List<bool> changes = new List<bool>();
		Scenes.Build<ConnectionManager>("Connection").connectionChanged += changes.Add;
		PostEffectsBase off = Overlay();
		try
		{
			// No test result comes in the first 59 frames. At frame 60 the connection is reported
			// as up, and with PublicIPPortBlocked set, the next result 180 frames later reports it
			// down.
			World.Run(59);
			Assert.Empty(changes);
			World.Run(1);
			Network.status = S.PublicIPPortBlocked;
			World.Run(179);
			Assert.Single(changes);
			World.Run(1);
			Assert.Equal(new[] { true, false }, changes);
			Settings.use_overlay = true;
			PostEffectsBase on = Overlay();
			World.Run(1);
			Assert.True(on.enabled && !off.enabled);
		}
		finally
		{
			Network.status = S.PublicIPIsConnectable;
			Settings.use_overlay = false;
		}
		// Posting 40 for an achievement is recorded by GameCenterPlatform as 100.
		Platform.PostAchievement("ach.first", 40);
		Assert.Equal(100d, GameCenterPlatform.reported["ach.first"]);
		// In the editor, PostAchievement records nothing and SetPlatform sets HIGH quality;
		// outside the editor, SetPlatform leaves NOT_SET.
		Application.isEditor = true;
		Platform.PostAchievement("ach.editor", 100);
		Platform.SetPlatform();
		Application.isEditor = false;
		Assert.Equal(Platform.Quality.HIGH, Platform.quality);
		Assert.False(GameCenterPlatform.reported.ContainsKey("ach.editor"));
		Platform.SetPlatform();
		Assert.Equal(Platform.Quality.NOT_SET, Platform.quality);
	}

	[Fact]
	public void Only_conclusive_statuses_flip_the_connection_and_each_flip_is_raised_once()
	{
		World.Reset();
		int raised = 0;
		ConnectionManager watch = Scenes.Build<ConnectionManager>("Connection");
		// With _frameDuration at 1, each 60-frame run below is long enough for the status to be
		// tested.
		watch._frameDuration = 1;
		watch.connectionChanged += c => raised++;
		// Each step gives a status, the connection expected after it and the running count of
		// flips. Undetermined and Error flip the connection off, and PrivateIPHasNATPunchThrough
		// while already connected raises nothing.
		var steps = new[] { (S.PrivateIPNoNATPunchthrough, false, 0), (S.NATpunchthroughFullCone, true, 1), (S.PrivateIPHasNATPunchThrough, true, 1),
			(S.Undetermined, false, 2), (S.LimitedNATPunchthroughSymmetric, true, 3), (S.Error, false, 4), (S.PublicIPNoServerStarted, true, 5) };
		try
		{
			foreach (var (status, connected, count) in steps)
			{
				Network.status = status;
				World.Run(60);
				// Comparing tuples puts the status into any failure message.
				Assert.Equal((status, connected, count), (status, watch.HasConnection, raised));
			}
		}
		finally { Network.status = S.PublicIPIsConnectable; }
	}

	[Theory]
	[InlineData(1024, 768, Platform.ScreenRatio.RATIO_4X3)]
	[InlineData(960, 640, Platform.ScreenRatio.RATIO_3X2)]
	[InlineData(1136, 640, Platform.ScreenRatio.RATIO_16X9)]
	public void Screen_ratios_fall_in_bands_around_4x3_and_3x2_else_16x9(int width, int height, Platform.ScreenRatio ratio)
	{
		(int w, int h) = (Screen.width, Screen.height);
		(Screen.width, Screen.height) = (width, height);
		// 1024x768 (1.33) falls in the 4:3 band, 960x640 (1.5) in the 3:2 band, and 1136x640
		// (1.775) falls through to 16:9.
		try { Assert.Equal(ratio, Platform.GetScreenRatio()); }
		finally { (Screen.width, Screen.height) = (w, h); }
	}

	[Fact]
	public void Despawned_enemies_wait_in_their_bucket_and_come_back_where_asked()
	{
		World.StartLevel("graveyard_1");
		EnemyPool pool = new GameObject("EnemyPool").AddComponent<EnemyPool>();
		World.Run(1);
		EnemyDefinition def = Definitions.all_enemies[0];
		Enemy enemy = pool.instantiate_enemy(def, 40f).GetComponent<Enemy>();
		// inherit_definition follows each fetch from the pool to set the enemy up.
		enemy.inherit_definition(def);
		World.Run(1);
		enemy.despawn();
		Assert.False(enemy.gameObject.activeSelf);
		// A despawned enemy is deactivated, and the next request for its definition returns the
		// same object, active again at local x 60.
		Assert.Same(enemy.gameObject, pool.instantiate_enemy(def, 60f));
		enemy.inherit_definition(def);
		Assert.True(enemy.gameObject.activeSelf);
		Assert.Equal(60f, enemy.transform.localPosition.x);
	}

	[Fact]
	public void Recyclers_shelve_their_object_and_refuse_destruction_unless_allowed_and_the_fx_pool_makes_effects()
	{
		World.Reset();
		GameObject pools = new GameObject("Pools"), crate = new GameObject("crate");
		RecycleManager manager = pools.AddComponent<RecycleManager>();
		FXPool fx = pools.AddComponent<FXPool>();
		crate.AddComponent<Crate>();
		crate.AddComponent<Recycler>();
		World.Run(1);
		// get_effect makes a new clone on each call.
		GameObject first = fx.get_effect(Definitions.effect("explosion")), second = fx.get_effect(Definitions.effect("explosion"));
		Assert.Equal("explosion(Clone)", first.name);
		Assert.NotSame(first, second);
		// recycle_this_object runs Crate.recycle, which deactivates the crate.
		crate.SendMessage("recycle_this_object");
		Assert.False(crate.activeSelf);
		UnityEngine.Object.Destroy(crate);
		// Destroying the recycled crate throws on the next frame until allow_external_destruction
		// is set.
		Assert.Throws<Exception>(() => World.Run(1));
		manager.allow_external_destruction = true;
		UnityEngine.Object.Destroy(crate);
		World.Run(1);
		Assert.True(crate == null);
	}
}
