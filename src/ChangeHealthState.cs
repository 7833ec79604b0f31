/*
 * Animates the HUD health bar fill from its current fill to targetValue over duration seconds of
 * scaled time, and turns the bar white while it moves and red on exit.
 */
using UnityEngine;
using PofyTools;

public class ChangeHealthState : StateObject<HUDController> 
{
	float _startValue;
	public float targetValue;
	float _timer;
	public float duration = 0.5f;

	public ChangeHealthState()
	{
		_hasUpdate = true;
		InitializeState();
	}

	public ChangeHealthState(HUDController controlledObject)
	{
		_controlledObject = controlledObject;
		
		_hasUpdate = true;
		InitializeState();
	}
	
	public override void EnterState()
	{
		// Starts from the bar's current fill, so an interrupted animation continues smoothly from
		// wherever the bar was left.
		_startValue = _controlledObject.healthBar.fillAmount;
        _controlledObject.healthBar.color = Color.white;
		_timer = duration;
	}
	
	public override bool UpdateState()
	{
		_timer -= Time.deltaTime;
		if (_timer < 0f) _timer = 0f;
		
		// p runs from 0 to 1 as the timer drains. For example, with duration 0.5 and 0.25 s
		// elapsed, p is 0.5 and the fill sits halfway between the start and the target.
		float p = 1f - (_timer / duration);
		
		_controlledObject.healthBar.fillAmount = Mathf.Lerp(_startValue, targetValue, p);
		
		if (_timer <= 0f)
			return true;
		
		return false;
	}
	
	public override void ExitState()
	{
        _controlledObject.healthBar.fillAmount = targetValue;
	    _controlledObject.healthBar.color = Color.red;
	}
}
