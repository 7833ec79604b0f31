/*
 * Serializable data for one mission: what to count, how many, under which game mode and location,
 * and the rewards handed out through IRewardable. The two restriction properties are derived from
 * gameMode and location.
 */
using System;
using UnityEngine;


[Serializable]
public class MissionDefinition : IRewardable
{
    public enum Type
    {
        /// <summary>
        /// NONE is the value an unset missionType takes.
        /// </summary>
        NONE,
        KILL_ENEMY,
        EARN_GOLD,
        SPEND_GOLD,
        COLLECT_COSTUME_SCRAPS,
        USE_POWER,
        COMPLETE_LEVEL,
        KILL_ANY_BOSS,
    }

    public string id = string.Empty;
    public string title = string.Empty;
    public string description = string.Empty;
    public string iconId = string.Empty;
    public int missionDifficulty = 1;
    public Type missionType;
    
    public string targetId = string.Empty;
    public int count;

    public string location = string.Empty;

    public GameMode gameMode = GameMode.ANY;

    public LevelReward[] rewards;

    public LevelReward[] GetReward()
    {
        return rewards;
    }

    public bool hasGameModeRestriction
    {
        get { return gameMode != GameMode.ANY; }
    }

    public bool hasLocationRestriction
    {
        // Any non-empty location counts as a restriction, including ResourceMapper.locationNone;
        // MissionController's gold handler treats that value as unrestricted on its own.
        get { return !string.IsNullOrEmpty(location); }
    }
}
