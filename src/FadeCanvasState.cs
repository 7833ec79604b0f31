/*
 * Fades the HUD CanvasGroup alpha toward 1 when fadeIn is set, or toward 0 otherwise, over
 * duration seconds. Progress is shaped by the controller's fadeCurve, and ExitState snaps the
 * alpha to the exact target.
 */
using UnityEngine;
using PofyTools;


public class FadeCanvasState : StateObject<HUDController>
{
    float _timer;

    float _startValue;
    float _targetValue;

    public bool fadeIn = true;
    public float duration = 1f;

    public FadeCanvasState()
    {
        _hasUpdate = true;
        InitializeState();
    }

    public FadeCanvasState(HUDController controlledObject)
    {
        _controlledObject = controlledObject;
        _hasUpdate = true;
        InitializeState();
    }


    public override void EnterState()
    {
        _timer = duration;
        _targetValue = fadeIn ? 1f:0f;
        // The start alpha is clamped into [0,1], so an out-of-range alpha cannot push the lerp
        // outside the visible range.
        _startValue = Mathf.Clamp01(_controlledObject.canvasGroup.alpha);
        _timer = duration;
        _controlledObject.canvasGroup.alpha = _startValue;
    }
    
    public override bool UpdateState()
    {
        // Unscaled time keeps the fade running even when Time.timeScale is zero.
        _timer -= Time.unscaledDeltaTime;
        if (_timer < 0f) _timer = 0f;

        float p = 1f - (_timer / duration);

        // The curve maps linear progress to the lerp fraction. For example, with duration 1 and
        // 0.5 s elapsed, p is 0.5 and alpha becomes Lerp(start, target, fadeCurve(0.5)).
        float eval = _controlledObject.fadeCurve.Evaluate(p);

        _controlledObject.canvasGroup.alpha = Mathf.Lerp(_startValue, _targetValue, eval);

        if (_timer <= 0f)
            return true;

        return false;
    }

    public override void ExitState()
    {
        _controlledObject.canvasGroup.alpha = _targetValue;
    }
}
