using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part of the game: the objects its scenes and prefabs hold. A scene object is built the way Unity
/// loads one: inactive, with its components added and their public fields wired to new child objects, then
/// activated so Awake runs on a whole object.
/// </summary>
public static class Scenes
{
	public const int PLAYER_LAYER = 20, ENEMY_LAYER = 21, PICKUP_LAYER = 22, TRIGGER_LAYER = Trigger.LAYER_ID;

	/// <summary>Bullet components by bullet id; other ids use the component of their kind.</summary>
	static readonly Dictionary<string, Type> bullet_types = new Dictionary<string, Type>
	{
		{ "grenade", typeof(ExplosiveBullet) }, { "cluster", typeof(BulletClusterSpawner) }, { "artillery", typeof(SemiGuidedBallisticBullet) }
	};

	/// <summary>Points the engine at the game's data and the save folder, and registers prefabs and scenes.</summary>
	public static void Setup(string savePath)
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
		Resources.root = Path.Combine(dir, "Assets", "Resources");
		Application.persistentDataPath = savePath;
		Directory.CreateDirectory(savePath);
		PlayerPrefs.Reload();

		// The project's layer matrix: pickups and triggers meet only the player.
		for (int layer = 0; layer < 32; layer++)
			if (layer != PLAYER_LAYER)
			{
				Physics.IgnoreLayerCollision(PICKUP_LAYER, layer);
				Physics.IgnoreLayerCollision(TRIGGER_LAYER, layer);
			}

