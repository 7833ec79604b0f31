/*
 * Plays a short scale pulse on a HUD button's visual. Entering starts a countdown, each update
 * scales the visual by the curve, and exiting restores unit scale.
 */
using DortadexTools;
using UnityEngine;

public class HUDButtonPulseState : StateObject<HUDButtonView> {

	#region Member Variables

	float _timer;

	public AnimationCurve curve;
	public float maxScale = 0.2f;
	public float duration = 0.3f;

	#endregion


	#region Ctor

	public HUDButtonPulseState() {
		_hasUpdate = true;
		InitializeState();
	}

	public HUDButtonPulseState( HUDButtonView controlledObject, AnimationCurve curve ) {
		_controlledObject = controlledObject;
		_hasUpdate = true;
		this.curve = curve;
		InitializeState();
	}

	#endregion


	#region Overrides

	public override void EnterState() {
		_timer = duration;
		_controlledObject.visual.localScale = Vector3.one;
	}

	public override bool UpdateState() {
		// Unscaled time keeps the pulse running while the game's time scale is zero.
		_timer -= Time.unscaledDeltaTime;
		if( _timer < 0 )
			_timer = 0;

		// With duration 0.3, after 0.15 s the timer is 0.15 and t is 0.5, so the scale becomes 1 +
		// curve(0.5) × 0.2.
		float t = 1 - _timer / duration;
		float offset = curve.Evaluate( t ) * maxScale;
		_controlledObject.visual.localScale = Vector3.one * ( 1 + offset );

		// Returns true only after the frame that applied the scale for t = 1.
		if( _timer <= 0 )
			return true;

		return false;
	}

	public override void ExitState() {
		_controlledObject.visual.localScale = Vector3.one;
	}
	#endregion
}
