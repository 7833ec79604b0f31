using PofyTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A HUD button pressed through the EventTrigger on its object: pointer down presses it and pulses
/// its visual, and it stays clicked until pointer up. Subclasses add the action to the handlers.
/// </summary>
[RequireComponent(typeof(EventTrigger))]
public class HUDButtonView : StateableActor {
	public Image icon;
	/// <summary>The button's face; its transform is the visual that pulses and holds the Cooldown child.</summary>
	public Image visualImage;
	public AnimationCurve pulseCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

	protected Transform _visual;
	protected bool _isClicked;
	HUDButtonPulseState _pulseState;

	public Transform visual { get { return _visual; } }

	public override bool Initialize() {
		if (!base.Initialize()) return false;
		_visual = visualImage.transform;
		EventTrigger trigger = GetComponent<EventTrigger>();
		trigger.AddEventTriggerListener(EventTriggerType.PointerDown, OnPointerDown);
		trigger.AddEventTriggerListener(EventTriggerType.PointerUp, OnPointerUp);
		trigger.AddEventTriggerListener(EventTriggerType.PointerEnter, OnPointerEnter);
		return true;
	}

	public override void ConstructAvailableStates() {
		_pulseState = new HUDButtonPulseState(this, pulseCurve);
	}

	public virtual void OnPointerDown(BaseEventData eventData) {
		_isClicked = true;
		AddState(_pulseState);
	}

	public virtual void OnPointerUp(BaseEventData eventData) {
		_isClicked = false;
	}

	/// <summary>The plain button ignores a pointer sliding onto it; subclasses may treat it as a press.</summary>
	public virtual void OnPointerEnter(BaseEventData eventData) {
	}
}
