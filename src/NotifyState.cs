/*
 * Times a NotificationView's display in unscaled seconds, optionally filling its progress image
 * toward _progressTarget. UpdateState reports true once the timer reaches zero, and ExitState
 * closes the view.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class NotifyState : StateObject<NotificationView> {
    private float _timer;
    private float _duration;

    public NotifyState() {
        InitializeState();
    }

    public NotifyState(NotificationView co) {
        _controlledObject = co;
        InitializeState();
    }

    /// <summary>
    /// Both constructors call this, so every instance gets the update flag set.
    /// </summary>
    public override void InitializeState() {
        _hasUpdate = true;
    }

    public override void EnterState() {
        _controlledObject.state = NotificationView.State.Active;
        _duration = _controlledObject.duration;
        _timer = _duration;
    }

    public override bool UpdateState() {
        _timer -= Time.unscaledDeltaTime;
        // Clamping keeps progress from going past 1 on the final frame.
        if(_timer < 0f) {
            _timer = 0f;
        }
        if(_controlledObject.animateProgress) {
            float progress = 1f - _timer / _duration;
            // The 1.33 factor makes the fill reach its target at about three quarters of the
            // duration; Mathf.Lerp clamps t, so it then holds there. With duration 2 and timer
            // 0.5, progress is 0.75 and t is about 0.9975.
            _controlledObject.progress.fillAmount = Mathf.Lerp(0,_controlledObject._progressTarget,progress*1.33f);
        }        
        if (_timer <= 0f) {
            return true;
        }
        return false;
    }

    public override void ExitState() {
        _controlledObject.Close();
    }
}
