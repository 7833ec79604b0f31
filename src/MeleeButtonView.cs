/*
 * A cooldown button that requests a melee attack when pressed while its cooldown allows it. It
 * reads the cooldown from meleeCooldownChanged, and while the button is held it keeps attacking by
 * retrying the press on each cooldown change.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MeleeButtonView : HUDCooldownButtonView {

	public override void OnPointerDown (BaseEventData eventData)
	{
		// While cooldown exceeds activationRequirements the press is ignored entirely, including
		// the base handling.
		if (cooldown <= activationRequirements)
		{
			base.OnPointerDown (eventData);
			
			GlobalEventManager.Events.requestMeleeAttack();
		}
	}
	
	public override void OnCooldownChanged (float cooldown)
	{
		if (_isClicked)
		{
			OnPointerDown(null);
		}
	}

	protected void OnMeleeCooldownChanged (float cooldown)
	{
		this.cooldown = cooldown;
	}

	#region ISubscribable implementation
	
	public override bool Subscribe ()
	{
		if (base.Subscribe ())
		{
			GlobalEventManager.Events.meleeCooldownChanged += OnMeleeCooldownChanged;
			
			return true;
		}
		
		return false;
	}

	public override bool Unsubscribe ()
	{
		if (base.Unsubscribe ())
		{
			GlobalEventManager.Events.meleeCooldownChanged -= OnMeleeCooldownChanged;
			
			return true;
		}
		
		return false;
	}
	#endregion
}
