/*
 * Counts down a power button's cooldown while this state is on the button's stack. On entry it
 * sets the duration and shows the countdown label. Each update writes the remaining seconds and
 * the 0 to 1 fraction to the button, and returns true once the timer reaches zero. On exit it
 * hides the label.
 */
using UnityEngine;
using PofyTools;

public class CooldownState : PofyTools.StateObject <PowerButtonView>{
	private float _timer;
	private float _duration;
	
	public CooldownState (){}
	public CooldownState ( PowerButtonView co ){
		_controlledObject = co;
		InitializeState ();
	}
	
	public override void InitializeState (){
		_hasUpdate = true;
		_controlledObject._data.cooldown = 0;
	}
	
	public override void EnterState (){
		// Example: a level cooldown of 10 with a buff of 0.2 gives 10 × 0.8 = 8 seconds.
		_duration = _controlledObject._data.definition.levels[_controlledObject._data.level].cooldown * (1-PlayerController.Player.powerCooldownBuffs[_controlledObject._data.id]);
		_timer = _duration;
		_controlledObject.count.gameObject.SetActive(true);
	}

	public override bool UpdateState (){
		_timer -= Time.deltaTime;

		if(_timer < 0){
			_timer = 0;
		}

		_controlledObject._data.cooldown = _timer;
		_controlledObject.cooldown = _timer / _duration;
		_controlledObject.count.text = _timer.ToString("F1");

		if(_timer <= 0){
			return true;
		}

		return false;
	}

	public override void ExitState (){
		_controlledObject.count.gameObject.SetActive(false);
	}
}
