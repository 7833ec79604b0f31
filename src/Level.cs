/*
 * Builds and runs one playable level from its LevelDescriptor. Start loads definitions and
 * atlases, spawns the HUD and player prefabs, and creates spawn points, delimiters, triggers and
 * parallax backgrounds. It then derives max_danger_level and records start statistics. Update
 * handles the P pause toggle and the timed ambient effects, and runs the level timer through a
 * delegate that the levelTimeStarted and levelTimeStopped events swap. FixedUpdate ticks the spawn
 * points and streak manager unless paused. The static current points to this instance once Start
 * has run, so other components such as LevelLogic reach the level through it.
 */
using UnityEngine;

// The root component that controls overall map/level logic 
// It instantiates and references most major components - 
// that means e.g. unit spawning managers, win/lost conditions
// and delegates level loading.
public class Level : MonoBehaviour
{

  public Transform action_tray;  
  public bool disable_spawns;
  
  public GameObject left_delimiter;
  public GameObject right_delimiter;
  public GameObject left_signpost;
  public GameObject right_signpost;

  /// <summary>
  /// Static, so it survives the scene load: restart sets it to true just before loading the
  /// campaign screen, and the next Level's Awake clears it again.
  /// </summary>
  public static bool do_restart = false;

  /// <summary>
  /// Set by LevelLogic when the level completes or fails; once true, tick_spawn_points stops
  /// ticking every spawn point.
  /// </summary>
  public bool isFinshed = false;
  /// <summary>
  /// While true, LevelLogic's level_complete, start_victory and finalize_level return without doing
  /// anything; Start resets it to false.
  /// </summary>
  public bool bossOnDeck;
  public LevelDescriptor levelDescriptor;
  public Transform levelStartTrigger;
  /// <summary>
  /// Seconds since the level timer was started; it only advances while levelTimeUpdater points at
  /// UpdateLevelTime.
  /// </summary>
  public float levelTimer = 0.0f;

  /// <summary>
  /// Assigned in Start rather than Awake, so code running in other components' Awake cannot rely on
  /// it yet.
  /// </summary>
  public static Level current { get; private set; }
  /// <summary>
  /// Sum of fixedDeltaTime over the unpaused FixedUpdate calls, separate from levelTimer and
  /// independent of the timer events.
  /// </summary>
  public float timestamp { get; private set; }  

  /// <summary>
  /// Countdowns in seconds for the ambient effects; SetupWeed seeds them and UpdateWeed redraws
  /// each one after it drops below zero.
  /// </summary>
  private float weedTimer=0;
  private float creepTimer=0;
  
  /// <summary>
  /// Keeps the survival coroutine looping; only Start sets it, and only in survival mode.
  /// </summary>
  private bool infiniteLevelUpdate=false;
  
  private System.Collections.Generic.List<SpawnPoint> spawn_points = new System.Collections.Generic.List<SpawnPoint>();

  private StreakManager streak_manager;
  
  /// <summary>
  /// Called on every Update. It starts as the idle delegate, so levelTimer stays at zero until the
  /// levelTimeStarted event installs UpdateLevelTime.
  /// </summary>
  private VoidDelegate levelTimeUpdater = GlobalEventManager.VoidIdle;
  
  /// <summary>
  /// Depth slot used by instantiate_to_tray; it cycles through 0..TRAY_Z_SLOTS-1.
  /// </summary>
  private int current_tray_zedd = 0;
  
  //The Z axis acts as the slight "overlapper", the higher the zedd, the later the sprite is drawn.
  private const int TRAY_Z_SLOTS = 12;
  /// <summary>
  /// Z spacing between slots, so the twelve slots give z offsets of 0, 10, ... 110.
  /// </summary>
  private const float TRAY_Z_OFFSET = 10f;
  
  /// <summary>
  /// Static default that Start overwrites for each level from the descriptor, the override and the
  /// platform quality.
  /// </summary>
  public static int max_danger_level = 70;

  void Awake()
  {
    do_restart = false;
    Audio.play("dummy");
    TutorialManager.main.Setup();

    // These subscriptions are undone in OnDestroy, so a destroyed Level stays out of the event
    // lists.
    GlobalEventManager.Events.levelTimeStarted += OnLevelTimerStarted;
    GlobalEventManager.Events.levelTimeStopped += OnLevelTimerStopped;
  }
  void OnDestroy()
  {
    GlobalEventManager.Events.levelTimeStarted -= OnLevelTimerStarted;
    GlobalEventManager.Events.levelTimeStopped -= OnLevelTimerStopped;
  }

