/*
 * Animates ammo indicators refilling during a reload, adding indicators as time passes until
 * magazineSize of them are shown. The HUD sets magazineSize and duration before adding this state,
 * and ExitState tops up any indicators still missing.
 */
using UnityEngine;
using PofyTools;

public class ReloadState : StateObject<HUDController>
{
	public float duration;
	float _timer;
	public float magazineSize;

	public ReloadState()
	{
		InitializeState();
	}
	public ReloadState(HUDController co)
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
	}

	public override bool UpdateState()
	{
		_timer -= Time.deltaTime;
		if (_timer < 0f) _timer = 0f;
		
		float p = 1f - (_timer / duration);
		
		// The number of indicators that should be visible scales with progress. For example, with
		// duration 2 and magazineSize 6, after 1 s p is 0.5, so 3 should be on; if the group has 1
		// child, 2 are added.
		int on = (int)(p * magazineSize);
		
		var n = on - _controlledObject.ammoIndicatorGroup.childCount;
		
		while (n > 0)
		{
			n--;
			_controlledObject.AddAmmo();
		}
		
		if (_timer <= 0f)
			return true;
		
		return false;
	}
	
	public override void ExitState()
	{
		// Fills to the full magazine even when the state ends before the timer runs out.
		// Indicators are only ever added here, never removed.
		var n = (int)magazineSize - _controlledObject.ammoIndicatorGroup.childCount;
		
		while (n > 0)
		{
			n--;
			_controlledObject.AddAmmo();
		}
	}
}
