/*
 * A panel offering the player a revive, paid either by watching an ad video or with gems. Opening
 * picks the offer and hides the HUD, and closing shows the HUD again. When no video is ready, the
 * gem offer is shown and a PullRewardVideoState is pushed, which switches the offer to video once
 * one loads. Gem balance changes rebuild the offer, and cancelling closes the panel and requests
 * the death objective screen.
 */
using System;
using PofyTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReviveScreenView : Panel{
	public enum Type{None, Video, Gems};
	[Header("Buttons")]
	public UnityEngine.UI.Button buttonRevive;
	public Button buttonCancel;
	
	[Header("Button Labels")]
	public Text labelRevive;
	public Text labelCancel;
	public Text labelTitle;
	public Text labelSubtitle;
	
	[Header("Icon")]
	public UnityEngine.UI.Image iconRevive;
	
	[Header("Mask")]
	public EventTrigger maskTrigger;
	private bool _isSetup;

	public PullRewardVideoState videoState;

	public override bool Subscribe (){
		if (base.Subscribe ()){
			buttonCancel.onClick.AddListener (OnClickCancel);
			maskTrigger.AddEventTriggerListener (EventTriggerType.PointerDown, OnMaskClick);
			GlobalEventManager.Events.requestReviveScreen += Open;
			GlobalEventManager.Events.requestPlayerRevive += Close;
			GlobalEventManager.Events.currencyChanged += OnCurrencyChanged;
			return true;
		}
		
		return false;
	}
	
	public override bool Unsubscribe (){
		if (base.Unsubscribe ()){
			buttonCancel.onClick.RemoveListener (OnClickCancel);
			maskTrigger.triggers.Clear ();
			GlobalEventManager.Events.requestReviveScreen -= Open;
			GlobalEventManager.Events.requestPlayerRevive -= Close;
			GlobalEventManager.Events.currencyChanged -= OnCurrencyChanged;
			return true;
		}
		
		return false;
	}

	public override void ConstructAvailableStates ()
	{
		videoState = new PullRewardVideoState (this);
	}
	
	public override void InitializeStateStack (){
		// The capacity is one because the video polling state is the only state this panel pushes.
		_stateStack = new System.Collections.Generic.List<IState>(1);
	}

	/// <summary>Open the Revive screen.</summary>
	public override void Open (){
		Initialize();
		// Setup runs before base.Open, so the labels and the revive listener are already set when
		// the panel appears.
		Setup ();
		base.Open ();
		GlobalEventManager.Events.requestHUDToggle.Invoke (false);
	}
	
	/// <summary>Closes the screen for revive.</summary>
	public override void Close (){
		base.Close ();
		GlobalEventManager.Events.requestHUDToggle.Invoke (true);
	}

	private void Setup(){
		if (AdsProvider.instance.HasVideo ()) {
			// With a video ready, polling is not needed, so the state is removed in case an
			// earlier opening pushed it.
			RemoveState (videoState);
			Setup (Type.Video);
		} else {
			AddState (videoState);
			Setup (Type.Gems);
		}
	}
	
	public void Setup (Type type){
		// Setup runs on every opening and every gem change. Without this clear, one press would
		// run the video and gem handlers together, or run one of them repeatedly.
		buttonRevive.onClick.RemoveAllListeners ();
		switch (type){
		case Type.None:
			break;
		case Type.Video:
			buttonRevive.onClick.AddListener (OnClickVideo);
			labelRevive.text = Locales.get ("Watch");
			labelSubtitle.text = Locales.get ("Watch video for free revive!");
			labelTitle.text = Locales.get ("Video Revive!");
			iconRevive.sprite = UIResourceManager.Resources.shopItems["remove_ads"];
			break;
		case Type.Gems:
			buttonRevive.onClick.AddListener (OnClickGems);
			// Example: a price of 50 with 30 gems reads 50 / 30 in red; with 80 gems it reads 50 /
			// 80 in white.
			labelRevive.text = Definitions.game.revivePrice.ToString () + " / " + PersistantData.Data.gems.ToString ();
			labelRevive.color = Definitions.game.revivePrice > PersistantData.Data.gems ? Color.red : Color.white;
			labelSubtitle.text = Locales.get ("Revive for " + Definitions.game.revivePrice.ToString () + " gems!");
			labelTitle.text = Locales.get ("Revive for Gems!");
			iconRevive.sprite = UIResourceManager.Resources.ui["gems"];
			break;
		default:
			throw new ArgumentOutOfRangeException ();
		}
	}
	
	private void OnClickVideo (){
		// Both ad callbacks are attached on each click, and each handler detaches both, so later
		// clicks do not stack handlers.
		AdsProvider.instance.onVideoFailedToDisplay += OnRewardVideoFail;
		AdsProvider.instance.onVideoRewarded += OnRewardVideoSuccess;
		GlobalEventManager.Events.requestDialog.Invoke ("Playing Video...", DialogView.Type.Block, null);
		AdsProvider.instance.ShowVideo (string.Empty);
	}
	
	private void OnRewardVideoSuccess (){
		GlobalEventManager.Events.requestDialogRemoval.Invoke ();
		AdsProvider.instance.onVideoFailedToDisplay -= OnRewardVideoFail;
		AdsProvider.instance.onVideoRewarded -= OnRewardVideoSuccess;
		Close ();
		GlobalEventManager.Events.requestPlayerRevive.Invoke ();
		GlobalEventManager.Events.requestNotification.Invoke ("You have revived!", UIResourceManager.Resources.ui["frenzy"], 0f);
	}
	
	private void OnRewardVideoFail (){
		GlobalEventManager.Events.requestDialogRemoval.Invoke ();
		// On failure the panel stays open with the same offer, so the player can try again or
		// choose another way.
		GlobalEventManager.Events.requestNotification.Invoke ("Show Video Failed", UIResourceManager.Resources.ui["notificationIcon32"], 0f);
		AdsProvider.instance.onVideoFailedToDisplay -= OnRewardVideoFail;
		AdsProvider.instance.onVideoRewarded -= OnRewardVideoSuccess;
	}
	
	private void OnClickGems (){
		// The purchase itself is resolved by the shop controller. This panel closes if that leads
		// to a requestPlayerRevive event.
		ShopController.ResolveRevivePurchase ();
	}
	
	private void OnClickCancel (){
		Close ();
        GlobalEventManager.Events.requestObjectiveScreen.Invoke (ObjectiveScreenView.State.Death);
    }
	
	public void OnMaskClick (BaseEventData data){
	}
	
	private void OnCurrencyChanged (CurrencyType type, int amount){
		if (type == CurrencyType.Hard) {
			// Only gem (hard currency) changes rebuild the offer, so the price label follows the
			// balance. Setup needs the states, which may not be built while the screen was never opened.
			Initialize ();
			Setup ();
		}
	}
}
