using UnityEngine.EventSystems;

/// <summary>Inherits from <see cref="HUDButtonView"/> for HUD related actions.</summary>
public class ResumeButtonView : HUDButtonView{
	public override void OnPointerDown(BaseEventData eventData){
		base.OnPointerDown(eventData);
		// The base press handling runs before resume is requested.
		GlobalEventManager.Events.requestGameResume.Invoke();
	}
}
