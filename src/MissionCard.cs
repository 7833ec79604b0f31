/*
 * Renders one mission as a UI card: title, description, icons, difficulty, progress and a claim
 * button whose action depends on whether the mission is ready. AssignData stores the saved mission
 * and passes its definition to Define, which rebuilds every label. The card reads both the
 * definition and the saved data, so the data must be assigned before labels are built. Clicking
 * claim on a ready mission hands it to MissionController, which asks for a reward offer; on an
 * unfinished mission the button only displays the reward. Subscribe and Unsubscribe here only
 * toggle a flag.
 */
using System;
using PofyTools;
using UnityEngine;
using UnityEngine.UI;

public class MissionCard : MonoBehaviour, ISubscribable
{
    [Header("Definition")]
    public Text title;
    public Text description;
    public Image icon;
    public Image iconBackground;
    public Text level;

    [Header("Data")]
    public Button buttonClaim;
    public Text labelClaim;
    public Image fillBarProgress;
    public Text labelProgress;

    [Header("Root")]
    public RectTransform selfTransform;
    public Image selfImage;

    public MissionDefinition _definition;
    public PersistantData.MissionData _data;

    #region MonoBehaviour

    private void Awake()
    {
        // Runs during Instantiate, so code that creates a card can use selfTransform right away.
        selfTransform = GetComponent<RectTransform>();
        selfImage = GetComponent<Image>();
    }

    private void Start()
    {
        Subscribe();
    }

    #endregion

    #region Public methods

    public void AssignData(PersistantData.MissionData data)
    {
        _data = data;
        Define(data.missionDefinition);
    }

    public MissionCard Define(MissionDefinition definition)
    {

        _definition = definition;
        RefreshLabels();

        // Returns the card so calls can be chained.
        return this;
    }

    #endregion

    #region Private methods

    void RefreshLabels()
    {
        // Each UI reference below is checked before use, so a prefab may leave any of them
        // unassigned.
        if (_definition == null)
        {
            return;
        }

        if (title)
        {
            title.text = Locales.get(_definition.title);
        }

        if (description)
        {
            description.text = Locales.get(_definition.description);
        }

        if (iconBackground)
        {
            switch (_definition.gameMode)
            {
                    case GameMode.NORMAL:
                        iconBackground.sprite = UIResourceManager.Resources.missions["icon_mission_bg_normal"];
                        break;
                    case GameMode.SURVIVAL:
                        iconBackground.sprite = UIResourceManager.Resources.missions["icon_mission_bg_survival"];
                        break;
                    case GameMode.HARD:
                        iconBackground.sprite = UIResourceManager.Resources.missions["icon_mission_bg_hard"];
                        break;
                    case GameMode.ANY:
                        iconBackground.sprite = UIResourceManager.Resources.missions["icon_mission_bg_any"];
                        break;
                default:
                    // A game mode with no background case here throws instead of keeping the old
                    // sprite.
                    throw new ArgumentOutOfRangeException();
            }
        }

        if (icon)
        {
            Sprite missionIcon = null;
            // With no iconId, the mission type name, such as KILL_ENEMY, is the sprite key. A key
            // with no sprite leaves the current icon in place.
            if (string.IsNullOrEmpty(_definition.iconId))
            {
                if (UIResourceManager.Resources.missions.TryGetValue(_definition.missionType.ToString(), out missionIcon))
                {
                    icon.sprite = missionIcon;
                }
            }
            else if (UIResourceManager.Resources.missions.TryGetValue(_definition.iconId, out missionIcon))
            {
                icon.sprite = missionIcon;
            }
        }

        if (level)
        {
            level.text = _definition.missionDifficulty.ToString();
        }
        
        // This step and the ones after it read _data, which Define does not set, so the card needs
        // AssignData first. Example: a count of 3 against a target of 10 shows "3 / 10" and fills
        // the bar to 0.3.
        if (labelProgress)
        {
            labelProgress.text = _data.count + " / " + _definition.count;
        }

        if (fillBarProgress)
        {
            fillBarProgress.fillAmount = ((float) _data.count) / _definition.count;
        }

        if (selfImage)
        {
            // Ready missions get the dark card background.
            selfImage.sprite = _data.readyToCollect
                ? UIResourceManager.Resources.ui["promoCard_dark"]
                : UIResourceManager.Resources.ui["promoCard"];
        }
        
        if (buttonClaim)
        {
            // The handlers of an earlier call go first, so one click does only what the card shows.
            buttonClaim.onClick.RemoveListener(OnClaimClick);
            buttonClaim.onClick.RemoveListener(OnShowRewardClick);
            if (_data.readyToCollect)
            {
                buttonClaim.onClick.AddListener(OnClaimClick);
                
                labelClaim.text = Locales.get("Claim Reward!");
            }
            else
            {
                buttonClaim.onClick.AddListener(OnShowRewardClick);
                
                labelClaim.text = Locales.get("See Reward");
                
                // Unfinished missions grey out the button with the inactive material.
                buttonClaim.image.material = UIResourceManager.Resources.inactiveMaterial;
            }
        }
    }
    #endregion

    #region ISubscribable implementation

    protected bool _isSubscribed;

    /// <summary>
    /// Only toggles the flag; the card hooks no events.
    /// </summary>
    public bool Subscribe()
    {
        if (!_isSubscribed)
        {
            _isSubscribed = true;

            return true;
        }
        return false;
    }

    public bool Unsubscribe()
    {
        if (_isSubscribed)
        {
            _isSubscribed = false;

            return true;
        }
        return false;
    }

    public bool isSubscribed
    {
        get { return _isSubscribed; }
    }

    #endregion

    protected virtual void OnDestroy()
    {
        Unsubscribe();
    }

    private void OnClaimClick()
    {
        // Starts the claim. MissionController keeps this data as pending and opens a reward offer
        // of type AllowDouble.
        MissionController.instance.CollectRewardForMission(_data);
    }

    private void OnShowRewardClick()
    {
        // Shows the reward in Display mode without claiming anything.
        GlobalEventManager.Events.requestRewardOffer(_definition, RewardOfferType.Display);
    }

}
