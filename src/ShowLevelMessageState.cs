/*
 * Shows the HUD level message label while duration seconds of scaled time run down, then hides the
 * label on exit. A duration of zero or less finishes on the first update.
 */
using UnityEngine;
using PofyTools;

public class ShowLevelMessageState : StateObject<HUDController>
{
    float _timer;
    public float duration;

	public ShowLevelMessageState()
	{
		InitializeState();
	}
	public ShowLevelMessageState(HUDController co)
	{
		_controlledObject = co;
		InitializeState();
	}

	public override void InitializeState()
	{
		_hasUpdate = true;
	}

	public override void EnterState()
	{
        _timer = duration;
        _controlledObject.levelMessage.gameObject.SetActive(true);
	}

	public override bool UpdateState()
	{
		_timer -= Time.deltaTime;
		
		if (_timer <= 0f)
		    return true;

		return false;
	}
	
	public override void ExitState()
	{
        _controlledObject.levelMessage.gameObject.SetActive(false);
	}
}
