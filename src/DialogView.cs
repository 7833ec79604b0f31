using PofyTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message box: shows each requestDialog (a newer request replaces the one shown) until
/// requestDialogRemoval or a button press. Block shows no button, Confirm an OK button, Cancel OK
/// and Cancel; OK closes the box, then runs the request's onConfirm.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class DialogView : StateableActor {
	public enum Type { Block, Cancel, Confirm }

	public Text message;
	public Button buttonConfirm;
	public Button buttonCancel;

	CanvasGroup _canvasGroup;
	VoidDelegate _onConfirm;

	public override bool Initialize() {
		if (!base.Initialize()) return false;
		_canvasGroup = GetComponent<CanvasGroup>();
		Close();
		return true;
	}

	public override bool Subscribe() {
		if (base.Subscribe()) {
			GlobalEventManager.Events.requestDialog += OnDialogRequest;
			GlobalEventManager.Events.requestDialogRemoval += Close;
			buttonConfirm.onClick.AddListener(OnConfirm);
			buttonCancel.onClick.AddListener(Close);
			return true;
		}
		return false;
	}

	public override bool Unsubscribe() {
		if (base.Unsubscribe()) {
			GlobalEventManager.Events.requestDialog -= OnDialogRequest;
			GlobalEventManager.Events.requestDialogRemoval -= Close;
			buttonConfirm.onClick.RemoveListener(OnConfirm);
			buttonCancel.onClick.RemoveListener(Close);
			return true;
		}
		return false;
	}

	void OnDialogRequest(string text, Type type, VoidDelegate onConfirm) {
		message.text = text;
		_onConfirm = onConfirm;
		buttonConfirm.gameObject.SetActive(type != Type.Block);
		buttonCancel.gameObject.SetActive(type == Type.Cancel);
		Display(true);
	}

	void OnConfirm() {
		VoidDelegate onConfirm = _onConfirm;
		Close();
		if (onConfirm != null) onConfirm();
	}

	void Close() {
		Display(false);
	}

	void Display(bool show) {
		_canvasGroup.alpha = show ? 1f : 0f;
		_canvasGroup.blocksRaycasts = show;
		DialogService.IsDialogShowing = show;
	}
}
