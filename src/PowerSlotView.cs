/*
 * A UI button that broadcasts its power slot index when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerSlotView:DortadexTools.ButtonView
{
	public Image icon;
	public Text label;
	/// <summary>
	/// Stays -1 unless set, and is sent as-is on click.
	/// </summary>
	public int index=-1;
	public PowerSlotView ()
	{
	}


	protected override void OnClick ()
	{
		GlobalEventManager.Events.powerSlotSelected.Invoke (index);
	}
}
