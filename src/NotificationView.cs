using System.Collections.Generic;
using PofyTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows each requested notification for duration seconds, one at a time; requests made while one
/// is shown wait their turn. Progress 0 hides the bar, a positive value shows it filled that far,
/// and a negative value fills it up to its size while shown (-1: complete).
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class NotificationView : StateableActor {
	public enum State { Inactive, Active }

	public State state;
	public float duration = 2f;
	public Text message;
	public Image icon;
	public Image progress;
	public bool animateProgress;
	public float _progressTarget;

	CanvasGroup _canvasGroup;
	NotifyState _notifyState;
	readonly Queue<System.Action> _waiting = new Queue<System.Action>();

	public override bool Initialize() {
		if (!base.Initialize()) return false;
		_canvasGroup = GetComponent<CanvasGroup>();
		_canvasGroup.alpha = 0f;
		return true;
	}

	public override void ConstructAvailableStates() {
		_notifyState = new NotifyState(this);
	}

	public override bool Subscribe() {
		if (base.Subscribe()) {
			GlobalEventManager.Events.requestNotification += OnNotificationRequest;
			return true;
		}
		return false;
	}

	public override bool Unsubscribe() {
		if (base.Unsubscribe()) {
			GlobalEventManager.Events.requestNotification -= OnNotificationRequest;
			return true;
		}
		return false;
	}

	void OnNotificationRequest(string text, Sprite sprite, float value) {
		if (state == State.Active) {
			_waiting.Enqueue(() => OnNotificationRequest(text, sprite, value));
			return;
		}
		message.text = text;
		icon.sprite = sprite;
		icon.enabled = sprite != null;
		_progressTarget = Mathf.Abs(value);
		animateProgress = value < 0f;
		progress.fillAmount = animateProgress ? 0f : _progressTarget;
		progress.enabled = value != 0f;
		_canvasGroup.alpha = 1f;
		AddState(_notifyState);
	}

	/// <summary>Hides the view, then shows the next waiting notification.</summary>
	public void Close() {
		state = State.Inactive;
		_canvasGroup.alpha = 0f;
		if (_waiting.Count > 0) _waiting.Dequeue()();
	}
}
