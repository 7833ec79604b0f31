/*
 * Holds the mission definitions and a lookup by id. Create reads msn.txt from the persistent data
 * path when it exists, otherwise the bundled missions resource, otherwise starts empty, and then
 * indexes every definition by id. SaveJSON writes the list into the project's Resources folder as
 * missions.json, the asset that Create's fallback loads.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Missions
{
    private Missions()
    {
    }

    public List<MissionDefinition> missions = new List<MissionDefinition>();

    [NonSerialized]
    public Dictionary<string, MissionDefinition> idToMission = new Dictionary<string, MissionDefinition>();

    public static Missions Create()
    {
        Missions result = null;
        string json = string.Empty;
        string filePath = Application.persistentDataPath + "/msn.txt";

        if (File.Exists(filePath))
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    json = sr.ReadToEnd();
                }
            }
            result = JsonUtility.FromJson<Missions>(json);
        }
        else
        {
            TextAsset asset = Resources.Load("missions") as TextAsset;
            if (asset != null)
            {
                result = JsonUtility.FromJson<Missions>(asset.text);
            }
            else
            {
                result = new Missions();
            }
        }

        int count = result.missions.Count;
        for (int i = 0; i < count; i++)
        {
            var mission = result.missions[i];
            // If an id repeats, the last definition with that id wins.
            result.idToMission[mission.id] = mission;
        }

        return result;
    }

    public void SaveJSON()
    {
        var json = JsonUtility.ToJson(this);
        // The path is relative and resolves against the working directory, so it reaches the
        // project's Assets folder only when run from the project root, as in the editor.
        // FileMode.Create replaces any earlier file.
        using (FileStream fs = new FileStream("Assets/Resources/missions.json", FileMode.Create))
        {
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.Write(json);
            }
        }
    }
}
