using PofyTools;
using UnityEngine.UI;

/// <summary>
/// Shows a level's story (the text its id stands for) until the close button is pressed, then
/// raises storyClosed.
/// </summary>
public class StoryReader : Panel {
	public Text text;
	public Button buttonClose;

	public void PlayStory(string storyID) {
		text.text = Locales.get(storyID);
		Open();
	}

	public override void Close() {
		base.Close();
		GlobalEventManager.Events.storyClosed();
	}

	public override bool Subscribe() {
		if (base.Subscribe()) {
			buttonClose.onClick.AddListener(Close);
			return true;
		}
		return false;
	}

	public override bool Unsubscribe() {
		if (base.Unsubscribe()) {
			buttonClose.onClick.RemoveListener(Close);
			return true;
		}
		return false;
	}
}