  internal void restart()
  {
    do_restart = true;
    Transitioner.load_campaign_screen();
  }

  private void SpawnHUD()
  {
    // The prefab is loaded from a Resources folder. Renaming the instance drops the "(Clone)"
    // suffix that Instantiate adds, so code that looks the object up by name finds it.
    GameObject hud = (GameObject) Instantiate(Resources.Load<GameObject>("HUD"));
    hud.name = "HUD";
  }
  
  private void SpawnPlayerCharacter()
  {
    GameObject player = (GameObject) Instantiate(Resources.Load<GameObject>("PlayerController"));
    player.name = "PlayerController";
  }

  void Start()
  {

    Definitions.make_sure_defs_are_loaded();
    Audio.clear_music();   //fix the issue of music persisting from the previous level
    isFinshed=false;
    bossOnDeck=false;

    // The campaign is only told that the level loaded when it has a current level, for example not
    // when the scene is opened on its own.
    if (Campaign.instance.currentLevel != null)
    {
      Campaign.level_reports_loaded(this);
    }

    current = this;

    //autopreload
    Texer.register_atlas("bigfoot");
    Texer.register_atlas("bigfoot2");
    Texer.register_atlas("bruiser");
    Texer.register_atlas("coffin");
    Texer.register_atlas("coffin2");
    Texer.register_atlas("coyote");
    Texer.register_atlas("jane");
    Texer.register_atlas("jane_train_2");
    Texer.register_atlas("jane_snow");
    Texer.register_atlas("jane_costume_1");
    Texer.register_atlas("jane_costume_2");
    Texer.register_atlas("jane_costume_3");
    Texer.register_atlas("jane_costume_16");
    Texer.register_atlas("machinist");
    Texer.register_atlas("queen");
    Texer.register_atlas("trapperskel");
    Texer.register_atlas("trapperskel2");
    Texer.register_atlas("vc");
    Texer.register_atlas("vc2");
    Texer.register_atlas("vc3");
    Texer.register_atlas("voodoobuf");
    Texer.register_atlas("voodoobuf2");
    Texer.register_atlas("chunkz");

    Audio.clear_substitutes();

    // The HUD and player are spawned before init_player and before the minHP line below, which
    // reads PlayerController.Player.maxHealth and so relies on the player existing by then.
    SpawnHUD();
    SpawnPlayerCharacter();
    
    // Spawn points are created before the triggers and the background. All of this setup reads
    // levelDescriptor, so it must already be assigned, either in the scene or through
    // accept_definition.
    CreateUnitSpawners(levelDescriptor);
    CreateLevelDelimiters(levelDescriptor);
    init_player();
    init_streak_manager();
    init_cloners();
    CreateTriggers(levelDescriptor);
    CreateRequiredTriggers(levelDescriptor);

    CreateBackground(levelDescriptor);

    // Moves the start trigger to x = 10 and keeps its y and z.
    levelStartTrigger.position = new Vector3(10, levelStartTrigger.position.y, levelStartTrigger.position.z);
    // A zero or negative interval turns off straggler despawning. Otherwise InvokeRepeating calls
    // process_stragglers by name, first after one interval and then once per interval.
    if (Definitions.game.despawnInterval > 0.0f)
    {
      InvokeRepeating("process_stragglers", Definitions.game.despawnInterval, Definitions.game.despawnInterval);
    }

    // Only survival mode runs the coroutine that records the longest survival time.
    if(PersistantData.Data.gameMode == GameMode.SURVIVAL)
    {
        infiniteLevelUpdate = true;
        StartCoroutine(update_infinite_duration());
    }

    PersistantData.Data.levels[levelDescriptor.name].started++;
    PersistantData.Data.levelsStarted++;
    PersistantData.Data.current.Reset();
    // The current run's minimum HP starts at full health.
    PersistantData.Data.current.minHP = PlayerController.Player.maxHealth;

    // Marks the spawn, trigger and background setup as done; achievements and the start events
    // follow.
    initialized = true;

    //load achievements from defs
    AchievementsManager.Init();

    Debug.Log("---level--- ucitan: "+levelDescriptor.name);

    EventManager.PostEvent(EventManager.EType.LEVEL_STARTED, levelDescriptor.name);

    Flurry.sharedFlurry.PostEvent("LevelStarted_" + levelDescriptor.name);
    levelTimer = 0.0f;
    
    SetupWeed();
    

    // Starts from the descriptor value, lowers it to the global override when that is smaller, and
    // then scales it down by a quality factor with truncation. For example, a descriptor value of
    // 70 with an override of 50 gives 50, and a MEDIUM factor of 0.8 then gives 40.
    max_danger_level = Level.current.levelDescriptor.maxDangerLevel;
    
    if (Definitions.game.maxDangerLevelOverride < Level.current.levelDescriptor.maxDangerLevel)
    {
      max_danger_level = Definitions.game.maxDangerLevelOverride;
    }

    if (Platform.quality == Platform.Quality.MEDIUM)
    {
      max_danger_level = (int)((float)max_danger_level * Definitions.game.iphoneDangerLevelFactor);
    }
    else if (Platform.quality == Platform.Quality.LOW)
    {
      max_danger_level = (int)((float)max_danger_level * Definitions.game.iphone4DangerLevelFactor);
    }

    Debug.LogWarning("<><><><><>  danger level: " + max_danger_level);

    // When the screen ratio truncates to 0, the shared definition's spawnDistance is replaced by
    // its spawnDistance16x9 value.
    if((int)Platform.GetScreenRatio() == 0)
    {
      Definitions.game.spawnDistance = Definitions.game.spawnDistance16x9;
    }

    // A negative musicID leaves the current music alone.
    if (levelDescriptor.musicID >= 0)
    {
      Audio.transit_music(levelDescriptor.musicID, false, 1.0f);
    }
    
    EffectsLimiter.Reset();
    
    PersistantData.Data.score = 0;
    
    GlobalEventManager.Events.requestHUDToggle.Invoke(true);
  }
  
