using UnityEngine;

/// <summary>
/// The campaign map: choosing a location makes it the selected one, raises locationSelected and
/// opens the location's view over the map until CloseView. Coming back to shop, the map opens the shop.
/// </summary>
public class CampaignController : MonoBehaviour {
	static CampaignController _current;

	public GameObject view;

	/// <summary>True while a location's view is open on the loaded map.</summary>
	public static bool IsViewShowing { get { return _current != null && _current.view.activeSelf; } }

	void Awake() {
		_current = this;
	}

	void Start() {
		GlobalEventManager.Events.mapLoaded();
		// A retry (Level.restart) comes back through the map, which loads the level again.
		if (Level.do_restart) Campaign.LoadLevel(Campaign.instance.currentLevel);
		// Back to shop (HUD or pause menu) opens the shop on the map; LevelLogic.level_complete clears the flag.
		else if (PersistantData.Data.straightToShop) GlobalEventManager.Events.requestShopCategory(ShopCategory.Weapons);
	}

	public void SelectLocation(string locationId) {
		PersistantData.Data.selectedLocation = locationId;
		GlobalEventManager.Events.locationSelected(locationId);
		view.SetActive(true);
	}

	public void CloseView() {
		view.SetActive(false);
	}
}