		Definitions.make_sure_defs_are_loaded();
		RegisterPrefabs();
		SceneManager.Register("graveyard", BuildLevel);
		SceneManager.Register("campaign_screen", BuildCampaign);
		SceneManager.Register("main_menu", BuildMainMenu);
	}

	/// <summary>The objects of the game's first scene, which live across scene loads.</summary>
	public static GameObject BuildPersistent()
	{
		GameObject game = new GameObject("Game");
		game.SetActive(false);
		game.AddComponent<GlobalEventManager>();
		game.AddComponent<InAppPurchaser>();
		game.AddComponent<AdsProvider>();
		game.AddComponent<ShopController>();
		game.AddComponent<RewardController>();
		game.AddComponent<MissionController>();
		game.SetActive(true);
		Build<DialogView>("Dialog", game.transform);
		Build<NotificationView>("Notification", game.transform);
		// The reward panel listens while closed, as a panel that starts hidden in the scene does.
		RewardView rewards = Build<RewardView>("Rewards", game.transform);
		rewards.Subscribe();
		rewards.Close();
		// So does the shop panel, which shows the cards of a shop category or promoted items.
		PromotionView shop = Build<PromotionView>("Shop", game.transform);
		shop.Subscribe();
		shop.Close();
		return game;
	}

	/// <summary>Builds an object with the component, its fields wired, and activates it.</summary>
	public static T Build<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		T component = (T)Wire(go, typeof(T), 0);
		go.SetActive(true);
		return component;
	}

	/// <summary>Gives the object a RectTransform (these are UI objects) and the component, and each empty public
	/// field of a component or object type a child of its own.</summary>
	static Component Wire(GameObject go, Type type, int depth)
	{
		if (!(go.transform is RectTransform)) go.AddComponent<RectTransform>();
		Component component = go.GetComponent(type) ?? go.AddComponent(type);
		if (component is UnityEngine.UI.Selectable selectable)
			selectable.targetGraphic = go.GetComponent<UnityEngine.UI.Image>() ?? go.AddComponent<UnityEngine.UI.Image>();
		// A shop card is itself the button that selects it (ShopCard.Awake takes the Button on its object); a
		// scroll view scrolls a content object of its own.
		if (component is ShopCard && go.GetComponent<UnityEngine.UI.Button>() == null) go.AddComponent<UnityEngine.UI.Button>();
		if (component is UnityEngine.UI.ScrollRect scroll && scroll.content == null)
			scroll.content = Child("Content", go).AddComponent<RectTransform>();
		if (depth > 3) return component;
		for (Type t = type; t != null && t.Assembly == typeof(Level).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(component) != null || f.IsInitOnly) continue;
				Type ft = f.FieldType;
				if (ft == typeof(AnimationCurve)) f.SetValue(component, AnimationCurve.Linear(0f, 0f, 1f, 1f));
				if (ft.IsArray) f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
				if (ft == typeof(GameObject) || ft == typeof(Transform) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					GameObject child = new GameObject(f.Name);
					child.transform.SetParent(go.transform, false);
					if (ft == typeof(GameObject)) f.SetValue(component, child);
					else if (ft == typeof(Transform)) f.SetValue(component, child.transform);
					else f.SetValue(component, Wire(child, ft, depth + 1));
				}
			}
		return component;
	}

	static GameObject Body(string name, int layer, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static void RegisterPrefabs()
	{
		Resources.RegisterPrefab("HUD", () =>
		{
			HUDController hud = Build<HUDController>("HUD");
			// The kick button is the melee button; the paws show only while a raccoon clings on.
			UnityEngine.Object.DestroyImmediate(hud.kickCooldown.gameObject);
			hud.kickCooldown = Build<MeleeButtonView>("kickCooldown", hud.transform);
			hud.pawContainer.SetActive(false);
			foreach (HUDCooldownButtonView button in hud.GetComponentsInChildren<HUDCooldownButtonView>(true))
				Child("Cooldown", button.visualImage.gameObject).AddComponent<UnityEngine.UI.Image>().fillAmount = 0f;
			Child("Text", hud.screenInfoPrefab.gameObject).AddComponent<UnityEngine.UI.Text>();
			foreach (Component screen in new Component[] { hud.storyReader, hud.objectiveScreen, hud.reviveScreen })
				screen.gameObject.SetActive(false);
			return hud.gameObject;
		});
		Resources.RegisterPrefab("PlayerController", () =>
		{
			GameObject player = Body("PlayerController", PLAYER_LAYER, new Vector3(1f, 20f, 300f));
			player.AddComponent<PlayerController>();
			foreach (string muzzle in new[] { "muzzle", "muzzle_top", "muzzle_bottom" })
				new GameObject(muzzle).transform.SetParent(player.transform, false);
			return player;
		});
		foreach (EnemyDefinition enemy in Definitions.all_enemies)
			Resources.RegisterPrefab(enemy.prefab_id, () =>
			{
				GameObject body = Body(enemy.id, ENEMY_LAYER, new Vector3(1f, 4f, 300f));
				body.AddComponent<Enemy>();
				return body;
			});
		foreach (BulletDefinition bullet in Definitions.all_bullets)
			Resources.RegisterPrefab("prefabs/bullets/" + bullet.id, () =>
			{
				Type type;
				if (!bullet_types.TryGetValue(bullet.id, out type))
					type = bullet is ImmediateBulletDefinition ? typeof(ImmediateBullet) : typeof(MaterialBullet);
				GameObject go = new GameObject(bullet.id);
				Component shot = go.AddComponent(type);
				// The prefabs' settings: material shots hit what they pass, shards fall into chunks, grenades blow
				// up around them, a cluster bursts into shards, artillery marks its target.
				if (shot is MaterialBullet material) { material.collides_with_enemies = true; material.become_projectile_on_bounce = bullet.id == "shard"; }
				if (shot is ExplosiveBullet grenade) { grenade.detonation_radius = 10; grenade.explosion_effect = "explosion"; }
				if (shot is BulletClusterSpawner cluster) { cluster.shard_id = "shard"; cluster.shards_to_spawn_min = 2; cluster.shards_to_spawn_max = 3; }
				if (shot is SemiGuidedBallisticBullet artillery) { artillery.indicator_prefab = new GameObject("indicator"); artillery.effect_id = "explosion"; }
				return go;
			});
		GameObject gold = Resources.RegisterPrefab("prefabs/pickups/gold", () =>
		{
			GameObject pickup = Body("gold", PICKUP_LAYER, new Vector3(1f, 20f, 300f));
			pickup.GetComponent<BoxCollider>().isTrigger = true;
			SimplePickup simple = pickup.AddComponent<SimplePickup>();
			simple._kind = Pickup.Kind.gold;
			simple._amount = 3;
			simple.lifespan = 10;
			Animation anim = pickup.AddComponent<Animation>();
			foreach (string clip in new[] { Pickup.SPAWN_ANIM, Pickup.ACTIVE_ANIM, Pickup.PICKED_ANIM })
				anim.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
			return pickup;
		});
		Resources.RegisterPrefab("prefabs/drops/gold", () =>
		{
			GameObject go = new GameObject("gold drop");
			go.AddComponent<Dispenser>().select_drops_from = new[] { gold };
			return go;
		});
		Resources.RegisterPrefab("achievements_screen", () =>
		{
			AchievementsScreen screen = Build<AchievementsScreen>("achievements_screen");
			screen.myCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
			screen.exitButton.AddComponent<BoxCollider>();
			List<AchievementPlate> plates = new List<AchievementPlate>();
			foreach (System.Xml.XmlNode n in ResourceManager.get_xml_resource("definitions/achievements/achievements").GetElementsByTagName("achievement"))
				plates.Add(Build<AchievementPlate>(n.Attributes["id"].Value, screen.list.transform));
			screen.achievementsList = plates.ToArray();
			return screen.gameObject;
		});
		// Each achievement's pop-up goes by itself after it has shown.
		foreach (System.Xml.XmlNode n in ResourceManager.get_xml_resource("definitions/achievements/achievements").GetElementsByTagName("achievement"))
		{
			string id = n.Attributes["id"].Value;
			Resources.RegisterPrefab("prefabs/achievements/" + id + "/" + id, () => new GameObject(id).AddComponent<AchievementPopup>().gameObject);
		}
		Resources.RegisterPrefab("prefabs/trigger", () =>
		{
			GameObject go = new GameObject("trigger");
			go.layer = TRIGGER_LAYER;
			go.AddComponent<SphereCollider>().isTrigger = true;
			go.AddComponent<Trigger>();
			return go;
		});
	}

	/// <summary>The level scene: camera rig, level with its tray, delimiters, signposts and start trigger.</summary>
	public static void BuildLevel()
	{
		GameObject rig = new GameObject("Camera rig");
		rig.SetActive(false);
		rig.AddComponent<TestCamControl>();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.SetParent(rig.transform, false);
		cam.transform.localPosition = new Vector3(0f, 5f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<ScreenEffects>();
		rig.SetActive(true);

		GameObject go = new GameObject("Level");
		go.SetActive(false);
		Level level = go.AddComponent<Level>();
		go.AddComponent<StreakManager>();
		go.AddComponent<LevelLogic>();
		level.action_tray = Child("ActionTray", go).transform;
		level.left_delimiter = Body("left delimiter", 0, new Vector3(1f, 20f, 300f));
		level.right_delimiter = Body("right delimiter", 0, new Vector3(1f, 20f, 300f));
		level.left_signpost = Child("left signpost", go);
		level.right_signpost = Child("right signpost", go);
		GameObject start = Child("level start trigger", go);
		start.layer = TRIGGER_LAYER;
		start.AddComponent<SphereCollider>().isTrigger = true;
		level.levelStartTrigger = start.transform;
		go.SetActive(true);
	}

	/// <summary>The map: the gold counter, the map's scroll rect, and the view a chosen location opens with its
	/// icon and name.</summary>
	public static void BuildCampaign()
	{
		CampaignController map = Build<CampaignController>("Campaign screen");
		Build<GoldDisplay>("Gold", map.transform);
		Build<MapScrollRect>("Map", map.transform);
		map.view.SetActive(false);
		Build<LocationIconView>("Location icon", map.view.transform);
		Build<LocationLabelView>("Location name", map.view.transform);
	}

	/// <summary>The main menu: its intro with the bats, and the credits panel (hidden until opened) whose
	/// buttons close it and open the studio's pages.</summary>
	public static void BuildMainMenu()
	{
		GameObject menu = new GameObject("Main menu");
		menu.SetActive(false);
		MainMenuIntro intro = Build<MainMenuIntro>("Intro", menu.transform);
		Clips(intro.gameObject.AddComponent<Animation>(), "intro", "play");
		Clips(intro.batz1, "Take 001");
		Clips(intro.batz2, "Take 001");
		CreditsView credits = Build<CreditsView>("Credits", menu.transform);
		credits.gameObject.AddComponent<CanvasGroup>();
		credits.gameObject.SetActive(false);
		UnityEngine.Events.UnityAction[] actions = { credits.Close, credits.GoToTwitter, credits.GoToFacebook, credits.GoToNorviNor };
		HUDButtonView[] buttons = { credits.buttonBack, credits.buttonTwitter, credits.buttonFacebook, credits.buttonNorviNor };
		for (int i = 0; i < buttons.Length; i++)
		{
			UnityEngine.Events.UnityAction action = actions[i];
			PofyTools.Extensions.AddEventTriggerListener(buttons[i].GetComponent<UnityEngine.EventSystems.EventTrigger>(), UnityEngine.EventSystems.EventTriggerType.PointerDown, data => action());
		}
		menu.SetActive(true);
	}

	static void Clips(Animation animation, params string[] names)
	{
		foreach (string name in names) animation.AddClip(new AnimationClip { name = name, length = 1f }, name);
	}

	/// <summary>Taps whatever screen is up, as a player would: closes the story, taps the objective screen,
	/// claims the reward, and takes or declines the revive offer; true when there was a revive offer.</summary>
	public static bool Tap(bool revive)
	{
		foreach (StoryReader story in UnityEngine.Object.FindObjectsOfType<StoryReader>()) story.Close();
		foreach (ObjectiveScreenView screen in UnityEngine.Object.FindObjectsOfType<ObjectiveScreenView>())
			screen.maskTrigger.Execute(UnityEngine.EventSystems.EventTriggerType.PointerDown, new UnityEngine.EventSystems.BaseEventData());
		foreach (RewardView reward in UnityEngine.Object.FindObjectsOfType<RewardView>())
			reward.buttonClose.Click();
		ReviveScreenView[] offers = UnityEngine.Object.FindObjectsOfType<ReviveScreenView>();
		foreach (ReviveScreenView screen in offers)
			(revive ? screen.buttonRevive : screen.buttonCancel).Click();
		return offers.Length > 0;
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
