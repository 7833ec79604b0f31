/*
 * Drives the in-game HUD by listening to global game events and turning each one into a widget
 * change, either directly or by configuring one of five reusable state objects and adding it to
 * its state stack. Initialize caches the CanvasGroup, hides the HUD at alpha zero and builds the
 * message and ammo indicator pools. Start fades the HUD in, plays the level's first opening story
 * or requests the objective screen, and hides the switch button unless two or more weapons are
 * selected. Subscribe and Unsubscribe attach and detach the same handlers, choosing the timer
 * handler or the score handler by game mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using PofyTools;

	/// <summary>
	/// Initialize reads this CanvasGroup with GetComponent, so the attribute guarantees that the
	/// component exists.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
public class HUDController : StateableActor 
{
    public const string TAG = "<color=green><b>HUDController: </b></color>";

    [Header("Paws")]
    public GameObject pawContainer;

    [Header("Prefabs")]
    public Image ammoIndicatorPrefab;
    public ScreenInfo screenInfoPrefab;
    /// <summary>
    /// Both pools are built in Initialize from the prefabs above, with the arguments 3 and 16. The
    /// info pool serves floating text messages and the ammo pool serves clip indicator images.
    /// </summary>
    public PofyTools.Pool.Pool<ScreenInfo> infoPool;
    public PofyTools.Pool.Pool<Image> _ammoPool;

    private CanvasGroup _canvasGroup;

    [Header("Bars")]
    public Image healthBar;
	public HUDCooldownButtonView kickCooldown;
	public HUDCooldownButtonView weaponCooldown;

    [Header("Counters")]
    public Text timer;
    public Text timerLabel;
    public Text currencyCount;
    public Text ammoCount;

    [Header("Icons")]
    public Image ammoIcon;
    public Image currencyIcon;

    [Header("Movement")]
    public Image arrowLeft;
    public Image arrowRight;

    [Header("Buttons")]
    public Image buttonSwitch;
    public Image buttonFire;
    public Image buttonKick;
	public PowerButtonView powerButton1;
	public PowerButtonView powerButton2;
	public PowerButtonView powerButton3;

    [Header("Containers")]
    public RectTransform ammoIndicatorGroup;

    [Header("Pause Panel")]
    public GameObject pausePanel;

    [Header("Story Reader")]
    public StoryReader storyReader;

    [Header("Objective Screen")]
    public ObjectiveScreenView objectiveScreen;

    [Header("Revive Screen")]
    public ReviveScreenView reviveScreen;

    [Header("Level Message Label")]
    public Text levelMessage;
    public float levelMessageDuration = 3f;
    public ShowLevelMessageState showLevelMessageState; 

    [Header("Streak Counter")]
    public StreakView streakView;

	/// <summary>
	/// Filled from the three serialized buttons in Initialize so that SetupPowerButtons can index
	/// them. Because of this, no more than three selected powers can be shown.
	/// </summary>
	private PowerButtonView[] powerButtons = new PowerButtonView[3];

    /// <summary>
    /// The new modifier hides an inherited member of the same name. This property returns the
    /// component cached in Initialize and is null before Initialize runs.
    /// </summary>
    public new CanvasGroup canvasGroup
    {
        get { return _canvasGroup; }
    }


    /// <summary>
    /// These states are created once in ConstructAvailableStates and reused. Each handler writes
    /// the state's public fields before adding it.
    /// </summary>
    ReloadState reloadState;
    public ChangeHealthState healthState;
    public ChangeCurrencyState currencyState;
    
    public AnimationCurve fadeCurve;
    public AnimationCurve pulseCurve;

    /// <summary>
    /// Set in Initialize, so it points at the most recently initialized HUD.
    /// </summary>
    public static HUDController HUD;

    #region FADE

    [Header("Fade")]
    public float fadeDuration = 1f;

    float _startValue;
    float _targetValue;

    public FadeCanvasState fadeState; 

    #endregion

    public override bool Initialize()
    {
        // If base initialization fails, HUD is left unset and none of the setup below runs.
        if (!base.Initialize()) { return false; }

        HUD = this;
        _canvasGroup = GetComponent<CanvasGroup>();

        // The HUD starts fully transparent and becomes visible only through the fade state that
        // Start triggers with CommandFadeIn.
        _canvasGroup.alpha = 0f;
        infoPool = new PofyTools.Pool.Pool<ScreenInfo>(screenInfoPrefab, 3);
        _ammoPool = new PofyTools.Pool.Pool<Image>(ammoIndicatorPrefab, 16);

        if (storyReader == null)
        {
            storyReader = GetComponentInChildren<StoryReader>(true);
        }

		// In survival mode the counter shows the score, starting at 0; in other modes it shows
		// level time, starting at 0:00 in the format FormatTime produces.
		timerLabel.text = PersistantData.Data.gameMode == GameMode.SURVIVAL ? "SCORE:" : "LEVEL TIME:";
		timer.text = PersistantData.Data.gameMode == GameMode.SURVIVAL ? "0" : "0:00";

		// Stays hidden until RefreshAmmoIndicator sees a weapon with a clip size of zero or more.
		ammoIndicatorGroup.gameObject.SetActive( false );

		powerButtons[0] = powerButton1;
		powerButtons[1] = powerButton2;
		powerButtons[2] = powerButton3;

		SetupPowerButtons();
        
        return true;
    }

    protected override void Start()
    {
        base.Start();

        pausePanel.gameObject.SetActive(false);

        currencyCount.text = PersistantData.Data.gold.ToString();

		CommandFadeIn();

		#region STORY
		LevelDescriptor info = Level.current.levelDescriptor;
		var n = info.stories.Count;
		// Plays the first story that is not marked showAtEnd and stops. If every story is
		// showAtEnd, the last iteration requests the objective screen instead. For example, with
		// stories [end, intro] the intro plays; with stories [end, end] the objective screen is
		// requested.
		for (int i = 0; i < n; i++)
		{
			var story = info.stories[i];
			if (!story.showAtEnd)
			{
				storyReader.PlayStory(story.storyID);
				break;
			}

			if (i == n - 1)
				GlobalEventManager.Events.requestObjectiveScreen.Invoke(ObjectiveScreenView.State.Start);
		}

		// When there are no stories the loop never runs, so the objective screen has to be
		// requested here.
		if (n == 0)
		{
			GlobalEventManager.Events.requestObjectiveScreen.Invoke(ObjectiveScreenView.State.Start);
		}
		#endregion STORY

		#region DISABLE SWAP
		// Empty or null entries are unused slots. With zero or one real weapon there is nothing to
		// switch to, so the button is hidden.
		int weaponCount = 0;
		foreach(var wep in PersistantData.Data.selectedWeapons)
		{
			if (!string.IsNullOrEmpty(wep))
			{
				weaponCount++;
			}
		}
		if (weaponCount <= 1)
		{
			buttonSwitch.gameObject.SetActive(false);
		}
		#endregion DISABLE SWAP
    }

    public override bool Subscribe()
    {
        // Handlers are attached only when the base subscription succeeds, so a false result means
        // none of these were added.
        if (base.Subscribe())
        {
            GlobalEventManager.Events.requestGamePause += OnPauseGameRequest;
            GlobalEventManager.Events.requestGameResume += OnResumeGameRequest;
            GlobalEventManager.Events.requestHUDToggle += OnRequestHUDToggle;
            GlobalEventManager.Events.healthChanged += OnHealthChanged;
            GlobalEventManager.Events.currencyChanged += OnCurrencyCollected;
            GlobalEventManager.Events.weaponSwitched += OnWeaponSwitched;
            GlobalEventManager.Events.ammoCountChanged += OnAmmoCountChanged;
            GlobalEventManager.Events.requestMessageDisplay += OnMessageDisplayRequest;
            GlobalEventManager.Events.weaponReloading += OnWeaponReload;
            GlobalEventManager.Events.requestLevelRestart += OnLevelRestartRequest;
            GlobalEventManager.Events.requestBackToMenu += OnBackToMenuRequest;
            GlobalEventManager.Events.requestBackToShop += OnBackToShopRequest;
            GlobalEventManager.Events.requestObjectiveScreen += OnObjectiveScreenRequest;
            GlobalEventManager.Events.requestLevelMessage += OnLevelMessageRequest;
            // Only one of the two timer handlers is attached. Unsubscribe repeats this test, so
            // the game mode must not change between the two calls, or the wrong handler is
            // removed.
            if (PersistantData.Data.gameMode != GameMode.SURVIVAL)
            {
                GlobalEventManager.Events.levelTimeChanged += OnLevelTimeChanged;
            }
            else
            {
                GlobalEventManager.Events.scoreChanged += OnScoreChanged;
            }
            GlobalEventManager.Events.requestStory += OnLevelStoryRequest;

            // The child views' subscriptions follow the HUD's own, so they are attached and
            // detached together.
            objectiveScreen.Subscribe();
            reviveScreen.Subscribe();
            streakView.Subscribe();

            GlobalEventManager.Events.requestMeleeAttack += OnMeleeAttackRequest;
            GlobalEventManager.Events.enemyAttachedToPlayer += OnEnemyAttach;

            return true;
        }

        return false;
    }

    public override bool Unsubscribe()
    {
        if (base.Unsubscribe())
        {
            GlobalEventManager.Events.requestGamePause -= OnPauseGameRequest;
            GlobalEventManager.Events.requestGameResume -= OnResumeGameRequest;
            GlobalEventManager.Events.requestHUDToggle -= OnRequestHUDToggle;
            GlobalEventManager.Events.healthChanged -= OnHealthChanged;
            GlobalEventManager.Events.currencyChanged -= OnCurrencyCollected;
            GlobalEventManager.Events.weaponSwitched -= OnWeaponSwitched;
            GlobalEventManager.Events.ammoCountChanged -= OnAmmoCountChanged;
            GlobalEventManager.Events.requestMessageDisplay -= OnMessageDisplayRequest;
            GlobalEventManager.Events.weaponReloading -= OnWeaponReload;
            GlobalEventManager.Events.requestLevelRestart -= OnLevelRestartRequest;
            GlobalEventManager.Events.requestBackToMenu -= OnBackToMenuRequest;
            GlobalEventManager.Events.requestBackToShop -= OnBackToShopRequest;
            GlobalEventManager.Events.requestObjectiveScreen -= OnObjectiveScreenRequest;
            GlobalEventManager.Events.requestLevelMessage -= OnLevelMessageRequest;
			if(PersistantData.Data.gameMode != GameMode.SURVIVAL)
			{
			GlobalEventManager.Events.levelTimeChanged -= OnLevelTimeChanged;
			}
			else
			{
			GlobalEventManager.Events.scoreChanged -= OnScoreChanged;
			}
            GlobalEventManager.Events.requestStory -= OnLevelStoryRequest;

            objectiveScreen.Unsubscribe();
            reviveScreen.Unsubscribe();
            streakView.Unsubscribe();

            GlobalEventManager.Events.requestMeleeAttack -= OnMeleeAttackRequest;
            GlobalEventManager.Events.enemyAttachedToPlayer -= OnEnemyAttach;

            return true;
        }

        return false;
    }

    private void OnLevelRestartRequest()
    {
        // The restart happens only in the confirm callback passed to the dialog. Cancelling the
        // dialog leaves the level untouched.
        GlobalEventManager.Events.requestDialog.Invoke("Are you sure you want to restart? Unsaved data will be lost!", DialogView.Type.Cancel, OnLevelRestartConfirm);
    }

    private void OnLevelRestartConfirm()
    {
        Level.current.restart();
    }

    private void OnBackToMenuRequest()
    {
        GlobalEventManager.Events.requestDialog.Invoke("Are you sure you want to go back to menu? Unsaved data will be lost!", DialogView.Type.Cancel, OnBackToMenuConfirm);
    }

    private void OnBackToMenuConfirm()
    {
        Level.current.paused = false;
        LevelLogic.instance.level_failed();
    }

    private void OnBackToShopRequest()
    {
        GlobalEventManager.Events.requestDialog.Invoke("Are you sure you want to go back to shop? Unsaved data will be lost!", DialogView.Type.Cancel, OnBackToShopConfirm);
    }

    private void OnBackToShopConfirm()
    {
        // Sets the persistent straightToShop flag and then ends the level the same way the
        // back-to-menu confirm does.
        PersistantData.Data.straightToShop = true;
        Level.current.paused = false;
        LevelLogic.instance.level_failed();
    }

    private void OnPauseGameRequest()
    {
        pausePanel.SetActive(true);
    }

    private void OnResumeGameRequest()
    {
        pausePanel.SetActive(false);
    }

    /// <summary>
    /// Fades the HUD out for any requested objective screen state; the state argument is not read.
    /// </summary>
    private void OnObjectiveScreenRequest(ObjectiveScreenView.State state)
    {
        CommandFadeOut();
    }

	void SetupPowerButtons()
	{
		// Every slot up to selectedPowers.Count is hidden and re-initialized first. An empty power
		// ID leaves its slot hidden, and a filled one gets its data from the powers dictionary by
		// ID before being shown.
		for ( int i = 0; i < PersistantData.Data.selectedPowers.Count; i++ )
		{
			powerButtons[i].gameObject.SetActive( false );
			powerButtons[i].Initialize();
			string powerID = PersistantData.Data.selectedPowers[i];
			if ( string.IsNullOrEmpty( powerID ) ) continue;

			powerButtons[i].AssignData( PersistantData.Data.powers[powerID] );

			powerButtons[i].gameObject.SetActive( true );
		}
	}

    private void OnMeleeAttackRequest()
    {
        if (pawContainer.activeInHierarchy)
        {
            // Invoke calls DisablePaws by its name string after 0.5 s, so renaming that method
            // would silently break this delayed call.
            Invoke("DisablePaws", 0.5f);
        }
    }

    public void DisablePaws()
    {
        pawContainer.SetActive(false);
    }

    private void OnEnemyAttach(Enemy enemy)
    {
        // Only an enemy whose definition id is "raccoon" shows the paw overlay.
        if (enemy.definition.id == "raccoon")
        {
            pawContainer.SetActive(true);
        }
    }

    private void OnLevelMessageRequest(string message)
    {
        // The text is set before the state is added, because the state only toggles the label's
        // visibility for levelMessageDuration.
        levelMessage.text = message;
        AddState(showLevelMessageState);
    }

    private void OnMessageDisplayRequest(string message, Color color, Transform parent, bool follow)
    {
        // A pooled ScreenInfo is reused, and ResetFromPool gives it the new message, color and
        // parent.
        var screenInfo = infoPool.Obtain();
        screenInfo.ResetFromPool(message, color, parent, follow);
    }

    private void OnLevelStoryRequest(LevelStory story)
    {
        storyReader.PlayStory(story.storyID);
    }

    private void OnWeaponSwitched(Weapon newWeapon)
    {
        // The colors are reset to white first so that a previous red warning is cleared when the
        // new weapon has ammo.
        int count = newWeapon.current_ammo_count;
        ammoCount.text = count.ToString();
        ammoIcon.sprite = UIResourceManager.Resources.ui[newWeapon.definition.ammo_pickup_texture];
        ammoIcon.color = Color.white;
        weaponCooldown.icon.color = Color.white;
        weaponCooldown.visualImage.color = Color.white;

        if (count == 0)
		{
			ammoIcon.color = Color.red;
            weaponCooldown.icon.color = Color.red;
            weaponCooldown.visualImage.color = Color.red;
		}

		RefreshAmmoIndicator(newWeapon);
    }

	private void OnAmmoCountChanged(Weapon weapon)
	{
		// Ammo changes on weapons other than the one currently held are ignored, so only the held
		// weapon drives the display.
		if (weapon == PlayerController.Player.currentWeapon)
		{
            var count = weapon.current_ammo_count;
            ammoIcon.color = Color.white;
            weaponCooldown.icon.color = Color.white;
            weaponCooldown.visualImage.color = Color.white;
			ammoCount.text = count.ToString();
			if (count <= 0)
			{
				ammoIcon.color = Color.red;
                weaponCooldown.icon.color = Color.red;
                weaponCooldown.visualImage.color = Color.red;
			}
			
			RefreshAmmoIndicator(weapon);
		}
	}

    private void OnWeaponEmpty()
	{
		GlobalEventManager.Events.requestMessageDisplay.Invoke("EMPTY!", Color.red, null, true);
	}

    private void OnWeaponReload(Weapon weapon)
	{		
		// The refill animation targets the smaller of the clip size and the ammo left. For
		// example, with a clip of 6 and 4 rounds left, it fills 4 indicators over reload_time
		// seconds.
		reloadState.magazineSize = Mathf.Min(weapon.level_def.clip_size, weapon.current_ammo_count);
		reloadState.duration = weapon.level_def.reload_time;
		
		AddState(reloadState);
	}

    private void RefreshAmmoIndicator(Weapon weapon)
	{
		// Any reload animation in progress is removed before the indicators are rebuilt from the
		// weapon's actual state.
		RemoveState(reloadState);
		var cs = weapon.level_def.clip_size;
		// A negative clip size hides the indicator group altogether.
		if (cs > -1)
		{
			// All indicators go back to the pool, and then exactly n are taken out again.
			_ammoPool.FreeAll();
            ammoIndicatorGroup.gameObject.SetActive(true);
			if (weapon.current_ammo_count > 0)
			{
				// For example, with a clip of 6, 2 shots fired since the last reload and 10 rounds
				// left, n is min(4, 10), which gives 4 indicators.
				int n = Mathf.Min(weapon.level_def.clip_size - weapon.fired_since_last_reload, weapon.current_ammo_count);
				while(n > 0)
				{
					n--;
					AddAmmo();
				}
			}
		}
		else
		{
            ammoIndicatorGroup.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ContextMenu exposes this method in the Inspector. ReloadState also calls it to add
	/// indicators one at a time.
	/// </summary>
	[ContextMenu("Add Ammo Indicator")]
	public void AddAmmo()
	{
		var go = _ammoPool.Obtain();
        // The pooled image is parented into the group and its local position and scale are reset,
        // so it lays out like a fresh instance.
        go.rectTransform.SetParent(ammoIndicatorGroup);
        go.gameObject.SetActive(true);
        go.rectTransform.localPosition = Vector3.zero;
        go.rectTransform.localScale = Vector3.one;
	}

	private void OnHealthChanged(float health, float fill)
	{
		// Only the fill fraction drives the bar; the health value is not read.
		healthState.targetValue = fill;
		AddState(healthState);
	}

	private void OnCurrencyCollected(CurrencyType type, int amount)
	{
		// Only soft currency is animated. The total is read from the persistent gold, so gold must
		// already include the collected amount when this event fires.
		if (type == CurrencyType.Soft)
		{
			currencyState.total = PersistantData.Data.gold;
			currencyState.amount = amount;
			AddState(currencyState);
		}
	}

	private void OnRequestHUDToggle(bool fadeIn)
	{
        fadeState.fadeIn = fadeIn;
        // Raycast blocking switches immediately, while the alpha animates afterwards through the
        // fade state.
        _canvasGroup.blocksRaycasts = fadeIn;
        SetToState(fadeState);
	}


    [ContextMenu("Fade In")]
    public void CommandFadeIn()
    {
        fadeState.fadeIn = true;
        _canvasGroup.blocksRaycasts = true;
        SetToState(fadeState);
    }

    [ContextMenu("Fade Out")]
    public void CommandFadeOut()
    {
        fadeState.fadeIn = false;
        _canvasGroup.blocksRaycasts = false;
        SetToState(fadeState);
    }

    public void OnLevelTimeChanged(float newTime)
    {
		timer.text = FormatTime(newTime);
    }

	private void OnScoreChanged(int scoreDelta)
	{
		// scoreDelta is not read; the label always shows the persistent total score.
		timer.text = PersistantData.Data.score.ToString();
	}

    public override void ConstructAvailableStates()
    {
        fadeState = new FadeCanvasState(this);
        // The durations are copied from the Inspector fields when the states are built, so later
        // changes to fadeDuration or levelMessageDuration have no effect on these states.
        fadeState.duration = fadeDuration;

        healthState = new ChangeHealthState(this);

        currencyState = new ChangeCurrencyState(this);
        
        reloadState = new ReloadState(this);

        showLevelMessageState = new ShowLevelMessageState(this);
        showLevelMessageState.duration = levelMessageDuration;
    }

    public override void InitializeStateStack()
    {
        // The initial capacity of 5 matches the five state objects built above.
        _stateStack = new List<IState>(5);
    }

    string FormatTime(float timeInSeconds)
    {
        string formattedString = null;

        // For example, 125.7 s gives 2 minutes and 5 seconds, formatted as "2:05". Minutes are not
        // padded, while seconds always have two digits.
        int minutes = (int)(timeInSeconds / 60);
        int seconds = (int)(timeInSeconds - minutes * 60);

        formattedString = string.Format("{0}:{1}", minutes.ToString(), seconds.ToString("D2"));

        return formattedString;
    }
}
