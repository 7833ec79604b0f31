/*
 * Serves as a single hub of callbacks that persists across scenes, through which game systems
 * announce events and request actions from each other without holding direct references. Awake
 * registers the first instance in the static Events and destroys any later copy, so all code is
 * meant to reach the hub through Events. Nearly every callback field starts as a matching static
 * no-op, so a raiser can invoke it even when nothing has subscribed. Listeners add handlers to
 * these fields and raisers invoke them, and the arguments reach every attached handler in the
 * order the handlers were added.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class GlobalEventManager: MonoBehaviour {

	/// <summary>
	/// Null until the first instance's Awake runs, so a script whose Awake may run earlier cannot
	/// rely on it yet.
	/// </summary>
	public static GlobalEventManager Events = null;

	private void Awake() {
		// The first hub to wake claims the static slot. Any later copy is destroyed along with its
		// whole GameObject and returns early, so it is never marked persistent.
		if( Events == null ) {
			Events = this;
		} else if( Events != this ) {
			Destroy( gameObject );
			return;
		}
		// Keeps the surviving hub, and the handlers already attached to it, alive across scene
		// loads.
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// Each field defaults to the static no-op whose parameters match its delegate type, so
	/// invoking it with no listener does nothing instead of throwing. Because these are plain
	/// public fields, an '=' assignment instead of '+=' drops that no-op and every handler already
	/// added.
	/// </summary>
	public VoidDelegate sceneLoaded						= VoidIdle;
	public StringDelegate gameInitializationStarted		= StringIdle;
	public VoidDelegate levelCreationFinished			= VoidIdle;
	public VoidDelegate levelStarted					= VoidIdle;
	public VoidDelegate persistentDataLoaded			= VoidIdle;
	public VoidDelegate mapLoaded						= VoidIdle;

	/// <summary>
	/// This is the one callback without a no-op default. It is null until a handler is added, so
	/// invoking it before then throws a NullReferenceException.
	/// </summary>
	public UnitAtPositionDelegate unitCreatedAtPosition;

	public MovementDelegate requestMovement				= MovementIdle;
	public VoidDelegate requestMeleeAttack				= VoidIdle;
	public VoidDelegate requestCurrentWeaponAttack		= VoidIdle;
	public VoidDelegate requestWeaponSwitch				= VoidIdle;
	public VoidDelegate requestGamePause				= VoidIdle;
	public VoidDelegate requestGameResume				= VoidIdle;
	public VoidDelegate requestLevelRestart				= VoidIdle;
	public VoidDelegate requestBackToMenu				= VoidIdle;
	public VoidDelegate requestBackToShop				= VoidIdle;

	public VoidDelegate endScreenOpened					= VoidIdle;
	public VoidDelegate endScreenClosed					= VoidIdle;

	/// <summary>
	/// Passes an ObjectiveScreenView.State, as ObjectiveIdle shows.
	/// </summary>
	public ObjectiveScreenDelegate requestObjectiveScreen	= ObjectiveIdle;
	public VoidDelegate requestReviveScreen					= VoidIdle;

	/// <summary>
	/// Both pass a single bool, as BoolIdle does.
	/// </summary>
	public BoolDelegate requestHUDToggle				= BoolIdle;
	public BoolDelegate toggleInput						= BoolIdle;

	public StringDelegate powerCollected				= StringIdle;
	public StringDelegate powerUsed						= StringIdle;
	public VoidDelegate powerSlotsFull					= VoidIdle;

	public PowerDataDelegate requestPowerUse			= PowerDataIdle;
	/// <summary>
	/// Carries a string key and a float value, matching StringFloatIdle.
	/// </summary>
	public StringFloatDelegate powerCooldownChanged		= StringFloatIdle;

	public VoidDelegate weaponOverheated				= VoidIdle;
	public VoidDelegate weaponEmpty						= VoidIdle;
	public WeaponDelegate weaponReloading				= WeaponIdle;
	public VoidDelegate meleeWeaponUsed					= VoidIdle;
	public FloatDelegate meleeCooldownChanged			= FloatIdle;
	public WeaponDelegate weaponSwitched				= WeaponIdle;
	public FloatDelegate weaponCooldownChanged			= FloatIdle;
	/// <summary>
	/// Passes the health value and a ratio, following the parameter names of Float2Idle.
	/// </summary>
	public Float2Delegate healthChanged					= Float2Idle;
	public VoidDelegate playerDied						= VoidIdle;
	public VoidDelegate playerRevived					= VoidIdle;
	public VoidDelegate requestPlayerRevive				= VoidIdle;
	/// <summary>
	/// Passes the currency type together with an int amount, as in CurrencyIdle.
	/// </summary>
	public CurrencyDelegate currencyChanged				= CurrencyIdle;
	public WeaponDelegate ammoCountChanged				= WeaponIdle;

	/// <summary>
	/// Handlers receive the text, its color, a Transform for placement and a flag named follow,
	/// matching MessageIdle.
	/// </summary>
	public MessageDelegate requestMessageDisplay		= MessageIdle;
	/// <summary>
	/// Handlers receive the text, a DialogView.Type and a VoidDelegate named onConfirm.
	/// </summary>
	public DialogDelegate requestDialog					= DialogIdle;
	public VoidDelegate requestDialogRemoval			= VoidIdle;
	public StringDelegate requestLevelMessage			= StringIdle;
	public StringDelegate weaponUnlockedWithId			= StringIdle;

	public EnemyDelegate requestEnemyDisplay			= EnemyIdle;
	public EnemyDelegate bossHealthChanged				= EnemyIdle;
	public EnemyDelegate bossKilled						= EnemyIdle;

	public EnemyDefinitionDelegate enemyKilled				= EnemyDefinitionIdle;

	public VoidDelegate levelTimeStarted					= VoidIdle;
	public FloatDelegate levelTimeChanged					= FloatIdle;
	public VoidDelegate levelTimeStopped					= VoidIdle;
	public IntDelegate scoreChanged							= IntIdle;
	public ShopItemDelegate shopCardSelected				= ShopItemIdle;
	public ShopItemDelegate requestBuy						= ShopItemIdle;
	public ShopCategoryDelegate requestShopCategory			= ShopCategoryIdle;
	public PromotionItemDelegate requestPromotion			= PromoItemIdle;
	public ShopItemDelegate itemPurchased					= ShopItemIdle;
	public CampaignLevelDelegate requestLevelStart			= CampaignLevelIdle;
	public StringDelegate locationSelected					= StringIdle;
	public VoidDelegate mapDragStarted						= VoidIdle;
	public TransformDelegate requestLocationHighlight		= TransformIdle;
	public TransformDelegate locationHighlighted			= TransformIdle;
	/// <summary>
	/// Sends a GameMode together with a GameModeCommand.
	/// </summary>
	public GameModeDelegate commandGameMode					= GameModeIdle;
	public CampaignLevelDelegate levelCompleted				= CampaignLevelIdle;
	public StreakDelegate streakCooldown					= StreakIdle;
	public StreakDelegate streakEnded						= StreakIdle;
	public StreakDelegate streakChanged						= StreakIdle;

	public IntDelegate requestDailyRewardView				= IntIdle;
	public VoidDelegate requestMissionView					= VoidIdle;
	/// <summary>
	/// Passes the rewardable and a RewardOfferType.
	/// </summary>
	public RewardOfferDelegate requestRewardOffer			= RewardOfferIdle;
	public RewardableDelegate requestRewaredClaim			= RewardableIdle;
	public RewardableDelegate rewardClaimed					= RewardableIdle;
	/// <summary>
	/// Passes the rewardable plus title, description and image URI strings.
	/// </summary>
	public FBShareDelegate requestFacebookShareView			= FBShareIdle;
	public MissionDataDelegate missionRemoved				= MissionDataIdle;
	public MissionDataDelegate missionAdded					= MissionDataIdle;
	public MissionDataDelegate missionCompleted				= MissionDataIdle;

	public StringDelegate weaponSelected					= StringIdle;
	public StringDelegate powerSelected						= StringIdle;
	public IntDelegate weaponSlotSelected					= IntIdle;
	public IntDelegate powerSlotSelected					= IntIdle;
	public VoidDelegate weaponSlotEmptied					= VoidIdle;
	public VoidDelegate powerSlotEmptied					= VoidIdle;
	public VoidDelegate requestEquipmentSelectionScreen		= VoidIdle;
	public CostumeDataDelegate costumeUpgraded				= CostumeDataIdle;
	/// <summary>
	/// Passes the costume's data and an int amount.
	/// </summary>
	public CostumeScrapsDelegate	costumeScrapsGained		= CostumeScrapsIdle;

	public VoidDelegate FacebookShareFailed					= VoidIdle;
	public VoidDelegate FacebookShareSucceeded				= VoidIdle;
	public VoidDelegate InAppPurchaseFailed					= VoidIdle;
	public StringDelegate InAppPurchaseSuceeded				= StringIdle;
	public StringDelegate InAppPurchaseTryAutoRestoreItem	= StringIdle;
	/// <summary>
	/// Passes a message, a Sprite icon and a float progress.
	/// </summary>
	public NotificationDelegate requestNotification			= NotificationIdle;
	public LevelStoryDelegate requestStory					= LevelStoryIdle;
	public VoidDelegate storyClosed							= VoidIdle;
	public StringDelegate requestJaneDialog					= StringIdle;
	public TutorialDelegate requestTutorialStep				= TutorialIdle;
	public TutorialDelegate requestTutorialStepQueue		= TutorialIdle;
	public EnemyDelegate enemyAttachedToPlayer				= EnemyIdle;
	public VoidDelegate dockOnNotify						= VoidIdle;

	/// <summary>
	/// The no-ops are static because C# field initializers cannot refer to instance methods. Each
	/// one's signature must match the delegate type of the fields it initializes, so changing a
	/// delegate type means changing its no-op too.
	/// </summary>
	public static void StreakIdle( StreakManager.Counter counter ) {}
	public static void TutorialIdle( TutorialStep step ) {}
	public static void PowerDataIdle( PersistantData.PowerData data ) {}
	public static void StringFloatIdle( string key, float vlaue ) {}
	public static void NotificationIdle( string message, Sprite icon, float progress ) {}
	public static void RewardOfferIdle( IRewardable rewardable, RewardOfferType type ) {}
	public static void RewardableIdle( IRewardable rewardable ) {}
	public static void MissionDataIdle( PersistantData.MissionData data ) {}
	public static void ObjectiveIdle( ObjectiveScreenView.State state ) {}
	public static void EnemyIdle( Enemy enemy ) {}
	public static void GameModeIdle( GameMode mode, GameModeCommand command ) {}
	public static void TransformIdle( Transform transform ) {}
	public static void CampaignLevelIdle( Campaign.LevelItemDescriptor level ) {}
	public static void LevelDescriptorIdle( LevelDescriptor level ) {}
	public static void ShopCategoryIdle( ShopCategory category ) {}
	public static void ShopItemIdle( ShopItemDefinition definition ) {}
	public static void PromoItemIdle( ShopItemDefinition Definitions, bool linkToShop ) {}
	public static void CurrencyIdle( CurrencyType type, int amount ) {}
	public static void CardIdle( ShopCard card ) {}
	public static void DialogIdle( string MessageIdle, DialogView.Type type, VoidDelegate onConfirm ) {}
	public static void IntIdle( int value ) {}
	public static void FloatIdle( float value ) {}
	public static void Float2Idle( float value, float ratio ) {}
	public static void BoolIdle( bool value ) {}
	public static void MovementIdle( Movement movement ) {}
	public static void VoidIdle() {}
	public static void StringIdle( string argument ) {}
	public static void WeaponDefinitionIdle( WeaponDefinition weapon ) {}
	public static void WeaponIdle( Weapon weapon ) {}
	public static void MessageIdle( string message, Color color, Transform position, bool follow ) {}
	public static void WeaponLevelIdle( WeaponDefinition.WLevel level ) {}
	public static void EnemyDefinitionIdle( EnemyDefinition enemyDefinition ) {}
	public static void CostumeDataIdle( PersistantData.CostumeData costumeData ) {}
	public static void CostumeScrapsIdle(PersistantData.CostumeData costumeData, int amount) {}
	public static void LevelStoryIdle( LevelStory story ) {}
	public static void FBShareIdle( IRewardable rewardable, string title, string description, string imageURI ) {}
}