  /// <summary>
  /// Checks every 5 seconds and stores the truncated timer when the player is alive and the record
  /// has been beaten. For example, a timer of 123.7 against a record of 120 stores 123. Because of
  /// the 5 s cadence, the stored record can trail the real time by up to 5 s.
  /// </summary>
  private System.Collections.IEnumerator update_infinite_duration()
  {
      while (infiniteLevelUpdate)
      {
          yield return new WaitForSeconds(5.0f);
          if (PlayerController.Player.currentHealth > 0 && levelTimer > PersistantData.Data.levels[levelDescriptor.name].longestSurvivalTime)
          {
              PersistantData.Data.levels[levelDescriptor.name].longestSurvivalTime = (int) levelTimer; 
          }
      }
  }

  bool _paused = false;
  /// <summary>
  /// Setting this writes Time.timeScale directly, to 0 or 1, so any other time scale is lost. It
  /// also pauses or resumes the ambient sounds and the music together with the game.
  /// </summary>
  public bool paused
  {
    get
    {
      return _paused;
    }
    set
    {
      _paused = value;
      Time.timeScale = _paused ? 0.0f : 1.0f;

      if (_paused)
      {
        Audio.ambients_pause();
        Audio.pause_music();
      }
      else
      {
        Audio.ambients_resume();
        Audio.resume_music();
      }
    }
  }

  public bool initialized { get; private set; }


  /// <summary>
  /// The timer delegate runs even while paused, but with timeScale at 0 Time.deltaTime is 0, so
  /// levelTimer does not advance.
  /// </summary>
  private void Update()
  {
      //pause
      if (Input.GetKeyDown(KeyCode.P))
      {
          paused = !paused;
      }

    if (!_paused)
    {
      UpdateWeed();
    }

    levelTimeUpdater();
  }
  
  private void OnLevelTimerStarted()
  {
    levelTimeUpdater = UpdateLevelTime;
  }

  private void OnLevelTimerStopped()
  {
    //this effectively stops the level timer
    levelTimeUpdater = GlobalEventManager.VoidIdle;  
  }
  
