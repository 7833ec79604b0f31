/*
 * Reward panel that shows cards for an IRewardable and lets the player claim or double them. A
 * requestRewardOffer event picks display or claim mode in Setup. In claim mode the close button
 * closes the panel and raises requestRewaredClaim for the stored rewardable, and the later
 * rewardClaimed event clears that reference. Doubling runs either through a gem-paid roll from
 * ShopController or through a rewarded video. On success every item's multiplier becomes 2 and the
 * panel is rebuilt in claim mode.
 */
using PofyTools;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class RewardView : Panel
{
	public enum State {
		Closed,
		Display,
		Claim
	}

	public RectTransform grid;
	public RewardCard cardPrefab;
	public Button buttonClose;
	public Text lableClose;
	public State state = State.Closed;
	private Color _startColor;
	public GameObject[] visibleOnClaim;
	public Button buttonAlchemy;
	public Button buttonVideo;

	private bool _allowDoubleUp = true;
	private IRewardable _lastRewardable;
	public SkeletonGraphic skeletonGraphics;

	public bool allowDoubleUp {
		get
		{
			return _allowDoubleUp;
		}
		set
		{
			_allowDoubleUp = value;
			buttonAlchemy.gameObject.SetActive(value);
			buttonVideo.gameObject.SetActive(value);
		}
	}

	protected override void Awake()
	{
		base.Awake ();
		// Falls back to the first GridLayoutGroup among the children, inactive ones included.
		if (grid == null)
			grid = GetComponentInChildren<GridLayoutGroup> (true).transform as RectTransform;
		// Kept so claim mode can restore the close button's own color; display mode uses white.
		_startColor = buttonClose.image.color;
	}

	protected override void Start()
	{
		base.Start ();
		skeletonGraphics = GetComponentInChildren<SkeletonGraphic> ();
	}

	public override bool Subscribe ()
	{
		if (base.Subscribe ()) {
			GlobalEventManager.Events.requestRewardOffer += OnRewardOfferRequest;
			GlobalEventManager.Events.rewardClaimed += OnRewardClaimed;
			buttonAlchemy.onClick.AddListener(OnAlchemyClick);
			buttonVideo.onClick.AddListener(OnVideoClick);
			return true;
		}
		return false;
	}

	public override bool Unsubscribe ()
	{
		if (base.Unsubscribe ()) {
			GlobalEventManager.Events.requestRewardOffer -= OnRewardOfferRequest;
			GlobalEventManager.Events.rewardClaimed -= OnRewardClaimed;
			buttonClose.onClick.RemoveAllListeners();
			buttonAlchemy.onClick.RemoveAllListeners();
			return true;
		}
		return false;
	}

	void AddCards(LevelReward[] items)
	{
		foreach (LevelReward item in items) {
			var temp = (RewardCard)Instantiate(cardPrefab);
			temp.Define (item);
			temp.selfTransform.SetParent(grid);
			temp.selfTransform.localPosition = Vector3.zero;
			temp.selfTransform.localScale = Vector3.one;
		}
	}

	void Setup(IRewardable item, bool claim)
	{

		foreach (GameObject go in visibleOnClaim) {
			go.SetActive(claim);
		}

		// Double buttons appear only in claim mode, and only if the caller left doubling allowed.
		allowDoubleUp = claim && _allowDoubleUp;
		// Opening only from Closed plays the appear animation once per opening, not on every
		// rebuild.
		if (state == State.Closed) Open();
		// Removes the cards of a previous offer before the new ones are added.
		grid.ClearChildren ();
		state = claim ? State.Claim : State.Display;
		AddCards (item.GetReward ());
		buttonClose.image.color = claim ? _startColor : Color.white;
		lableClose.text = claim ? Locales.get("Claim ALL!") : Locales.get("OK");
		// Cleared first so repeated Setup calls do not stack handlers; Close is added before
		// OnClaimClick, so the panel closes before the claim event is raised.
		buttonClose.onClick.RemoveAllListeners();
		buttonClose.onClick.AddListener(Close);
		if (claim) {
			_lastRewardable = item;
			buttonClose.onClick.AddListener (OnClaimClick);
		}
	}

	void OnRewardOfferRequest(IRewardable item, RewardOfferType type)
	{
		// Reset first, so only AllowDouble turns the double buttons on; any other claim type shows
		// none.
		allowDoubleUp = false;
		if (type == RewardOfferType.DisplayOnly)
			Setup (item, false);
		else {
			if (type == RewardOfferType.AllowDouble)
			{
				allowDoubleUp = true;
			}
			Setup (item, true);
		}
	}

	void OnRewardClaimed(IRewardable item)
	{
		_lastRewardable = null;
		// Sets the field only, without touching the buttons, so the next offer starts with
		// doubling allowed again.
		_allowDoubleUp = true;
	}

	void OnRewardDoubleUp()
	{
		if (_lastRewardable != null) 
		{
			foreach (LevelReward item in _lastRewardable.GetReward()) {
				// A fixed 2, not a doubling, so repeated double-ups still pay twice;
				// RewardController sets these back to 1 after paying.
				item.multiplier = 2;
			}
			// Closing first puts state back to Closed, so Setup reopens the panel with its
			// animation. Both double paths have already set allowDoubleUp false, so the rebuilt
			// panel has no double buttons.
			Close();
			Setup (_lastRewardable, true);
		} else {
			GlobalEventManager.Events.requestDialog("Null Reward doubled up! WTF!?", DialogView.Type.Confirm, null);
		}
	}

	void OnClaimClick()
	{
		GlobalEventManager.Events.requestRewaredClaim (_lastRewardable);
	}

	void OnAlchemyClick()
	{
		// With no gems, the gem shop is offered instead of the roll.
		if (PersistantData.Data.gems > 0) {
			GlobalEventManager.Events.requestDialog("Spend 1 gem to try and double your reward?\n(67% chance)", DialogView.Type.Cancel, OnAlchemyConfirm);
		}else {
			ShopController.OfferGemItems();
		}
	}

	void OnAlchemyConfirm()
	{
		// Buttons hide before the roll, so a failed roll leaves no second try.
		allowDoubleUp = false;
		if (ShopController.TryRewardDoubleUpForGem ()) {
			OnRewardDoubleUp();
		}else {
			GlobalEventManager.Events.requestDialog("No Luck!", DialogView.Type.Confirm, null);
		}
	}

	void OnVideoClick()
	{
		// Both handlers are attached for each attempt and both detach on either outcome, so each
		// attempt is answered once.
		AdsProvider.instance.onVideoFailedToDisplay += OnRewardVideoFail;
		AdsProvider.instance.onVideoRewarded += OnRewardVideoSuccess;
		allowDoubleUp = false;
		GlobalEventManager.Events.requestDialog
		("Playing Video...", DialogView.Type.Block, null);
		AdsProvider.instance.ShowVideo (string.Empty);
	}

	void OnRewardVideoSuccess()
	{
		GlobalEventManager.Events.requestDialogRemoval ();
		AdsProvider.instance.onVideoFailedToDisplay -= OnRewardVideoFail;
		AdsProvider.instance.onVideoRewarded -= OnRewardVideoSuccess;
		OnRewardDoubleUp();
		GlobalEventManager.Events.requestNotification("Rewared Doubeled!", UIResourceManager.Resources.ui["badge"], 0);
	}

	void OnRewardVideoFail()
	{
		GlobalEventManager.Events.requestDialogRemoval ();
		GlobalEventManager.Events.requestNotification("Show Video Failed", UIResourceManager.Resources.ui["notificationIcon32"], 0);
		AdsProvider.instance.onVideoFailedToDisplay -= OnRewardVideoFail;
		AdsProvider.instance.onVideoRewarded -= OnRewardVideoSuccess;
		// Only the video button comes back after a failure; the alchemy button stays hidden.
		buttonVideo.gameObject.SetActive(true);
	}

	public override void Close()
	{
		state = State.Closed;
		base.Close ();    
	}

	public override void Open()
	{
		if (skeletonGraphics != null) {
			skeletonGraphics.AnimationState.SetAnimation(0, "appear", false);
		}
		base.Open ();
	}
}
