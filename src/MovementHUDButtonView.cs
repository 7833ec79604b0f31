using UnityEngine;
using UnityEngine.EventSystems;
using PofyTools;

/// <summary>
/// Sends one movement request on press, then keeps sending while detectHoldState is on the state
/// stack, so holding the button keeps moving.
/// </summary>
public class MovementButtonView : HUDButtonView {
    public Movement movement;

    public DetectHoldState detectHoldState;

    public bool isClicked { get { return _isClicked; } }

    public override void OnPointerDown(BaseEventData eventData) {
        base.OnPointerDown(eventData);
        // The state is added before the first request so the repeat starts on the frame after the
        // press.
        AddState(detectHoldState);
        GlobalEventManager.Events.requestMovement(movement);
    }

    public override void OnPointerUp(BaseEventData eventData) {
        base.OnPointerUp(eventData);
        RemoveState(detectHoldState);
    }

    /// <summary>
    /// With mouse button 0 already down, sliding onto this button counts as a press, so movement
    /// can switch without lifting. Slid on from another movement button, it takes over that
    /// button's press, and the release that the event system sends to the pressed object.
    /// </summary>
    public override void OnPointerEnter(BaseEventData eventData) {
        if (Input.GetMouseButton(0)) {
            PointerEventData pointer = eventData as PointerEventData;
            MovementButtonView from = pointer != null && pointer.pointerPress ? pointer.pointerPress.GetComponent<MovementButtonView>() : null;
            if (from) {
                from.OnPointerUp(eventData);
                pointer.pointerPress = gameObject;
            }
            OnPointerDown(eventData);
        }
    }

    private void DetectHold() {
        if (_isClicked) {
            GlobalEventManager.Events.requestMovement(movement);
        }
    }

    public override void ConstructAvailableStates() {
        base.ConstructAvailableStates();
        detectHoldState = new DetectHoldState(this);
    }

    public override void InitializeStateStack() {
            // Room for two states on the stack.
            _stateStack = new System.Collections.Generic.List<IState>(2);
    }
}

public class DetectHoldState : StateObject<MovementButtonView> {
    public DetectHoldState() {
        // Setup update
        _hasUpdate = true;
        // Initialize
        InitializeState();
    }

    public DetectHoldState(MovementButtonView controlledObject) {
        // Setup controlled object
        _controlledObject = controlledObject;
        // Setup update
        _hasUpdate = true;
        // Initialize
        InitializeState();
    }

    /// <summary>
    /// Repeats the press request every frame while isClicked holds.
    /// </summary>
    public override bool LateUpdateState() {
        if (_controlledObject.isClicked) {
            GlobalEventManager.Events.requestMovement(_controlledObject.movement);
        }
        return false;
    }
}