  /// <summary>
  /// The stored levelTime is the truncated value. The event fires whenever levelTimer has a
  /// fractional part, which is nearly every frame: 3.4 gives rounded 3, and 3.4 &gt; 3, so it
  /// fires. It is skipped only on an exact whole number.
  /// </summary>
  private void UpdateLevelTime()
  {
    levelTimer += Time.deltaTime;
    
    int rounded = (int)levelTimer;
    PersistantData.Data.current.levelTime = rounded;

    if (levelTimer > rounded)
    {
      GlobalEventManager.Events.levelTimeChanged.Invoke(levelTimer);
    }
  }

  private void SetupWeed()
  {
      weedTimer = UnityEngine.Random.Range(10f,20f);
      creepTimer = UnityEngine.Random.Range(5f,15f);
  }

  /// <summary>
  /// The mosquito effect runs only on the SWAMP location; elsewhere creepTimer just keeps falling
  /// below zero. When the weed timer expires, the location picks the effect, and a null current
  /// level falls through to the default tumbleweed. The integer Random.Range(1,4) returns 1..3, and
  /// the loop counts down, so a count of 2 instantiates variant 2 and then variant 1. ICE redraws
  /// its timer from the shorter 5–15 s range.
  /// </summary>
  private void UpdateWeed()
  {
      weedTimer -= Time.deltaTime;
      creepTimer -= Time.deltaTime;

      if (creepTimer < 0 && Campaign.instance.currentLevel?.mapLocationID == "SWAMP")
      {
          creepTimer = UnityEngine.Random.Range(5f,15f);
          GameObject mr_creepy = ResourceManager.get_resource("prefabs/effects/mosquitos/muchos_mosquitos", ResType.prefab) as GameObject;  
          mr_creepy = Instantiate(mr_creepy) as GameObject;
      }

      if (weedTimer < 0)
      {
          weedTimer = UnityEngine.Random.Range(10f,20f);

          if(Campaign.instance.currentLevel?.mapLocationID == "SWAMP")
          {
              int weirdCount = UnityEngine.Random.Range(1,4);
              for(;weirdCount>0;weirdCount--)
              {
                  GameObject weird = ResourceManager.get_resource("prefabs/effects/leaves/leaf" + weirdCount ,ResType.prefab) as GameObject;
                  weird = Instantiate(weird) as GameObject;
              }
          }
          else if(Campaign.instance.currentLevel?.mapLocationID == "TRAIN1" || Campaign.instance.currentLevel?.mapLocationID == "SALOON")
          {
              int weirdCount = UnityEngine.Random.Range(1,4);
              for(;weirdCount>0;weirdCount--)
              {
                  GameObject weird = ResourceManager.get_resource("prefabs/effects/cards/card" + weirdCount, ResType.prefab) as GameObject;
                  weird = Instantiate(weird) as GameObject;
              }
          }
          else if(Campaign.instance.currentLevel?.mapLocationID == "TRAIN2" || Campaign.instance.currentLevel?.mapLocationID == "SALOON")
          {
              int weirdCount = UnityEngine.Random.Range(1,4);
              for(;weirdCount>0;weirdCount--)
              {
                  GameObject weird = ResourceManager.get_resource("prefabs/effects/cash/cash" + weirdCount, ResType.prefab) as GameObject;
                  weird = Instantiate(weird) as GameObject;
              }
          }
          else if(Campaign.instance.currentLevel?.mapLocationID == "ICE")
          {
              weedTimer = UnityEngine.Random.Range(5f,15f);
              GameObject weird = ResourceManager.get_resource("prefabs/effects/snow/snow" ,ResType.prefab) as GameObject;
              weird = Instantiate(weird) as GameObject;
          }
          else
          {
              GameObject weird = ResourceManager.get_resource("prefabs/effects/thumbleweed/thumbleweed", ResType.prefab) as GameObject;
              weird = Instantiate(weird) as GameObject;
          }
      }
  }
  
  /// <summary>
  /// The StreakManager is optional; without it, streak timing is simply skipped in FixedUpdate.
  /// </summary>
  private void init_streak_manager()
  {
    streak_manager = GetComponent<StreakManager>();
    if (streak_manager) streak_manager.begin();
  }

