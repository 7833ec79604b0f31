using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's profile, kept as JSON in Application.persistentDataPath. The lists are what is
/// saved; levels, weapons, powers, costumes and achievements index them by id and are rebuilt on
/// load, with an entry added for every level, weapon, power and costume the definitions hold.
/// </summary>
[Serializable]
public class PersistantData
{
	[Serializable]
	public class LevelData
	{
		public string name;
		public int started, completed, failed, longestSurvivalTime;
		public int[] stars = new int[3];
	}

	[Serializable]
	public class WeaponData
	{
		public string id;
		public bool unlocked;
		public int level, ammo;
	}

	[Serializable]
	public class PowerData
	{
		public string id;
		public bool unlocked;
		public int level;
		[NonSerialized] public float cooldown;
		[NonSerialized] public PowerDefinition definition;
	}

	[Serializable]
	public class CostumeData
	{
		public string costumeId;
		/// <summary>-1 while the costume is not owned.</summary>
		public int level = -1;
		public int scraps;
		[NonSerialized] public Costumes.CostumeDefinition costumeDefinition;
	}

	[Serializable]
	public class MissionData
	{
		public string missionId;
		public int count;
		public float lastProgressReported;
		public bool readyToCollect, collected;
		[NonSerialized] public MissionDefinition missionDefinition;
	}

	[Serializable]
	public class TutorialSteps
	{
		public List<TutorialStep> done = new List<TutorialStep>();

		public bool Has(TutorialStep step) { return done.Contains(step); }
		public void Add(TutorialStep step) { done.Add(step); }
	}

	/// <summary>
	/// The level being played: its time in whole seconds, the lowest health and the gold earned.
	/// </summary>
	public class LevelStats
	{
		public int levelTime, gold;
		public float minHP;

		public void Reset()
		{
			levelTime = 0;
			gold = 0;
		}

		public void EarnGold(int amount)
		{
			gold += amount;
			Data.gold += amount;
		}

		public bool CheckStarAwardConditions(StarAwardDescriptor award)
		{
			return (award.maxTime <= 0 || levelTime <= award.maxTime) && minHP >= award.minHP && gold >= award.minGold;
		}
	}

	static PersistantData _data;
	public static PersistantData Data
	{
		get
		{
			if (_data == null) _data = Load();
			return _data;
		}
	}

	static string path { get { return Path.Combine(Application.persistentDataPath, "save.json"); } }

	[SerializeField] int _gold, _gems;
	int _score;

	public int careerGold, levelsStarted, levelsCompleted, allStars, highestStreak;
	public bool hardModeUnlocked, straightToShop, goToAchievements;
	public string selectedLocation = string.Empty;
	public GameMode gameMode;

	/// <summary>A null entry is an empty slot.</summary>
	public List<string> selectedWeapons = new List<string> { null, null };
	public List<string> selectedPowers = new List<string> { null, null, null };
	public List<MissionData> missions = new List<MissionData>();
	public TutorialSteps tutorialSteps = new TutorialSteps();

	public List<LevelData> levelList = new List<LevelData>();
	public List<WeaponData> weaponList = new List<WeaponData>();
	public List<PowerData> powerList = new List<PowerData>();
	public List<CostumeData> costumeList = new List<CostumeData>();
	public List<string> achievementIds = new List<string>();
	public List<int> achievementValues = new List<int>();

	public Dictionary<string, LevelData> levels;
	public Dictionary<string, WeaponData> weapons;
	public Dictionary<string, PowerData> powers;
	public Dictionary<string, CostumeData> costumes;
	public Dictionary<string, int> achievements = new Dictionary<string, int>();
	public LevelStats current = new LevelStats();

	/// <summary>Raises currencyChanged (Soft) with the change; gains add to careerGold.</summary>
	public int gold
	{
		get { return _gold; }
		set
		{
			int change = value - _gold;
			_gold = value;
			if (change > 0) careerGold += change;
			GlobalEventManager.Events.currencyChanged(CurrencyType.Soft, change);
		}
	}

	public int gems
	{
		get { return _gems; }
		set
		{
			int change = value - _gems;
			_gems = value;
			GlobalEventManager.Events.currencyChanged(CurrencyType.Hard, change);
		}
	}

	public int score
	{
		get { return _score; }
		set
		{
			int change = value - _score;
			_score = value;
			GlobalEventManager.Events.scoreChanged(change);
		}
	}

	/// <summary>A new profile owns and holds the start weapon of the game definitions.</summary>
	static PersistantData Load()
	{
		Definitions.make_sure_defs_are_loaded();
		bool isNew = !File.Exists(path);
		PersistantData data = isNew ? new PersistantData() : JsonUtility.FromJson<PersistantData>(File.ReadAllText(path));

		foreach (LevelDescriptor level in Definitions.allLevelDescriptors)
			if (!data.levelList.Exists(x => x.name == level.name)) data.levelList.Add(new LevelData { name = level.name });
		foreach (WeaponDefinition weapon in Definitions.all_weapons)
			if (!data.weaponList.Exists(x => x.id == weapon.id)) data.weaponList.Add(new WeaponData { id = weapon.id });
		foreach (PowerDefinition power in Definitions.powers.powers)
			if (!data.powerList.Exists(x => x.id == power.id)) data.powerList.Add(new PowerData { id = power.id });
		foreach (Costumes.CostumeDefinition costume in Definitions.costumes.costumes)
			if (!data.costumeList.Exists(x => x.costumeId == costume.id)) data.costumeList.Add(new CostumeData { costumeId = costume.id });

		data.levels = data.levelList.ToDictionary(x => x.name);
		data.weapons = data.weaponList.ToDictionary(x => x.id);
		data.powers = data.powerList.ToDictionary(x => x.id);
		data.costumes = data.costumeList.ToDictionary(x => x.costumeId);
		for (int i = 0; i < data.achievementIds.Count; i++)
			data.achievements[data.achievementIds[i]] = data.achievementValues[i];
		foreach (PowerData power in data.powerList)
			power.definition = Definitions.power(power.id);
		foreach (CostumeData costume in data.costumeList)
			Definitions.costumes.idToCostume.TryGetValue(costume.costumeId, out costume.costumeDefinition);
		// JSON keeps an empty slot as "", the game tests for null.
		data.selectedPowers = data.selectedPowers.ConvertAll(id => id == string.Empty ? null : id);

		if (isNew)
		{
			WeaponData start = data.weapons[Definitions.game.startWeapon];
			start.unlocked = true;
			start.ammo = Definitions.game.startAmmo;
			data.selectedWeapons[0] = start.id;
		}
		return data;
	}

	public void Save()
	{
		achievementIds = achievements.Keys.ToList();
		achievementValues = achievements.Values.ToList();
		File.WriteAllText(path, JsonUtility.ToJson(this));
	}

	/// <summary>Puts the power into the first empty slot; false when every slot is taken.</summary>
	public bool AddPowerId(string id)
	{
		int slot = selectedPowers.IndexOf(null);
		if (slot < 0) return false;
		selectedPowers[slot] = id;
		return true;
	}

	/// <summary>Empties the power's slot; false when it was not selected.</summary>
	public bool ClearPowerId(string id)
	{
		int slot = selectedPowers.IndexOf(id);
		if (slot < 0) return false;
		selectedPowers[slot] = null;
		return true;
	}

	public void UpgradeCostume(CostumeData costume)
	{
		costume.level++;
	}
}
