using UnityEngine.EventSystems;

/// <summary>Inherits from <see cref="HUDButtonView"/> for HUD related actions.</summary>
public class BackToShopButtonView : HUDButtonView{
	public override void OnPointerDown(BaseEventData eventData){
		base.OnPointerDown(eventData);
		// The HUD asks through the dialog before it leaves the level.
		GlobalEventManager.Events.requestBackToShop.Invoke();
	}
}