  private void init_cloners()
  {
    // Each ParallaxCloner in the scene is filled from propsMargin before the level start to
    // propsMargin past its length.
    Object[] cloners = FindObjectsOfType(typeof(ParallaxCloner));
    foreach (ParallaxCloner cloner in cloners)
    {
      cloner.clone(-Definitions.game.propsMargin, levelDescriptor.length + Definitions.game.propsMargin);
    }
  }

  void FixedUpdate()
  {

     // Pressing P also captures a screenshot here, while Update uses the same key to toggle pause.
     if (Input.GetKeyDown(KeyCode.P))
     {
        Utility.CaptureScreenshot();
     }

     if (paused)
     {
        return;
     }

     timestamp += Time.fixedDeltaTime;
     
     tick_spawn_points();

     if (streak_manager) streak_manager.time_passed(Time.fixedDeltaTime);
  }

  /// <summary>
  /// Replaces the descriptor and preloads the prefabs for every enemy it names.
  /// </summary>
  public void accept_definition(LevelDescriptor def)
  {
    levelDescriptor = def;
    setup_from_definition();
  }

  /// <summary>
  /// With a null descriptor, this only logs and returns. Otherwise every named unit in every
  /// spawner wave has its enemy prefab fetched through ResourceManager, and units with empty names
  /// are only logged.
  /// </summary>
  private void setup_from_definition()
  {
    if (levelDescriptor == null)
    {
      Debug.Log("Level definition not present at level setup. Most likely incorrect definition is referenced in Campaign file.");
      return;
    }

    Debug.Log("initializing level " + levelDescriptor.name);

    Debug.Log(".... and now... for the moment.. we've all been waiting for!");
    
    int spawners_count = levelDescriptor.unitSpawnerDescriptors.Count;
    for (int i = 0; i < spawners_count; i++)
    {
      UnitSpawnerDescriptor descriptor = levelDescriptor.unitSpawnerDescriptors[i];
      
      int nums = descriptor.unitsInWave.Count;
      for (int j = 0; j < nums; j++)
      {
        string unit_name = descriptor.unitsInWave[j];
        
        if(unit_name.Length == 0)
        {
          Debug.LogWarning("ERROR: unit in spawner: "+descriptor.id+" has no name");
        }
        else
        {
          ResourceManager.get_resource(Definitions.enemy(unit_name).prefab_id);
        }
      }
    }
  }


  private void tick_spawn_points()
  {
    // finalize_level sets disable_spawns and the level end sets isFinshed; either one freezes
    // every spawn point.
    if (disable_spawns) return;

    if (current.isFinshed) return;

    foreach (SpawnPoint sp in spawn_points)
    {
      sp.tick(Time.fixedDeltaTime);
    }
  }

  private void CreateUnitSpawners(LevelDescriptor levelDescriptor)
  {
    // The list is rebuilt from the SpawnPoints already placed under the level, and one generated
    // point is added per descriptor. Only the descriptor's x is used, and each point goes on the
    // tray at altitude 0.
    var spoints = gameObject.GetComponentsInChildren<SpawnPoint>();
    spawn_points = new System.Collections.Generic.List<SpawnPoint>();
    spawn_points.AddRange(spoints);

    int spawners_count = levelDescriptor.unitSpawnerDescriptors.Count;
    for (int i = 0; i < spawners_count; i++)
    {
      UnitSpawnerDescriptor unitSpawnerDescriptor = levelDescriptor.unitSpawnerDescriptors[i];
      float x = unitSpawnerDescriptor.position.x;

      var spawn_point_go = new GameObject("SpawnPoint:" + unitSpawnerDescriptor.id);
      var sp = spawn_point_go.AddComponent<SpawnPoint>();

      sp.id = "(autogenerated)";
      sp.unitSpawnerDescriptor = unitSpawnerDescriptor;
      spawn_point_go.AddToTray(x, 0, 0);

      spawn_points.Add(sp);
    }

    // init runs only after the whole list is built, so scene-placed and generated points are
    // initialized together.
    foreach (var sp in spawn_points)
    {
      sp.init();
    }
  }

  private void process_stragglers()
  {
    //despawn_distance zero disables the despawn functionality
    if (Definitions.game.despawnDistance <= 0) return;

    var enemies = GetComponentsInChildren<Enemy>();
    foreach (var e in enemies)
    {
      e.calc_despawn();
    }
  }

