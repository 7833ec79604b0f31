/*
 * A HUD button for one power. AssignData stores the power data, hides the countdown label, builds
 * the button's CooldownState and sets the icon from the definition id. A press is accepted only
 * while the cooldown is within the activation requirement; it then pushes that cooldown state and
 * requests use of the power.
 */
using PofyTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Inherits from <see cref="HUDCooldownButtonView"/> for HUD related actions.</summary>
public class PowerButtonView : HUDCooldownButtonView{
	public Text count;
	public PersistantData.PowerData _data;
	private CooldownState cooldownState;

	public override void OnPointerDown(BaseEventData eventData){
		if(cooldown <= activationRequirements){
			base.OnPointerDown(eventData);
			AddState(cooldownState);
			GlobalEventManager.Events.requestPowerUse.Invoke(_data);
		}
	}

	public override void OnCooldownChanged(float cooldown){
		if(_isClicked){
			// While the button is held, each cooldown change retries the press, so the power fires
			// once the check in OnPointerDown passes.
			OnPointerDown(null);
		}
	}

	public void AssignData(PersistantData.PowerData data){
		_data = data;
		count.gameObject.SetActive(false);
		cooldownState = new CooldownState(this);
		Define(_data.definition);
	}

	public void Define(PowerDefinition definition){
		icon.sprite = UIResourceManager.Resources.ui[definition.id];
	}

	public override void InitializeStateStack (){
		_stateStack = new System.Collections.Generic.List<IState>(2);
	}
}
