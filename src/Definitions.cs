/*
 * Loads and indexes the game's data once. Every text under "definitions" is parsed as XML and
 * dispatched on its root element name into enemies, weapons, modifiers, bullets, streak data or
 * effects. After that the campaign and the other definition sets are created, duplicate ids are
 * dropped, each parsed definition gets on_parse_complete, and level descriptors are read from
 * levels/levels JSON. Id lookups return null when nothing matches.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public static class Definitions
{
	public static List<EnemyDefinition> all_enemies = null;
	public static List<WeaponDefinition> all_weapons = null;
	public static List<BulletDefinition> all_bullets = null;
    public static List<FXDefinition> all_effects = null;
    
	public static GameDefinitions game = null;
	public static ShopItems shop = null;
	public static PowerDefinitions powers = null;
	public static Missions missions = null;
	public static Costumes costumes =  null;
	public static DailyRewards dailyRewards = null;
    public static WatchVideoRewards watchVideoRewards = null;

	static Dictionary<string, EnemyDefinition> _enemy_dict = new Dictionary<string, EnemyDefinition>();
	static Dictionary<string, WeaponDefinition> _wepn_dict = new Dictionary<string, WeaponDefinition>();
	static Dictionary<string, BulletDefinition> _bullet_dict = new Dictionary<string, BulletDefinition>();
    static Dictionary<string, FXDefinition> _fx_dict = new Dictionary<string, FXDefinition>();

	private static bool _inited = false;
    public static List<LevelDescriptor> allLevelDescriptors;
    public static Dictionary<string, LevelDescriptor> allLevels = new Dictionary<string, LevelDescriptor>(); 

    /// <summary>
    /// Skips leading comments and the XML declaration to reach the root element. The parsed
    /// document is handed back through the out parameter, so the caller does not parse the text a
    /// second time.
    /// </summary>
    static string XMLGetRootId(string file_contents, out XmlDocument document)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(file_contents);
		document = doc;
        XmlNode n = doc.FirstChild;
        while (n is XmlComment || n is XmlDeclaration) n = n.NextSibling;
		return n.Name;
	}

	public static void make_sure_defs_are_loaded(bool forceInit = false)
	{
		// With forceInit, everything is cleared and rebuilt even after a successful load.
		if(_inited && !forceInit) return;

		_enemy_dict.Clear();
		_wepn_dict.Clear();
		_bullet_dict.Clear();
        _fx_dict.Clear();


        all_enemies = new List<EnemyDefinition>(50);
		List<ModifierDefinition> modifier_list = new List<ModifierDefinition>();
		// Modifiers register with ModifierDefinition itself, which is where modifier() looks them
		// up; modifier_list is kept only so on_parse_complete can run on each one later.
		ModifierDefinition.Clear();
		all_weapons = new List<WeaponDefinition>(50);
        all_bullets = new List<BulletDefinition>(50);
        all_effects = new List<FXDefinition>(50);
        string[] texts = ResourceManager.load_all_texts("definitions");
        foreach (string content in texts)
        {
            XmlDocument document = null;
            // Root names not listed in this switch are skipped silently.
            switch (XMLGetRootId(content, out document))
            {
                case "enemy":
                    {
                        EnemyDefinition def = new EnemyDefinition();
                        XML.parse(document, def);
                        all_enemies.Add(def);
                    }
                    break;
                case "weapon":
                    {
                        WeaponDefinition def = new WeaponDefinition();
                        XML.parse(document, def);
                        all_weapons.Add(def);
                    }
                    break;
                case "modifier":
                    {
                        ModifierDefinition def = new ModifierDefinition();
                        XML.parse(document, def);
                        modifier_list.Add(def);
                    }
                    break;
                case "bullet":

                    {
                        // The subclass is chosen from the trimmed text of the <type> child, which
                        // must be present: "immediate" or "material". Any other value is logged
                        // and the file is skipped.
                        BulletDefinition def = null;
                        XmlElement bulletType = document.DocumentElement["type"];
                        switch (bulletType.InnerText.Trim())
                        {
                            case "immediate":
                                def = new ImmediateBulletDefinition();
                                break;
                            case "material":
                                def = new MaterialBulletDefinition();
                                break;
                            default:
                                Debug.Log("could not recognize bullet tipe! " + bulletType.InnerText.Trim());
                                break;
                        }
                        if (def != null)
                        {
                            XML.parse(document, def);
                            all_bullets.Add(def);
                        }
                    }
                    break;
                case "streaks":
                        // Parsed into the shared StreakData.instance rather than into a new
                        // object.
                        XML.parse(document, StreakData.instance);
                    break;
                case "fx":
                    {
                        FXDefinition def = new FXDefinition();
                        XML.parse(document, def);

                        all_effects.Add(def);
                    }
                    break;
            }
        }
        Campaign.Load();

		
		// game
		game = null;
		game = GameDefinitions.Create();
		// shop
		shop = null;
		shop = ShopItems.Create();
		// powers
		powers = null;
		powers = PowerDefinitions.Create();
		// missions
		missions = null;
		missions = Missions.Create();
		// costumes
		costumes = null;
		costumes = Costumes.Create();
		// daily rewards
		dailyRewards = null;
		dailyRewards = DailyRewards.Create();
        // watchVideoRewards
        watchVideoRewards = null;
        watchVideoRewards = WatchVideoRewards.Create();

		
		// make sure that the enemies have unique ids
		// and build a dictionary for faster access to definitions
		for (int i = all_enemies.Count - 1; i >= 0 ; --i)
		{
			string id = all_enemies[i].id;
			if (_enemy_dict.ContainsKey(id))
			{
				Debug.Log("Error! Multiple enemies with same id " + id + " detected. Every enemy must have a unique string id");
				all_enemies.RemoveAt(i);
				continue;
			}
			_enemy_dict.Add(id, all_enemies[i]);
		}
		
		// make sure that weapons have unique ids
		for (int i = all_weapons.Count - 1; i >=0 ; --i)
		{
			string id = all_weapons[i].id;
			if (_wepn_dict.ContainsKey(id))
			{
				Debug.Log("Error! Multiple weapons with same id " + id + "detected");
				all_weapons.RemoveAt(i);
				continue;
			}
			_wepn_dict.Add(id, all_weapons[i]);
		}

		// make sure that bullets have unique ids
		for (int i = all_bullets.Count - 1; i >= 0 ; --i)
		{
			string id = all_bullets[i].id;
			if (_bullet_dict.ContainsKey(id))
			{
				Debug.Log("Error! Multiple Bullets with same id : " + id + " detected");
				all_bullets.RemoveAt(i);
				continue;
			}
			_bullet_dict.Add(id, all_bullets[i]);
		}

		for (int i = all_effects.Count - 1; i >= 0 ; --i)
		{
			string id = all_effects[i].id;
			if(_fx_dict.ContainsKey(id))
			{
				Debug.Log("Error! Multiple FX Effects with same id: "+id+" detected");
				all_effects.RemoveAt(i);
				continue;
			}
			_fx_dict.Add(id, all_effects[i]);
		}

		// and finally call the on_parse_complete function on all parsed definitions
		foreach (EnemyDefinition def in all_enemies)
		{
			def.on_parse_complete();
		}
		foreach (ModifierDefinition def in modifier_list)
		{
			def.on_parse_complete();
		}
		foreach (WeaponDefinition def in all_weapons)
		{
			def.on_parse_complete();
		}
		foreach (BulletDefinition def in all_bullets)
		{
			def.on_parse_complete();
		}
		foreach (FXDefinition def in all_effects) 
		{
			def.on_parse_complete();
		}
		
		Debug.Log("All definitions parsed; initialization complete");

        allLevels.Clear();
        // JsonUtility cannot deserialize a top-level list, so the levels file is read through a
        // wrapper object. A missing asset or an empty wrapper gives an empty list.
        JsonObjectWrapper<List<LevelDescriptor>> wrap = new JsonObjectWrapper<List<LevelDescriptor>>();
        TextAsset asset = Resources.Load("levels/levels") as TextAsset;
        if (asset != null)
        {
            wrap = JsonUtility.FromJson<JsonObjectWrapper<List<LevelDescriptor>>>(asset.text);
            if (wrap == null || wrap.rootObject == null)
            {
                allLevelDescriptors = new List<LevelDescriptor>();
            }
            else
            {
                allLevelDescriptors = wrap.rootObject;
            }
        }
        else
        {
            allLevelDescriptors = new List<LevelDescriptor>();
        }

        for (int i = 0, l = allLevelDescriptors.Count; i < l; ++i)
        {
            // Keyed by descriptor name; a later duplicate name overwrites an earlier one.
            allLevels[allLevelDescriptors[i].name] = allLevelDescriptors[i];
        }
		// Set only at the very end, so an exception part-way through leaves it false and the next
		// call tries again.
		_inited = true;
	}


	public static EnemyDefinition enemy(string id)
	{
		EnemyDefinition ret = null;
		_enemy_dict.TryGetValue(id, out ret);  return ret;
	}

	public static ModifierDefinition modifier(string id)
	{
		return ModifierDefinition.find(id);
	}

	public static WeaponDefinition weapon(string id)
	{
		WeaponDefinition ret = null;
		_wepn_dict.TryGetValue(id, out ret); return ret;
	}

	public static BulletDefinition bullet(string id)
	{
		BulletDefinition ret = null;
		_bullet_dict.TryGetValue(id, out ret);  return ret;
	}

	public static FXDefinition effect(string id)
	{
		FXDefinition ret = null;
		_fx_dict.TryGetValue(id, out ret);  return ret;
	}

	/// <summary>
	/// Needs powers to have been created by make_sure_defs_are_loaded; it returns null for an
	/// unknown id.
	/// </summary>
	public static PowerDefinition power(string id)
	{
		PowerDefinition ret = null;
		powers.idToPower.TryGetValue(id, out ret); return ret;
	}
	
	
}
