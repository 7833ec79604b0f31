/*
 * Shop list card that shows one ShopItemDefinition and forwards its clicks. Define stores the
 * definition, and RefreshLabels fills in the name, stats, level, price and state. Buying works
 * only while state is Active; it raises requestBuy and then refreshes the card. Clicking the card
 * raises shopCardSelected with the definition.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class ShopCard : MonoBehaviour, ISubscribable {
	protected bool _isSubscribed;
	[System.Flags] public enum State {
		None = 0,
		Active = 0x0001,
		Inactive = 0x0002,
		/// <summary>
		/// RefreshLabels compares these as integers: it keeps the larger of two states, and
		/// anything above Active is drawn as unavailable.
		/// </summary>
		Locked = 0x0003
	}

	[Header("Level")]
	public Text itemLevel;
	public Image levelContainer;

	[Header("Description")]
	public Text itemName;
	[Header("Description")]
	public Text itemDescription;
	[Header("Description")]
	public Text itemStats;
	public Button selector;

	[Header("Buy")]
	public Button buttonBuy;
	public Text labelBuy;
	public Image iconCurrency;

	[Header("Misc")]
	private ShopItemDefinition _definition;

	public State state = State.None;
	public RectTransform selfTransform;
	public Image selfImage;
	private bool _isLocked;

	public Image icon;

	[Header("Lock")]
	public Image lockIcon;


	public bool Subscribe ()
	{
		if (!_isSubscribed) {
			// Subscribe to events
			buttonBuy.onClick.AddListener(OnBuyClicked);
			selector.onClick.AddListener(OnCardSelected);

			_isSubscribed = true;
			return true;
		}
		return false;
	}

	public bool Unsubscribe ()
	{
		if (_isSubscribed) {
			// Unsubscribe from events
			buttonBuy.onClick.RemoveAllListeners();
			selector.onClick.RemoveAllListeners();

			_isSubscribed = false;
			return true;
		}
		return false;
	}

	public bool isSubscribed {
		get {
			return _isSubscribed;
		}
	}

	protected virtual void OnDestroy() {
		Unsubscribe();
	}

	public ShopItemDefinition definition
	{
		get
		{
			return _definition;
		}
	}

	public string id
	{
		get
		{
			if (_definition != null) return _definition.id;
			return string.Empty;
		}
	}

	void Awake()
	{
		// These overwrite any inspector references with components on the card's own object,
		// before Start subscribes to selector.
		selfTransform = GetComponent<RectTransform> ();
		selector = GetComponent<Button>();
		selfImage = GetComponent<Image> ();
	}

	void Start()
	{
		Subscribe ();
	}

	public ShopCard Define(ShopItemDefinition definition)
	{
		_definition = definition;
		RefreshLabels ();
		return this;
	}

	void RefreshLabels()
	{
		if (_definition == null)
			return;

		state = ShopController.ResolveState(_definition);
		State stateStat = State.None;
		if (icon) {
			icon.sprite = UIResourceManager.Resources.shopItems[_definition.icon];
		}
		if (itemStats) {
			itemStats.text = ShopController.ResolveStats(_definition, out stateStat);
		}
		// The larger integer wins: Active (1) from ResolveState and Inactive (2) from ResolveStats
		// give Inactive.
		state = (State)Mathf.Max((int)state, (int)stateStat);
		if (itemName)
			itemName.text = Locales.get (_definition.title);
		if (itemDescription)
			itemDescription.text = Locales.get(_definition.description);
		if (_definition.category == ShopCategory.Weapons
			|| _definition.category == ShopCategory.Powers
			|| _definition.category == ShopCategory.Costumes
		) {
			if (levelContainer) {
				levelContainer.gameObject.SetActive(true);
			}
			// Shows one more than the first content's value, so a value of 0 displays 1.
			if (itemLevel)
				itemLevel.text = (_definition.itemContents[0].value + 1).ToString();
		}else if (levelContainer) {
			levelContainer.gameObject.SetActive(false);
		}
		if (labelBuy) {
			if (_definition.currencyType == CurrencyType.Real) {
				labelBuy.text = _definition.localizedPrice;
				if (iconCurrency) {
					iconCurrency.gameObject.SetActive(false);
				}
			}else {
				if (iconCurrency) {
					iconCurrency.gameObject.SetActive(true);
					iconCurrency.sprite = _definition.currencyType == CurrencyType.Soft ? UIResourceManager.Resources.ui["coin_shadow"] : UIResourceManager.Resources.ui["gems"];
				}
				// A positive cost shows as a number; zero or a negative cost shows Get with the
				// negated cost, e.g. -50 gives Get 50.
				labelBuy.text = _definition.cost > 0 ? _definition.cost.ToString() : Locales.get("Get") + " " + -_definition.cost;
			}
		}
		// Inactive and Locked both get the red button and the inactive icon material.
		if (state > State.Active)
		{
			labelBuy.color = Color.white;
			buttonBuy.image.sprite = UIResourceManager.Resources.ui["button_default_red"];
			icon.material = UIResourceManager.Resources.inactiveMaterial;

			// When the owned weapon or power is already at the level named by this item's first
			// content, the stats text moves into the buy label and the stats field is cleared.
			if (((definition.category == ShopCategory.Weapons 
			      && PersistantData.Data.weapons [definition.itemContents [0].target].level == 
			      definition.itemContents [0].value) ||
			     (definition.category == ShopCategory.Powers 
			      && PersistantData.Data.powers [definition.itemContents [0].target].level == 
			      definition.itemContents [0].value)))
			{
				labelBuy.text = itemStats.text;
				itemStats.text = string.Empty;
			}
		}
	}

	public bool isLocked
	{
		get
		{
			return _isLocked;
		}
		set
		{
			_isLocked = value;
			lockIcon.gameObject.SetActive (value);
		}
	}

	public void OnBuyClicked()
	{
		// Any state but Active, or a missing definition, only plays the cancel sound.
		if (_definition != null && state == State.Active)
		{
			GlobalEventManager.Events.requestBuy(_definition);
			// Rebuilt at once from current data after the buy request.
			RefreshLabels();
		}else {
			Audio.play("Cancel");
		}
	}

	public void OnCardSelected()
	{
		GlobalEventManager.Events.shopCardSelected(_definition);
	}

}