  private void CreateLevelDelimiters(LevelDescriptor levelDescriptor)
  {
    // Both delimiter colliders start disabled; LevelLogic.finalize_level later moves the left one.
    left_delimiter.GetComponent<Collider>().enabled = false;
    right_delimiter.GetComponent<Collider>().enabled = false;

    left_delimiter.transform.SetPositionX(-10.0f);
    // With a length of 500, the right delimiter lands at 455 and its signpost at 450, which is
    // where the START_VICTORY trigger sits.
    right_delimiter.transform.SetPositionX(levelDescriptor.length - 45.0f);

    left_signpost.transform.SetPositionX(-10.0f);
    right_signpost.transform.SetPositionX(levelDescriptor.length - 50.0f);
  }

  private void init_player()
  {
    // Only logs whether a player exists; the player is not moved or configured here.
    PlayerController playerController = PlayerController.Player;
    
    if(playerController)
      Debug.Log("Level initialized player at 0");      
    else
      Debug.Log("Level could not find player character");
  }

  private void CreateTriggers(LevelDescriptor levelDescriptor)
  {
    // Each descriptor becomes a radius-2 sphere trigger on layer 17, placed at the descriptor's x
    // and altitude 6.
    for (int i = 0, size = levelDescriptor.triggerDescriptors.Count; i < size; i++)
    {
      TriggerDescriptor triggerDescriptor = levelDescriptor.triggerDescriptors[i];

      var triggerGO = new GameObject("Generated Trigger");

      var sphereCollider = triggerGO.AddComponent<SphereCollider>();
      var calculatedNewTrigger = triggerGO.AddComponent<Trigger>();

      calculatedNewTrigger.triggerDescriptor = triggerDescriptor;

      sphereCollider.radius = 2f;
      sphereCollider.isTrigger = true;
      triggerGO.layer = 17;

      triggerGO.AddToTray(triggerDescriptor.position.x, 6);
    }
  }

  /// <summary>
  /// Adds the two triggers every level needs at its end: FINALIZE_LEVEL at length − 53 and
  /// START_VICTORY at length − 50, both with radius 5. For a length of 500, a player moving right
  /// reaches the finalize trigger at 447 before the victory trigger at 450.
  /// </summary>
  private void CreateRequiredTriggers(LevelDescriptor levelDescriptor)
  {
    {
      var triggerGO = new GameObject("Finalize trigger");

      var sphereCollider = triggerGO.AddComponent<SphereCollider>();
      var calculatedNewTrigger = triggerGO.AddComponent<Trigger>();
      var triggerDescriptor = new TriggerDescriptor();
      triggerDescriptor.type = TriggerDescriptor.Type.FINALIZE_LEVEL;
      triggerDescriptor.stayAliveNearBoss = true;
      
      var x = levelDescriptor.length - 53.0f;

      sphereCollider.radius = 5f;
      sphereCollider.isTrigger = true;

      calculatedNewTrigger.triggerDescriptor = triggerDescriptor;
      triggerGO.layer = 17;

      triggerGO.AddToTray(x, 6);
    }

    {
      var triggerGO = new GameObject("End trigger : Start Victory");

      var sphereCollider = triggerGO.AddComponent<SphereCollider>();
      var calculatedNewTrigger = triggerGO.AddComponent<Trigger>();
      var triggerDescriptor = new TriggerDescriptor();
      triggerDescriptor.type = TriggerDescriptor.Type.START_VICTORY;
      triggerDescriptor.stayAliveNearBoss = true;
      
      var x = levelDescriptor.length - 50.0f;

      sphereCollider.radius = 5f;
      sphereCollider.isTrigger = true;

      calculatedNewTrigger.triggerDescriptor = triggerDescriptor;
      triggerGO.layer = 17;

      triggerGO.AddToTray(x, 6);
    }
    
  }

  /// <summary>
  /// Searches every Enemy in the scene, not only the level's children, and leaves out dead enemies
  /// and allies. Each call scans again and returns a new array.
  /// </summary>
  public Enemy[] list_active_enemies
  {
    get
    {
      Object[] enemies = FindObjectsOfType(typeof(Enemy));
      
      System.Collections.Generic.List<Enemy> condition_list = new System.Collections.Generic.List<Enemy>();

      foreach(Enemy en in enemies)
      {
        bool alive = true;

        if(en.died) alive = false;
        if(en.definition.is_ally) alive = false;

        if(alive) condition_list.Add(en);
      }
      
      return condition_list.ToArray();
    }
  }

