/*
 * Runs the end of a level and the pause requests, through the static instance that Awake sets.
 * Start subscribes to the pause, resume and story-closed events, and OnDestroy unsubscribes.
 * level_complete and level_failed mark Level.current finished, update statistics and analytics,
 * stop the audio and load the campaign screen. start_victory stops the timer and shows the first
 * end story, if any, then OnStoryClosed opens the end objective screen. Because levelStarting is
 * true until victory, a story closing earlier opens the start objective screen instead.
 */
using UnityEngine;

public class LevelLogic : MonoBehaviour, PofyTools.ISubscribable
{
  bool _isSubscribed = false;

  System.Collections.Generic.Dictionary<string, object> levelCompletedAnalyticsEvent = new System.Collections.Generic.Dictionary<string, object>();
  System.Collections.Generic.Dictionary<string, object> levelFailedAnalyticsEvent = new System.Collections.Generic.Dictionary<string, object>();

  /// <summary>
  /// Selects which objective screen OnStoryClosed requests; only start_victory clears it.
  /// </summary>
  bool levelStarting = true;

  public static LevelLogic instance { get; private set; }

  void Awake()
  {
    instance = this;
    levelStarting = true;
  }

  void Start()
  {
    Subscribe();
  }

  /// <summary>
  /// Reads the star list from the global level table by name. Each star whose conditions pass has
  /// its counter incremented, and this happens again on every call.
  /// </summary>
  public void CheckStars()
  {
    LevelDescriptor lev = Definitions.allLevels[Level.current.levelDescriptor.name];
    int stCnt = lev.starAwards.Count;

    for (int i = 0; i < stCnt; i++)
    {
      StarAwardDescriptor src = lev.starAwards[i];
      if (PersistantData.Data.current.CheckStarAwardConditions(src))
      {
        unlock_star(Level.current.levelDescriptor, i);
      }
    }
  }

  /// <summary>
  /// Finished is marked before the statistics and transition, and Save runs after the campaign
  /// screen load is requested. timeScale is set back to 1 at the end in case the game was paused.
  /// </summary>
  public void level_complete(Datalist data = null)
  {
    if (Level.current.bossOnDeck) return;

    Level.current.isFinshed = true;


    Flurry.sharedFlurry.PostEvent("LevelCompleted_" + Level.current.levelDescriptor.name);
    levelCompletedAnalyticsEvent["levelCompleted"] = Level.current.levelDescriptor.name;
    UnityEngine.Analytics.Analytics.CustomEvent("levelCompleted", levelCompletedAnalyticsEvent);

    //persistantData, set current level as completed
    PersistantData.Data.levels[Level.current.levelDescriptor.name].completed++;
    PersistantData.Data.levelsCompleted++;

    PersistantData.Data.straightToShop = false;

    Platform.RateApp();

    Audio.stop_all_ambient();
    Audio.stop_music();

    unload();

    AdsProvider.instance.ScheduleIntestitialOnMap();

    Transitioner.load_campaign_screen();

    PersistantData.Data.Save();

    GlobalEventManager.Events.levelCompleted.Invoke(Campaign.instance.currentLevel);

    Time.timeScale = 1;

  }

  /// <summary>
  /// Unlike level_complete, this ignores bossOnDeck, stops the level timer itself and does not call
  /// Save here.
  /// </summary>
  public void level_failed()
  {
    Level.current.isFinshed = true;

    GlobalEventManager.Events.levelTimeStopped.Invoke();

    PersistantData.Data.levels[Level.current.levelDescriptor.name].failed++;
    Flurry.sharedFlurry.PostEvent("LevelFailed_" + Level.current.levelDescriptor.name);
    levelFailedAnalyticsEvent["levelFailed"] = Level.current.levelDescriptor.name;
    UnityEngine.Analytics.Analytics.CustomEvent("levelFailed", levelFailedAnalyticsEvent);

    Audio.stop_all_ambient();
    Audio.stop_music();

    unload();

    Transitioner.load_campaign_screen();
  }

  public void log(Datalist data)
  {
    Debug.Log(data["text"]);
  }

  private void unload()
  {

  }

  /// <summary>
  /// The text is treated as a locale key. An empty soundId plays no sound.
  /// </summary>
  public void display_text(string text, string soundId)
  {
    //text is the key, search it for translation
    string txt = text;
    string audio_id = soundId;

    txt = Locales.get(txt);
    if (audio_id != string.Empty) Audio.play(audio_id);

    GlobalEventManager.Events.requestLevelMessage.Invoke(txt);
  }

