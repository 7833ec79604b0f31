/*
 * Shows promoted shop items as cards in a scroll view. Each promotion request opens the panel,
 * emptying it first if it was hidden; it records whether the cards link to the shop and adds the
 * item once. Selecting a card closes the panel. Buying an item with unlock, upgrade or like
 * contents drops it from the list and rebuilds the cards, and the panel closes when none remain.
 */
using System;
using PofyTools;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>A panel showing promoted shop items as <see cref="ShopCard"/>s.</summary>
public class PromotionView : Panel{
	public UnityEngine.Sprite[] availableBackgrounds;

	public ScrollRect scrollRect;	//for accessing the content field
	public ShopCard cardPrefab;
	public Button closeButton;

	public bool useRandomSprites;
	/// <summary>
	/// Sets whether the card selectors are interactable. It comes from the latest request and
	/// applies to every card built afterwards, including cards rebuilt by Refresh.
	/// </summary>
	private bool _lastLinkState;

	/// <summary>
	/// Holds the index of the last background handed out, so that consecutive cards differ. It is
	/// -1 until the first pick.
	/// </summary>
	private float _lastIndex = -1;

	private System.Collections.Generic.List <ShopItemDefinition> _list = new System.Collections.Generic.List<ShopItemDefinition>();

	protected override void Awake (){
		base.Awake ();

		if (scrollRect == null) {
			scrollRect = GetComponentInChildren<ScrollRect>(true);
		}
	}

	/// <summary>gives <see cref="Panel"/> the subscribe behaviour.</summary>
	public override bool Subscribe(){
		if(base.Subscribe()){
			GlobalEventManager.Events.requestPromotion += OnPromotionRequest;
			GlobalEventManager.Events.shopCardSelected += OnShopCardSelected;
			GlobalEventManager.Events.itemPurchased += OnItemPurchased;
			closeButton.onClick.AddListener(Close);
			return true;
		}
		
		return false;
	}
	
	/// <summary>gives <see cref="Panel"/> the unsubscribe behaviour.</summary>
	public override bool Unsubscribe(){
		if(base.Unsubscribe()){
			GlobalEventManager.Events.requestPromotion -= OnPromotionRequest;
			GlobalEventManager.Events.shopCardSelected -= OnShopCardSelected;
			GlobalEventManager.Events.itemPurchased -= OnItemPurchased;
			closeButton.onClick.RemoveAllListeners();
			return true;
		}
		
		return false;
	}

	public Sprite GetRandomSprite (){
		int randomIndex = 0;
		// With a single background the loop is skipped and index 0 is reused. With several, the
		// code draws again until the index differs from the last one. Example: with 3 backgrounds
		// and a last index of 1, any draw of 1 is rejected until 0 or 2 comes up.
		if (availableBackgrounds.Length > 1) {
			do {
				randomIndex = Random.Range (0, availableBackgrounds.Length);
			} while (randomIndex == _lastIndex);
		}
		_lastIndex = randomIndex;
		return availableBackgrounds [randomIndex];
	}

	/// <summary>Destroys all children of the scrollRect's content.</summary>
	private void ClearView(){
		scrollRect.content.ClearChildren ();
		_list.Clear ();
	}

	///<summary>Add a card to the screen in the view</summary>
	private void AddCard(ShopItemDefinition item){
		ShopCard card = Instantiate (cardPrefab);
		card.Define (item);
		card.selfTransform.SetParent (scrollRect.content);
		card.selfTransform.localPosition = Vector3.zero;
		card.selfTransform.localScale = Vector3.one;
		if (useRandomSprites) {
			card.selfImage.sprite = GetRandomSprite ();
		}
		card.selector.interactable = _lastLinkState;
	}

	/// <summary>Rebuilds the cards from the list, closing the view when it is empty.</summary>
	private void Refresh(){
		scrollRect.content.ClearChildren ();
		if (_list.Count == 0){
			Close();
		}
		foreach (var item in _list) {
			AddCard (item);
		}
	}

	private void OnPromotionRequest (ShopItemDefinition item, bool linkToShop){
		// A hidden panel still holds the cards from its last showing, so they are cleared before
		// it reopens.
		if (!gameObject.activeInHierarchy) {
			ClearView ();
			gameObject.SetActive (true);
		}
		_lastLinkState = linkToShop;
		// A repeated request for the same item only updates the link state and never adds a second
		// card.
		if (!_list.Contains(item)) {
			_list.Add (item);
			AddCard (item);
		}
	}

	private void OnShopCardSelected (ShopItemDefinition item){
		Close ();
	}

	private void OnItemPurchased(ShopItemDefinition itemDefinition){
		int index = _list.IndexOf (itemDefinition);
		if (index != -1) {
			var currentDefinition = _list[index];
			// Only items whose contents include one of these actions leave the list. Other items
			// stay, yet the cards are rebuilt either way.
			foreach (ShopItemDefinition.ItemContent content in currentDefinition.itemContents) {
				if (content.action == ShopItemDefinition.ItemContent.Action.UNLOCK_WEAPON ||
				    content.action == ShopItemDefinition.ItemContent.Action.UPGRADE_WEAPON ||
				    content.action == ShopItemDefinition.ItemContent.Action.UNLOCK_POWER ||
				    content.action == ShopItemDefinition.ItemContent.Action.UPGRADE_POWER ||
				    content.action == ShopItemDefinition.ItemContent.Action.UNLOCK_COSTUME ||
				    content.action == ShopItemDefinition.ItemContent.Action.UNLOCK_HARD_MODE ||
				    content.action == ShopItemDefinition.ItemContent.Action.FB_LIKE){
					_list.RemoveAt (index);
					break;
				}
			}
			Refresh ();
		}
	}
}
