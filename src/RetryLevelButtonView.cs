using UnityEngine.EventSystems;

/// <summary>Inherits from <see cref="HUDButtonView"/> for HUD related actions.</summary>
public class RetryLevelButtonView : HUDButtonView{
	public override void OnPointerDown(BaseEventData eventData){
		base.OnPointerDown(eventData);
		// The base press handling runs before the level restart is requested.
		GlobalEventManager.Events.requestLevelRestart.Invoke();
	}
}
