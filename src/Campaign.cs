/*
 * Holds the campaign's level entries and map locations, which Load reads from the levels/campaign
 * JSON resource, replacing the singleton. Load then indexes locations by id and groups levels by
 * map location, sorting each group by order. LoadLevel stores the chosen entry, sets the game
 * mode, looks up its LevelDescriptor in Definitions.allLevels, sends an analytics event and loads
 * the "graveyard" scene. When the Level reports that it has loaded, level_reports_loaded hands it
 * that stored descriptor. Unlock checks read completion counts from PersistantData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class Campaign
{
    private static Campaign _instance;
    /// <summary>
    /// NonSerialized keeps the current selection out of the JSON.
    /// </summary>
    [NonSerialized]
    public LevelItemDescriptor currentLevel;
    private LevelDescriptor currentLevelDescriptor;

    public List<LevelItemDescriptor> levels = new List<LevelItemDescriptor>();
    public List<LocationDescriptor> locations = new List<LocationDescriptor>();
    


    [Serializable]
    public class LevelItemDescriptor
    {
        public int order;
        public GameMode mode;
        public string name = string.Empty;
        public string levelID = string.Empty;
        public string mapLocationID = string.Empty;
        public string requiredPreviousLevelCompletedID = string.Empty;
        
        
    }

    [Serializable]
    public class LocationDescriptor
    {
        public string id;
        public string title;
        public UnityEngine.Vector3 coordinates = new Vector3();
        public GameMode mode;
        public string requiredPreviousLevelCompletedID = string.Empty;
        public string icon = string.Empty;
        
    }

    /// <summary>
    /// One dictionary is reused for every analytics call; its single key is overwritten with each
    /// level id.
    /// </summary>
    private Dictionary<string, object> levelStartedAnalyticsEvent = new Dictionary<string, object>();

    private Campaign()
    {
        levelStartedAnalyticsEvent["levelStarted"] = string.Empty;
    }

    /// <summary>
    /// Before Load runs this creates an empty Campaign; Load later replaces it.
    /// </summary>
    public static Campaign instance
    {
        get
        {
            if (_instance == null)
                _instance = new Campaign();
            return _instance;
        }
    }



    public static void Load()
    {
        TextAsset asset = Resources.Load("levels/campaign") as TextAsset;
        if (asset != null)
        {
            _instance = JsonUtility.FromJson<Campaign>(asset.text);
        }
        // A later location with the same id overwrites an earlier one.
        foreach(LocationDescriptor l in _instance.locations)
        {
            _instance.locationDictionary[l.id] = l;
        }
        List<LevelItemDescriptor> l_lvl_list = null;
        for (int i = 0, l = _instance.levels.Count; i < l; ++i)
        {
            LevelItemDescriptor lvl = _instance.levels[i];
            if (!_instance.locationToLevels.TryGetValue(lvl.mapLocationID, out l_lvl_list))
            {
                l_lvl_list = new List<LevelItemDescriptor>();
                _instance.locationToLevels[lvl.mapLocationID] = l_lvl_list;
            }
            l_lvl_list.Add(lvl);
        }

        foreach (var item in _instance.locationToLevels)
        {
            // Sorts ascending by order: orders 3, 1, 2 become 1, 2, 3. List.Sort is not stable, so
            // levels with equal order can come out in either sequence.
            item.Value.Sort(new Comparison<LevelItemDescriptor>((x, y) => 
            {
                if (x.order < y.order) return -1;
                if (x.order > y.order) return 1;
                return 0;
            }));
        }
    }

   
    /// <summary>
    /// Writes to a path relative to the process working directory; FileMode.Create overwrites any
    /// existing file. JsonUtility does not serialize Dictionary fields or fields marked
    /// NonSerialized, so the lookup tables are not written.
    /// </summary>
    public void SaveJSON()
    {
        string jsonValue = JsonUtility.ToJson(this);
        using (FileStream fs = new FileStream("Assets/Resources/levels/campaign.json", FileMode.Create))
        {
            using (StreamWriter writter = new StreamWriter(fs))
            {
                writter.Write(jsonValue);
            }
        }
    }

    /// <summary>
    /// Definitions.allLevels must already contain levelID, or the indexer throws. The state is
    /// stored before the scene load, so level_reports_loaded can read it afterwards.
    /// </summary>
    public static void LoadLevel(LevelItemDescriptor levelToLoad)
    {
        _instance.currentLevel = levelToLoad;
        PersistantData.Data.gameMode = levelToLoad.mode;
        _instance.currentLevelDescriptor = Definitions.allLevels[levelToLoad.levelID];
        _instance.levelStartedAnalyticsEvent["levelStarted"] = levelToLoad.levelID;
        UnityEngine.Analytics.Analytics.CustomEvent("levelStarted", _instance.levelStartedAnalyticsEvent);
        Transitioner.load_scene("graveyard");
    }
    public static void level_reports_loaded(Level loaded_lvl)
    {
        loaded_lvl.accept_definition(_instance.currentLevelDescriptor);
    }



    public Dictionary<string, LocationDescriptor> locationDictionary = new Dictionary<string, LocationDescriptor>();
    [NonSerialized]
    public Dictionary<string, List<LevelItemDescriptor>> locationToLevels = new Dictionary<string, List<LevelItemDescriptor>>();

    public bool CheckUnlockConditions(LevelItemDescriptor level)
    {
        return CheckUnlockConditions(level.requiredPreviousLevelCompletedID);
    }

    /// <summary>
    /// A null or empty requirement means the level is always unlocked. Otherwise the required
    /// level's completed count must be above zero.
    /// </summary>
    public bool CheckUnlockConditions(string requiredId)
    {
        if(string.IsNullOrEmpty(requiredId))
        {
            return true;
        }

        return PersistantData.Data.levels[requiredId].completed > 0;


    }
    
    /// <summary>
    /// Linear scan that returns the first entry with a matching levelID, or null if none matches.
    /// </summary>
    public LevelItemDescriptor LevelItemDescriptorFromLevelID(string levelID)
    {
        for(int i = 0, l = levels.Count; i < l; ++i)
        {
            LevelItemDescriptor itm = levels[i];
            if(itm.levelID == levelID) return itm; 
        }
        return null;
    }
    private static Comparison<LevelItemDescriptor> et;
}