  public void cashin_reward(StreakReward reward)
  {
    // A null gold value means the reward carries no gold.
    if (reward.gold != null)
    {
      PersistantData.Data.current.EarnGold((int)reward.gold);
    }
  }

  /// <summary>
  /// The slot is advanced before it is used, so after a reset the first object lands in slot 1. The
  /// slot wraps to 0 after 11, and the depth is slot × TRAY_Z_OFFSET.
  /// </summary>
  public GameObject instantiate_to_tray(GameObject source, float tray_x, float tray_altitude = 0.0f)
  {
    current_tray_zedd++;

    if (current_tray_zedd >= TRAY_Z_SLOTS)
    {
      current_tray_zedd = 0;
    }

    GameObject spawned = Instantiate(source) as GameObject;
    spawned.AddToTray(tray_x, tray_altitude, current_tray_zedd * TRAY_Z_OFFSET);

    return spawned;
  }

  /// <summary>
  /// Plain backing storage for danger_level; the property adds no checks.
  /// </summary>
  int _dl;

  public int danger_level
  {
    get { return _dl; }
    set { _dl = value; }
  }

  /// <summary>
  /// Despawns only the living Enemy children of the level.
  /// </summary>
  public void disable_enemies()
  {
    Enemy[] survivors = GetComponentsInChildren<Enemy>();
    foreach (Enemy survivor in survivors)
    {
      if (survivor.died) continue;
      survivor.despawn();
    }
  }

  /// <summary>
  /// Writes the same truncated seconds that UpdateLevelTime stores, for callers that need the value
  /// brought up to date right away.
  /// </summary>
  public void check_level_time()
  {
    PersistantData.Data.current.levelTime = (int)levelTimer;
  }

  /// <summary>
  /// An empty background name means no background. Each layer key becomes a "plan_" child with its
  /// own z and parallax amount. It gets one asset at −width, nSegments assets after it and one
  /// final asset. With a length of 500 and a width of 100, nSegments is 9, giving 11 assets at x =
  /// −100 to 900.
  /// </summary>
  private void CreateBackground(LevelDescriptor descriptor)
  {
      if (descriptor.backgroundName == string.Empty)
      {
          return;
      }

      GameObject bg = new GameObject("Background");
      bg.transform.position = Vector3.zero;
      
      int nSegments = (int)(descriptor.length / ResourceMapper.backgroundSegmentWidth) + 4;

      // place a random asset from each layer
      var resourceSource  = ResourceMapper.backgrounds[descriptor.backgroundName];
      float x = 0;
      foreach (var kvp in resourceSource)
      {
          // x restarts for every layer, so all layers cover the same span.
          x = -ResourceMapper.backgroundSegmentWidth;

          GameObject go = new GameObject("plan_" + kvp.Key);
          go.transform.parent = bg.transform;
          go.transform.localPosition = new Vector3(0,0,ResourceMapper.backgroundPlansZ[kvp.Key]);

          Parallax parallax = go.AddComponent<Parallax>();
          parallax.parallax_amount = ResourceMapper.backgroundParalaxes[kvp.Key];

          // the first asset is centered on the screen so we can cover the level start too
          GameObject ass = ResourceMapper.GetRandomAssetFromList(kvp.Value); 
          ass.transform.parent = go.transform;
          ass.transform.localPosition = new Vector3(x,0,0);
          x += ResourceMapper.backgroundSegmentWidth;

          // create random repetitions along the rest of the level
          for(int t=0; t < nSegments; t++)
          {
              ass = ResourceMapper.GetRandomAssetFromList(kvp.Value);
              ass.transform.parent = go.transform;          
              ass.transform.localPosition = new Vector3(x,0,0);
              x += ResourceMapper.backgroundSegmentWidth;    
          }
          ass = ResourceMapper.GetRandomAssetFromList(kvp.Value);
          ass.transform.parent = go.transform;
          ass.transform.localPosition = new Vector3(x,0,0);
          x += ResourceMapper.backgroundSegmentWidth;
      }
  }

}
