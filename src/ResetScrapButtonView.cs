/// <summary>
/// A button that is hidden at Awake. When clicked, it sets every costume's scrap count to zero,
/// shows a notification and requests the shop's costume category.
/// </summary>
public class ResetScrapButtonView : PofyTools.ButtonView{
	protected override void Awake (){
		//for releases this will remain hiden
		gameObject.SetActive (false);
	}

	protected override void OnClick (){
		foreach(var x in PersistantData.Data.costumes){
			x.Value.scraps = 0;
		}

		GlobalEventManager.Events.requestNotification.Invoke ("Thank you for Recycling!", UIResourceManager.Resources.ui ["scrap_jane"], 0);
		GlobalEventManager.Events.requestShopCategory.Invoke (ShopCategory.Costumes);
	}
}