  /// <summary>
  /// Disabling the player's collider keeps it from hitting further triggers. Only the first story
  /// marked showAtEnd is requested; with none, the end screen opens straight away.
  /// </summary>
  public void start_victory()
  {
    if (Level.current.bossOnDeck) return;

    PlayerController.Player.GetComponent<Collider>().enabled = false;
    GlobalEventManager.Events.levelTimeStopped.Invoke();

    levelStarting = false;

    //objective screen end
    LevelDescriptor lev = Definitions.allLevels[Level.current.levelDescriptor.name];
    bool showed = false;
    for (int i = 0; i < lev.stories.Count; i++)
    {
      LevelStory story = lev.stories[i];
      if (story.showAtEnd)
      {
        GlobalEventManager.Events.requestStory.Invoke(story);
        showed = true;
        break;
      }
    }

    //no mesage, start instantly
    if (!showed)
    {
      OnStoryClosed();
    }
  }

  private void OnStoryClosed()
  {
    if (levelStarting)
    {
      GlobalEventManager.Events.requestObjectiveScreen.Invoke(ObjectiveScreenView.State.Start);
    }
    else
    {
      Audio.play("Fanfare");
      GlobalEventManager.Events.requestObjectiveScreen.Invoke(ObjectiveScreenView.State.End);
    }
  }

  /// <summary>
  /// The camera is unlinked at the player's x, and the left delimiter is moved 10 units behind the
  /// player. For example, a player at 450 puts it at 440. Spawning then stops and the living
  /// enemies are despawned.
  /// </summary>
  public void finalize_level()
  {
    if (Level.current.bossOnDeck) return;

    var x = PlayerController.Player.transform.position.x;
    TestCamControl.instance.unlink(x);

    //trigger placement
    var left_delimiter_pos = Level.current.left_delimiter.transform.position;
    left_delimiter_pos.x = x - 10;
    Level.current.left_delimiter.transform.position = left_delimiter_pos;
    Level.current.disable_spawns = true;
    Level.current.disable_enemies();
  }

  /// <summary>
  /// The effect is parented to the camera, 10 units along its local z with no rotation.
  /// </summary>
  public void spawn_camera_entity(Datalist data)
  {
    var filename = (string)data["prefab"];
    var path = "prefabs/effects/camera_effects/" + filename;

    var prefab = ResourceManager.get_resource(path) as GameObject;
    var result = GameObject.Instantiate(prefab) as GameObject;

    result.transform.parent = TestCamControl.instance.transform;
    result.transform.localPosition = new Vector3(0, 0, 10f);
    result.transform.localRotation = Quaternion.identity;
  }

  [System.Obsolete("Rowan's shit. Use OnPauseGameRequest instead.")]
  public void new_pause_state(int state)
  {
    //from campaign
    EventManager.PostEvent(EventManager.EType.PAUSE_TOGGLED, null);

    // 0 unpauses, 1 pauses and −1 toggles. Any other value leaves the state unchanged, but the
    // event is still posted and the pause prefab is still created if the game is already paused.
    switch (state)
    {
      case 0: //<-- obsolete api
        Level.current.paused = false;
        break;
      case 1: //<-- obsolete api
        Level.current.paused = true;
        break;
      case -1: //<-- use this branch from now on - triggers only toggle pause, freeing you from need of using magic numbers
        Level.current.paused = !Level.current.paused;
        break;
    }

    if (Level.current.paused)
    {
      var prefab = ResourceManager.get_resource("prefabs/pause/pause") as GameObject;
      var go = GameObject.Instantiate(prefab) as GameObject;
      go.transform.position = new Vector3(0, 0, -10f);
    }
    
    Debug.LogWarning("Level.new_pause_state(int state) is obsolete.");
  }

  /// <summary>
  /// Increments that star's counter for the level in the saved data.
  /// </summary>
  private void unlock_star(LevelDescriptor def, int star_id)
  {
    (PersistantData.Data.levels[def.name].stars[star_id])++;
  }

  private void OnPauseGameRequest()
  {
    Level.current.paused = true;
  }
  private void OnResumeGameRequest()
  {
    Level.current.paused = false;
  }

  #region ISubscribable implementation

  /// <summary>
  /// The flag stops a second call from adding the handlers twice; the return value tells whether
  /// anything changed.
  /// </summary>
  public bool Subscribe()
  {
    if (_isSubscribed == false)
    {
      GlobalEventManager.Events.requestGamePause += OnPauseGameRequest;
      GlobalEventManager.Events.requestGameResume += OnResumeGameRequest;
      GlobalEventManager.Events.storyClosed += OnStoryClosed;

      _isSubscribed = true;
      return true;
    }

    return false;
  }

  public bool Unsubscribe()
  {
    if (_isSubscribed == true)
    {
      GlobalEventManager.Events.requestGamePause -= OnPauseGameRequest;
      GlobalEventManager.Events.requestGameResume -= OnResumeGameRequest;
      GlobalEventManager.Events.storyClosed -= OnStoryClosed;

      _isSubscribed = false;
      return true;
    }

    return false;
  }

  public bool isSubscribed
  {
    get
    {
      return _isSubscribed;
    }
  }

  #endregion

  /// <summary>
  /// The static instance is cleared on every destroy, and the handlers are removed only if they
  /// were added.
  /// </summary>
  void OnDestroy()
  {
    instance = null;

    if (_isSubscribed)
    {
      Unsubscribe();
    }
  }
}
