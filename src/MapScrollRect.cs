/*
 * A ScrollRect that also raises mapDragStarted whenever the user begins dragging it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapScrollRect : ScrollRect 
{
	public override void OnBeginDrag (PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);

		GlobalEventManager.Events.mapDragStarted();
	}
}
