/*
 * HUD button that, after the base pointer-down handling, requests a game pause.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PofyTools;

public class PauseButtonView : HUDButtonView {
    public override void OnPointerDown(BaseEventData eventData) {
        base.OnPointerDown(eventData);
        GlobalEventManager.Events.requestGamePause();
    }
}
