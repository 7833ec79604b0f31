/*
 * Owns the player's missions: it loads saved missions, draws new random ones, advances progress
 * from game events, and completes and removes missions through the reward flow. allMissions holds
 * every loaded mission. missionTypeToMissionsToTrack keeps only open missions, bucketed by type
 * for the event handlers. completedMissions and justCompletedMissions collect missions that are
 * ready to claim. A handler that reaches a mission's target count drops it from its bucket and
 * calls MarkMissionCompleted, which draws three new missions once none are open. Claiming runs
 * CollectRewardForMission, then a reward offer, then OnRewardClaimed, which marks the pending
 * mission collected and removes it everywhere.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MissionController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; MissionCard and MissionView reach the controller
    /// through it.
    /// </summary>
    public static MissionController instance = null;

    /// <summary>
    /// The mission whose reward offer is open. OnRewardClaimed consumes it and clears it.
    /// </summary>
    private PersistantData.MissionData _pendingData;

    /// <summary>
    /// Holds only missions still in progress; a handler removes a mission from its list when it
    /// completes.
    /// </summary>
    public Dictionary<MissionDefinition.Type, List<PersistantData.MissionData>> missionTypeToMissionsToTrack = new Dictionary<MissionDefinition.Type, List<PersistantData.MissionData>>(20);

    public List<PersistantData.MissionData> justCompletedMissions = new List<PersistantData.MissionData>();
    public List<PersistantData.MissionData> completedMissions = new List<PersistantData.MissionData>();
    public List<PersistantData.MissionData> allMissions = new List<PersistantData.MissionData>();

    private void Awake()
    {
        instance = this;
        
        // Survives scene loads, so mission tracking continues across scenes.
        DontDestroyOnLoad(gameObject);
    }

    public int difficultyLevel
    {
        get
        {
            // Integer division, then an offset of 1, or 11 once hard mode is unlocked. Example:
            // careerGold 2500 with goldPerDifficultyLevel 1000 gives 3, or 13 in hard mode.
            return PersistantData.Data.hardModeUnlocked
                ? (PersistantData.Data.careerGold / Definitions.game.goldPerDifficultyLevel) + 11
                : (PersistantData.Data.careerGold / Definitions.game.goldPerDifficultyLevel) + 1;
        }
    }

    private DortadexTools.Range _levelRange
    {
        // Allows a quarter above the current level: at difficulty level 3 the range spans 0 to
        // 3.75.
        get { return new DortadexTools.Range(0, difficultyLevel + difficultyLevel * 0.25f); }
    }

    void Start()
    {
        GlobalEventManager.Events.rewardClaimed += OnRewardClaimed;

        // Each type a handler reads gets its bucket here, before any mission is filed. A type
        // without a bucket, such as NONE, has no list to be added to.
        missionTypeToMissionsToTrack[MissionDefinition.Type.KILL_ENEMY] = new List<PersistantData.MissionData>();
        missionTypeToMissionsToTrack[MissionDefinition.Type.EARN_GOLD] = new List<PersistantData.MissionData>();
        missionTypeToMissionsToTrack[MissionDefinition.Type.SPEND_GOLD] = new List<PersistantData.MissionData>();
        missionTypeToMissionsToTrack[MissionDefinition.Type.COLLECT_COSTUME_SCRAPS] = new List<PersistantData.MissionData>();
        missionTypeToMissionsToTrack[MissionDefinition.Type.USE_POWER] = new List<PersistantData.MissionData>();
        missionTypeToMissionsToTrack[MissionDefinition.Type.COMPLETE_LEVEL] = new List<PersistantData.MissionData>();
        missionTypeToMissionsToTrack[MissionDefinition.Type.KILL_ANY_BOSS] = new List<PersistantData.MissionData>();

        int missionsCount = PersistantData.Data.missions.Count;

        int existingUncompletedMissions = 0;
        // Walks the saved missions from last to first, so allMissions starts in reverse saved
        // order until the sort below.
        for (int i = missionsCount - 1; i >= 0; i--)
        {
            var mission = PersistantData.Data.missions[i];

            // A saved mission without its definition object is relinked by missionId from the
            // loaded definitions.
            if (mission.missionDefinition == null)
            {
                mission.missionDefinition = Definitions.missions.idToMission[mission.missionId];
            }

            // Collected missions go into allMissions too; only the two lists below filter by
            // state.
            allMissions.Add(mission);
            
            if (!mission.collected && mission.readyToCollect)
            {
                completedMissions.Add(mission);
            }

            if (!mission.collected && !mission.readyToCollect)
            {
                missionTypeToMissionsToTrack[mission.missionDefinition.missionType].Add(mission);
                existingUncompletedMissions++;
            }
        }

        // Draws new missions only when nothing is open, so a save with even one open mission gets
        // none. Each draw may come back empty, so fewer than three may be added.
        if(existingUncompletedMissions == 0)
        {
            for (; existingUncompletedMissions < 3; existingUncompletedMissions++)
            {
                AddNewMission();
            }
        }

        // Every handler is hooked, so missions of any type drawn later progress too.
        GlobalEventManager.Events.enemyKilled += OnEnemyKilled;
        // A boss kill reaches both this handler and OnEnemyKilled, so it can advance a KILL_ENEMY
        // mission and a KILL_ANY_BOSS mission at once.
        GlobalEventManager.Events.enemyKilled += OnBossKilled;
        GlobalEventManager.Events.powerUsed += OnPowerUsed;
        GlobalEventManager.Events.currencyChanged += OnCurrencyChanged;
        GlobalEventManager.Events.levelCompleted += OnLevelCompleted;
        GlobalEventManager.Events.costumeScrapsGained += OnCostumeScrapsGained;

        // Moves ready-to-collect missions to the front. Two ready or two open missions compare
        // equal, and the sort is unstable, so the order among them is unspecified.
        allMissions.Sort((l, r) =>
        {
            if (l.readyToCollect && !r.readyToCollect)
            {
                return -1;
            }
            else if (r.readyToCollect && !l.readyToCollect)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
    }

    void OnDestroy()
    {
        GlobalEventManager.Events.enemyKilled -= OnEnemyKilled;
        GlobalEventManager.Events.powerUsed -= OnPowerUsed;
        GlobalEventManager.Events.currencyChanged -= OnCurrencyChanged;
        GlobalEventManager.Events.levelCompleted -= OnLevelCompleted;
        GlobalEventManager.Events.costumeScrapsGained -= OnCostumeScrapsGained;
        GlobalEventManager.Events.enemyKilled -= OnBossKilled;
        GlobalEventManager.Events.rewardClaimed -= OnRewardClaimed;
        instance = null;
    }
    
    /// <summary>
    /// Does nothing unless the mission is ready and not yet collected. Otherwise it remembers the
    /// mission and asks for an offer of type AllowDouble.
    /// </summary>
    public void CollectRewardForMission(PersistantData.MissionData mission)
    {
        if (mission.readyToCollect && !mission.collected)
        {
            _pendingData = mission;
            GlobalEventManager.Events.requestRewardOffer(mission.missionDefinition, RewardOfferType.AllowDouble);
        }
    }

    private void OnRewardClaimed(IRewardable rewardable)
    {
        // Any claimed reward consumes the pending mission; the rewardable argument is not compared
        // with it.
        if (_pendingData != null)
        {
            _pendingData.collected = true;
            justCompletedMissions.Remove(_pendingData);
            completedMissions.Remove(_pendingData);
            // Fires missionRemoved only when the mission was listed, so listeners see each removal
            // once.
            if (allMissions.Remove(_pendingData))
            {
                GlobalEventManager.Events.missionRemoved(_pendingData);
            }

            // Saves only when the persistent list actually changed.
            if (PersistantData.Data.missions.Remove(_pendingData))
            {
                PersistantData.Data.Save();
            }
        }

        // Cleared in every case, so a later claim of some other reward touches no mission.
        _pendingData = null;
    }

    public bool HasMission(MissionDefinition definition)
    {
        // A definition whose mission is ready but unclaimed counts as free, so it can be drawn
        // again.
        return allMissions.Exists(x => x.missionDefinition == definition && !x.readyToCollect);
    }

    /// <summary>
    /// Picks a definition and records a new mission for it in its type bucket, the persistent list
    /// and allMissions, then raises missionAdded. Returns null when no definition fits. A non-empty
    /// missionId found in idToMission is used as is, skipping the duplicate and difficulty checks.
    /// Nothing here saves the persistent list.
    /// </summary>
    public PersistantData.MissionData AddNewMission(string missionId = "")
    {
        var count = Definitions.missions.missions.Count;

        MissionDefinition missionToBeAdded = null;
        var randomIndex = UnityEngine.Random.Range(0, count);
        missionToBeAdded = Definitions.missions.missions[randomIndex];
        if (!string.IsNullOrEmpty(missionId))
        {
            if (!Definitions.missions.idToMission.TryGetValue(missionId, out missionToBeAdded))
            {
                missionId = string.Empty;
            }
        }

        if (string.IsNullOrEmpty(missionId))
        {
            var watchDog = 0;
            // Redraws at random until the definition is not already open and its difficulty lies
            // in _levelRange. It gives up after count redraws; because draws can repeat, some
            // definitions may never be tried before that.
            while (HasMission(missionToBeAdded) || !_levelRange.Contains(missionToBeAdded.missionDifficulty))
            {
                randomIndex = UnityEngine.Random.Range(0, count);
                missionToBeAdded = Definitions.missions.missions[randomIndex];

                watchDog++;
                if (watchDog == count)
                {
                    missionToBeAdded = null;
                    break;
                }
            }
        }

        if (missionToBeAdded != null)
        {
            PersistantData.MissionData newData = new PersistantData.MissionData();
            newData.missionDefinition = missionToBeAdded;
            newData.missionId = missionToBeAdded.id;
            // The type's bucket must already exist; Start creates the buckets before its own first
            // draws.
            missionTypeToMissionsToTrack[newData.missionDefinition.missionType].Add(newData);
            PersistantData.Data.missions.Add(newData);
            allMissions.Add(newData);
            GlobalEventManager.Events.missionAdded(newData);
            return newData;
        }

        return null;
    }

    /// <summary>
    /// Clears every list but keeps the type buckets, saves the empty persistent list, and raises
    /// missionRemoved once with null instead of once per mission.
    /// </summary>
    public void RemoveAllMissions()
    {
        justCompletedMissions.Clear();
        completedMissions.Clear();
        allMissions.Clear();
        foreach (var tracked in missionTypeToMissionsToTrack.Values) tracked.Clear();
        PersistantData.Data.missions.Clear();
        PersistantData.Data.Save();
        GlobalEventManager.Events.missionRemoved(null);
    }

    /// <summary>
    /// Skips progress and MarkMissionCompleted: the mission is only flagged ready and sent straight
    /// into the claim flow, with no notification, no new missions drawn and no missionCompleted
    /// event.
    /// </summary>
    public void DebugCompleteMission(PersistantData.MissionData data)
    {
        data.readyToCollect = true;
        CollectRewardForMission(data);
    }

    /// <summary>
    /// Called by the event handlers after they remove the mission from its bucket. It flags the
    /// mission ready, files it in both completed lists, posts a notification and then checks
    /// whether new missions are needed.
    /// </summary>
    void MarkMissionCompleted(PersistantData.MissionData mission, bool fireEvent = true)
    {
        mission.readyToCollect = true;
        justCompletedMissions.Add(mission);
        completedMissions.Add(mission);
        // The notification icon is keyed by the mission type name, so each type needs a sprite in
        // the missions resources.
        GlobalEventManager.Events.requestNotification(Locales.get(mission.missionDefinition.title), UIResourceManager.Resources.missions[mission.missionDefinition.missionType.ToString()], -1);
        
        // Counts missions in allMissions that are not yet ready; three new missions are drawn only
        // when this count is zero.
        var existingNonCompleteMissions = 0;
        var count = allMissions.Count;
        for (var i = 0; i < count; i++)
        {
            if (!allMissions[i].readyToCollect)
            {
                existingNonCompleteMissions++;
            }
        }

        if (existingNonCompleteMissions == 0)
        {
            for (var i = 0; i < 3; i++)
            {
                // New missions may land in the bucket the calling handler is walking. Because that
                // walk runs backwards, they sit past its index and are not visited in that pass.
                AddNewMission();
            }
        }

        if (fireEvent)
        {
            // Raised after any new missions are drawn, so listeners see those missions too.
            GlobalEventManager.Events.missionCompleted(mission);
        }
    }

    private void OnEnemyKilled(EnemyDefinition enemyDefinition)
    {
        var killMissions = missionTypeToMissionsToTrack[MissionDefinition.Type.KILL_ENEMY];
        // Walks backwards so that RemoveAt(i) on completion leaves the unvisited lower indexes in
        // place.
        for (int i = killMissions.Count - 1; i >= 0; i--)
        {
            var killEnemyMissionData = killMissions[i];

            // A mission locked to a game mode counts only in that mode; ANY counts in every mode.
            if (killEnemyMissionData.missionDefinition.gameMode != GameMode.ANY && PersistantData.Data.gameMode != killEnemyMissionData.missionDefinition.gameMode)
            {
                continue;
            }

            // An empty targetId matches every enemy.
            if (killEnemyMissionData.missionDefinition.targetId == enemyDefinition.stats_id ||
                killEnemyMissionData.missionDefinition.targetId.Length == 0)
            {
                killEnemyMissionData.count++;
                if (killEnemyMissionData.count >= killEnemyMissionData.missionDefinition.count)
                {
                    killMissions.RemoveAt(i);
                    MarkMissionCompleted(killEnemyMissionData);
                }
                else
                {
                    var progress = ((float) killEnemyMissionData.count)/killEnemyMissionData.missionDefinition.count;
                    // Notifies at each new quarter of progress, with negative progress marking a
                    // partial update; the loop below raises the threshold to the last quarter
                    // reached so it is not repeated.
                    if (progress >= killEnemyMissionData.lastProgressReported + 0.25f)
                    {
                        // Example with lastProgressReported at 0 and a target of 8: the fifth kill
                        // gives 0.625, notifies with -0.625 and raises the threshold to 0.5. The
                        // sixth kill gives 0.75 and notifies again.
                        GlobalEventManager.Events.requestNotification(Locales.get(killEnemyMissionData.missionDefinition.title), UIResourceManager.Resources.missions[killEnemyMissionData.missionDefinition.missionType.ToString()], -progress);
                        while (progress >= killEnemyMissionData.lastProgressReported + 0.25f)
                        {
                            killEnemyMissionData.lastProgressReported += 0.25f;
                        }
                    }
                }
            }
        }
    }

    private void OnBossKilled(EnemyDefinition enemyDefinition)
    {
        // Only boss kills count; when targetId is empty, any boss matches.
        if (enemyDefinition.boss)
        {
            var killBossMissions = missionTypeToMissionsToTrack[MissionDefinition.Type.KILL_ANY_BOSS];
            for (int i = killBossMissions.Count - 1; i >= 0; i--)
            {
                var killEnemyMissionData = killBossMissions[i];

                if (killEnemyMissionData.missionDefinition.gameMode != GameMode.ANY && PersistantData.Data.gameMode != killEnemyMissionData.missionDefinition.gameMode)
                {
                    continue;
                }

                if (killEnemyMissionData.missionDefinition.targetId == enemyDefinition.stats_id ||
                    killEnemyMissionData.missionDefinition.targetId.Length == 0)
                {
                    killEnemyMissionData.count++;
                    if (killEnemyMissionData.count >= killEnemyMissionData.missionDefinition.count)
                    {
                        killBossMissions.RemoveAt(i);
                        MarkMissionCompleted(killEnemyMissionData);
                    }
                }
            }
        }
    }

    private void OnPowerUsed(string powerId)
    {
        var powerMissions = missionTypeToMissionsToTrack[MissionDefinition.Type.USE_POWER];
        for (int i = powerMissions.Count - 1; i >= 0; i--)
        {
            var usePowerMissionData = powerMissions[i];

            if (usePowerMissionData.missionDefinition.gameMode != GameMode.ANY && PersistantData.Data.gameMode != usePowerMissionData.missionDefinition.gameMode)
            {
                continue;
            }

            // An empty targetId matches any power.
            if (usePowerMissionData.missionDefinition.targetId == powerId ||
                usePowerMissionData.missionDefinition.targetId.Length == 0)
            {
                usePowerMissionData.count++;
                if (usePowerMissionData.count >= usePowerMissionData.missionDefinition.count)
                {
                    powerMissions.RemoveAt(i);
                    MarkMissionCompleted(usePowerMissionData);
                }
            }
        }
    }

    public void OnCurrencyChanged(CurrencyType type, int amount)
    {
        // Read once per event, for the campaign-screen check below.
        var scene = SceneManager.GetActiveScene().name;

        if (type == CurrencyType.Soft)
        {
            // Gains feed EARN_GOLD, while spends and zero amounts feed SPEND_GOLD. Other currency
            // types are ignored.
            if (amount > 0)
            {
                var earnMissions = missionTypeToMissionsToTrack[MissionDefinition.Type.EARN_GOLD];
                for (int i = earnMissions.Count - 1; i >= 0; i--)
                {
                    var earnMissionsData = earnMissions[i];
                    var definition = earnMissionsData.missionDefinition;

                    if (definition.hasGameModeRestriction && definition.gameMode != PersistantData.Data.gameMode)
                    {
                        continue;
                    }

                    // locationNone is treated like no location, so such missions count anywhere.
                    if (definition.hasLocationRestriction && definition.location != ResourceMapper.locationNone &&
                        definition.location != PersistantData.Data.selectedLocation)
                    {
                        continue;
                    }

                    // Gold earned on the campaign_screen scene never counts toward a mission
                    // restricted by mode or location.
                    if ((definition.hasGameModeRestriction || definition.hasLocationRestriction) &&
                        scene == "campaign_screen")
                    {
                        continue;
                    }

                    // Earn missions add the whole amount, not one per event: 50 gold toward a
                    // target of 100 is halfway.
                    earnMissionsData.count += amount;
                    if (earnMissionsData.count >= earnMissionsData.missionDefinition.count)
                    {
                        earnMissions.RemoveAt(i);
                        MarkMissionCompleted(earnMissionsData);
                    }
                }
            }
            else
            {
                var spendMissions = missionTypeToMissionsToTrack[MissionDefinition.Type.SPEND_GOLD];
                for (int i = spendMissions.Count - 1; i >= 0; i--)
                {
                    var spendMissionData = spendMissions[i];

                    // amount is zero or negative here, so subtracting it adds the gold spent: -30
                    // raises count by 30. Spend missions have no mode or location filter.
                    spendMissionData.count -= amount;
                    if (spendMissionData.count >= spendMissionData.missionDefinition.count)
                    {
                        spendMissions.RemoveAt(i);
                        MarkMissionCompleted(spendMissionData);
                    }
                }
            }
        }
    }

    private void OnLevelCompleted(Campaign.LevelItemDescriptor levelItemDescriptor)
    {
        var levelMissions = missionTypeToMissionsToTrack[MissionDefinition.Type.COMPLETE_LEVEL];
        for (int i = levelMissions.Count - 1; i >= 0; i--)
        {
            var levelMissionData = levelMissions[i];

            if (levelMissionData.missionDefinition.gameMode != GameMode.ANY && PersistantData.Data.gameMode != levelMissionData.missionDefinition.gameMode)
            {
                continue;
            }

            // The location must match the level's map location unless the definition uses
            // locationNone.
            if (levelMissionData.missionDefinition.location != ResourceMapper.locationNone &&
                levelMissionData.missionDefinition.location != levelItemDescriptor.mapLocationID)
            {
                continue;
            }

            // An empty targetId or levelAny accepts any level; otherwise the level id must match.
            if (levelMissionData.missionDefinition.targetId.Length == 0 ||
                levelMissionData.missionDefinition.targetId == ResourceMapper.levelAny ||
                levelMissionData.missionDefinition.targetId == levelItemDescriptor.levelID)
            {
                levelMissionData.count++;
                if (levelMissionData.count >= levelMissionData.missionDefinition.count)
                {
                    levelMissions.RemoveAt(i);
                    MarkMissionCompleted(levelMissionData);
                }
            }
        }
    }

    private void OnCostumeScrapsGained(PersistantData.CostumeData costumeData, int scrapsAmount)
    {
        var costumeMissions = missionTypeToMissionsToTrack[MissionDefinition.Type.COLLECT_COSTUME_SCRAPS];
        for (int i = costumeMissions.Count - 1; i >= 0; i--)
        {
            var costumeMissionData = costumeMissions[i];

            if (costumeMissionData.missionDefinition.gameMode != GameMode.ANY && PersistantData.Data.gameMode != costumeMissionData.missionDefinition.gameMode)
            {
                continue;
            }

            if (costumeMissionData.missionDefinition.targetId == costumeData.costumeId ||
                costumeMissionData.missionDefinition.targetId.Length == 0)
            {
                // Counts one per scrap event, whatever scrapsAmount is.
                costumeMissionData.count++;
                if (costumeMissionData.count >= costumeMissionData.missionDefinition.count)
                {
                    costumeMissions.RemoveAt(i);
                    MarkMissionCompleted(costumeMissionData);
                }
            }
        }
    }
}
