/*
 * Tracks achievement progress, persisting it in PersistantData.Data.achievements under each
 * achievement id, with a second "<id>_social" key holding a 0/1 social flag. A lazily created
 * singleton reads the definitions from an XML resource, restores their progress, and then
 * subscribes to game events. Unlock, maxed and power-use events add progress both to a per-item
 * achievement and, where there is one, to an aggregate achievement. Each achievement completed
 * this way is posted to Platform and queued. Popup prefabs are shown one at a time:
 * AchievementDestroyed shows the next one, and the score screen discards the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class AchievementsManager : IEventListener
{
    /// <summary>
    /// Created only by Init; every read of the instance property goes through Init first.
    /// </summary>
    private static AchievementsManager _instance = null;

    public class AchievementDefinition
    {

        /// <summary>
        /// A new definition starts at NONE (value 0, the enum default), and IsAchieved treats that
        /// as not achieved; LoadProgress replaces it with UNACHIEVED or ACHIEVED.
        /// </summary>
        private enum AchState
        {
            UNACHIEVED = -1,
            NONE = 0,
            ACHIEVED = 1
        }

        public string id = string.Empty;
        public string platformId = string.Empty;
        public int progress = 0;
        /// <summary>
        /// -1 marks "not set"; LoadProgress logs an error but still compares progress against it.
        /// </summary>
        public int maxValue = -1;
        public int socialValue = 0;

        private AchState state;
        public bool socialPerformed = false;

        public bool IsAchieved()
        {
            return (state == AchState.ACHIEVED);
        }

        /// <summary>
        /// Reads the stored count and writes it back, so the persisted dictionary always holds the
        /// key afterwards. Example: maxValue 5 with stored 5 gives ACHIEVED, with stored 4 gives
        /// UNACHIEVED. maxValue must be assigned before this call.
        /// </summary>
        public void LoadProgress()
        {
            if (maxValue == -1)
            {
                Debug.LogError("max value for " + id + " is not set!!!");
            }
            progress = 0;
            PersistantData.Data.achievements.TryGetValue(id, out progress);
            PersistantData.Data.achievements[id] = progress;
            if (progress < maxValue)
            {
                state = AchState.UNACHIEVED;
            }
            else
            {
                state = AchState.ACHIEVED;
            }
            socialPerformed = false;
            int social = 0;
            PersistantData.Data.achievements.TryGetValue(id+"_social", out social);
            PersistantData.Data.achievements[id + "_social"] = social;
            // Any nonzero stored value counts as performed.
            socialPerformed = (social != 0) ? true : false;
        }

        /// <summary>
        /// Returns true only on the call that first reaches maxValue; once achieved, every later
        /// call returns false and leaves progress alone. The total is not clamped: with maxValue 3
        /// and progress 2, adding 5 stores 7 and returns true.
        /// </summary>
        public bool AddProgress(int progressChange)
        {
            if (state == AchState.ACHIEVED)
            {
                return false;
            }
            else
            {
                progress += progressChange;
                PersistantData.Data.achievements[id] = progress;
                if (progress >= maxValue)
                {
                    state = AchState.ACHIEVED;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike AddProgress, this clamps to maxValue: with maxValue 10, passing 12 stores 10 and
        /// returns true. Lower values simply overwrite the stored progress.
        /// </summary>
        public bool SetProgress(int newProgress)
        {
            if (state == AchState.ACHIEVED)
            {
                return false;
            }
            else
            {
                progress = newProgress;
                if (progress > maxValue)
                {
                    progress = maxValue;
                }
                PersistantData.Data.achievements[id] = progress;
                if (progress >= maxValue)
                {
                    state = AchState.ACHIEVED;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does not check whether the achievement is achieved; it only sets the flag in storage and
        /// in memory.
        /// </summary>
        public void PerformSocial()
        {
            PersistantData.Data.achievements[id+"_social"] = 1;
            socialPerformed = true;
        }
    };

    /// <summary>
    /// The instantiated popup now on screen; null means nothing is showing, so the next queued
    /// achievement can appear at once.
    /// </summary>
    private GameObject currentAchievement = null;
    private Dictionary<string, AchievementDefinition> definitions = new Dictionary<string, AchievementDefinition>();
	/// <summary>
	/// Kept in FIFO order; index 0 is the next to show.
	/// </summary>
	private List<AchievementDefinition> queuedAchievements = new List<AchievementDefinition>();
    public AchievementsManager()
    {
    }

    public static AchievementsManager instance
    {
        get
        {
            Init();
            return _instance;
        }
    }

    /// <summary>
    /// Definitions are loaded before any listener is registered, because the handlers index
    /// definitions directly and would throw KeyNotFoundException on an id that is not there yet.
    /// </summary>
    public static void Init()
    {
        if (_instance == null)
        {
            _instance = new AchievementsManager();
            _instance.LoadDefinitions();

            // Of the types registered here, EventTriggered handles POWER_UNLOCKED,
            // WEAPON_UNLOCKED, WEAPON_MAXED and SCORE_SCREEN_APPEAR.
            EventManager.RegisterListener(_instance, EventManager.EType.ENEMY_KILLED);
            EventManager.RegisterListener(_instance, EventManager.EType.SCORE_SCREEN_APPEAR);
            EventManager.RegisterListener(_instance, EventManager.EType.LEVEL_STARTED);
            EventManager.RegisterListener(_instance, EventManager.EType.POWER_UNLOCKED);
            EventManager.RegisterListener(_instance, EventManager.EType.WEAPON_UNLOCKED);
            EventManager.RegisterListener(_instance, EventManager.EType.WEAPON_MAXED);

            // Power use and enemy kills arrive through GlobalEventManager delegates rather than
            // through EventManager.
            GlobalEventManager.Events.powerUsed += _instance.PowerUsed;
            GlobalEventManager.Events.enemyKilled += _instance.EnemyKilled;
        }
    }
    void OnDestroy()
    {
        GlobalEventManager.Events.powerUsed -= _instance.PowerUsed;
        GlobalEventManager.Events.enemyKilled -= _instance.EnemyKilled;
    }

    /// <summary>
    /// Each &lt;achievement&gt; element needs the attributes id, pltformId, maxValue and
    /// socialValue. A missing attribute makes .Value throw on null, non-numeric values make
    /// int.Parse throw, and a repeated id makes Dictionary.Add throw.
    /// </summary>
    private void LoadDefinitions()
    {
        XmlDocument doc = ResourceManager.get_xml_resource("definitions/achievements/achievements");
        XmlNodeList nodes = doc.GetElementsByTagName("achievement");
        foreach (XmlNode n in nodes)
        {
            AchievementDefinition ach = new AchievementDefinition();
            ach.id = n.Attributes["id"].Value;
            ach.platformId = n.Attributes["pltformId"].Value;
            ach.maxValue = int.Parse(n.Attributes["maxValue"].Value);
            ach.socialValue = int.Parse(n.Attributes["socialValue"].Value);
            ach.LoadProgress();

            definitions.Add(ach.id, ach);
        }
    }

    /// <summary>
    /// Achievements already queued stay posted to Platform and persisted; only their on-screen
    /// display is dropped.
    /// </summary>
    public void ClearAchievements()
    {
        if (currentAchievement != null)
        {
            GameObject.Destroy(currentAchievement);
        }
        currentAchievement = null;
        queuedAchievements.Clear();
    }

    /// <summary>
    /// Only the popup currently tracked advances the queue; passing any other object does nothing.
    /// </summary>
    public void AchievementDestroyed(GameObject achievement)
    {
        if (currentAchievement == achievement)
        {
            currentAchievement = null;
            ShowAchievement();
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown id rather than returning null.
    /// </summary>
    public AchievementDefinition GetAchievementById(string id)
    {
        return definitions[id];
    }

    /// <summary>
    /// For the three unlock types, the argument must be a string id, or the cast throws.
    /// </summary>
    public void EventTriggered(EventManager.EType eventType, System.Object argument)
    {
        switch (eventType)
        {
            case EventManager.EType.POWER_UNLOCKED: PowerUnlocked((string)argument); break;
            case EventManager.EType.WEAPON_UNLOCKED: WeaponUnlocked((string)argument); break;
            case EventManager.EType.WEAPON_MAXED: WeaponMaxed((string)argument); break;
            case EventManager.EType.SCORE_SCREEN_APPEAR: ScoreScreenAppeared(); break;
        }
    }

    /// <summary>
    /// A "stampede" use counts toward ach_cows_train only when the current level descriptor's name
    /// contains "train" (case-sensitive). Other power ids are ignored.
    /// </summary>
    void PowerUsed(string id)
    {
        switch (id)
        {
            case "stampede":
                // cow train achievement!
                AchievementDefinition ach = definitions["ach_cows_train"];
                if (!ach.IsAchieved() && Level.current.levelDescriptor.name.Contains("train"))
                {
                    if (ach.AddProgress(1))
                    {
                        QueueAchivement(ach);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Example: powerId "x" looks up "ach_x_unlock". The aggregate ach_all_power_unlock gains 1
    /// only while the per-power achievement is not yet achieved, so unlocking the same power again
    /// does not count twice. With an aggregate maxValue of N, it completes on the Nth distinct
    /// power, provided each per-power maxValue is 1.
    /// </summary>
    void PowerUnlocked(string powerId)
    {
        string achId = "ach_"+powerId+"_unlock";
        AchievementDefinition ach = definitions[achId];
        if (!ach.IsAchieved())
        {
            AchievementDefinition allPowersAch = definitions["ach_all_power_unlock"];
            if (ach.AddProgress(1))
            {
                QueueAchivement(ach);
            }
            if (allPowersAch.AddProgress(1))
            {
                QueueAchivement(allPowersAch);
            }
        }
    }
    /// <summary>
    /// Same pattern as PowerUnlocked: "ach_&lt;weaponId&gt;_unlock" feeds the aggregate
    /// ach_weapons_all_unlock, and both ids must exist in definitions.
    /// </summary>
    void WeaponUnlocked(string weaponId)
    {
        string achId = "ach_" + weaponId + "_unlock";
        AchievementDefinition ach = definitions[achId];
        if (!ach.IsAchieved())
        {
            if (ach.AddProgress(1))
            {
                QueueAchivement(ach);
            }
            AchievementDefinition allWeaponsAch = definitions["ach_weapons_all_unlock"];
            if (allWeaponsAch.AddProgress(1))
            {
                QueueAchivement(allWeaponsAch);
            }
        }
    }

    /// <summary>
    /// Uses "ach_&lt;weaponId&gt;_all" with the aggregate ach_weapons_all, and counts each weapon
    /// once in the same way.
    /// </summary>
    void WeaponMaxed(string weaponId)
    {
        string achId = "ach_" + weaponId + "_all";
        AchievementDefinition ach = definitions[achId];
        if (!ach.IsAchieved())
        {
            if (ach.AddProgress(1))
            {
                QueueAchivement(ach);
            }
            AchievementDefinition allWeaponsLevelAch = definitions["ach_weapons_all"];
            if (allWeaponsLevelAch.AddProgress(1))
            {
                QueueAchivement(allWeaponsLevelAch);
            }
        }
    }
    void ScoreScreenAppeared()
    {
        ClearAchievements();
    }

    /// <summary>
    /// Does no achievement work; in SURVIVAL mode it adds the enemy's score_points to the persisted
    /// score.
    /// </summary>
    void EnemyKilled(EnemyDefinition enemyDef)
    {
        if (PersistantData.Data.gameMode == GameMode.SURVIVAL)
        {
            PersistantData.Data.score += enemyDef.score_points;
        }
    }

    /// <summary>
    /// Posts to Platform with the current progress before queuing. The achievement is shown now
    /// only if nothing is on screen; otherwise it waits for AchievementDestroyed.
    /// </summary>
    void QueueAchivement(AchievementDefinition def)
    {
        Platform.PostAchievement(def.platformId, def.progress);
        queuedAchievements.Add(def);
        if (currentAchievement == null)
        {
            ShowAchievement();
        }
    }

    /// <summary>
    /// Loads the prefab at prefabs/achievements/&lt;id&gt;/&lt;id&gt;, then overwrites the field
    /// with the instantiated copy, so currentAchievement ends up holding the scene object and not
    /// the asset. With an empty queue the field is left as it is.
    /// </summary>
    void ShowAchievement()
    {
        if (queuedAchievements.Count > 0)
        {
            AchievementDefinition def = queuedAchievements[0];
            currentAchievement = ResourceManager.get_resource("prefabs/achievements/" + def.id + "/" + def.id, ResType.prefab) as GameObject;
            currentAchievement = GameObject.Instantiate(currentAchievement) as GameObject;
            Audio.play("Achievement");
            queuedAchievements.RemoveAt(0);
        }
    }

    /// <summary>
    /// Rebuilds the definitions and re-reads progress from whatever PersistantData holds at that
    /// moment. The queue and the on-screen popup are untouched.
    /// </summary>
    public void ResetAchievements()
    {
        definitions.Clear();
        LoadDefinitions();

    }
}
