using System.Collections.Generic;

/// <summary>
/// Shows the tutorial steps the game asks for, each once per profile: a step appears as a dialog
/// with its text (Locales key "tutorial_" + step) and is saved as done. A step queued while a
/// dialog or view is showing waits for the next Setup.
/// </summary>
public class TutorialManager
{
	static TutorialManager _main;

	public static TutorialManager main
	{
		get
		{
			if (_main == null)
				_main = new TutorialManager();
			return _main;
		}
	}

	readonly Queue<TutorialStep> _queued = new Queue<TutorialStep>();

	/// <summary>
	/// Each level calls this on Awake: takes the tutorial requests (once over all calls) and shows
	/// the steps queued so far.
	/// </summary>
	public void Setup()
	{
		GlobalEventManager.Events.requestTutorialStep -= show;
		GlobalEventManager.Events.requestTutorialStep += show;
		GlobalEventManager.Events.requestTutorialStepQueue -= _queued.Enqueue;
		GlobalEventManager.Events.requestTutorialStepQueue += _queued.Enqueue;

		while (_queued.Count > 0)
			show(_queued.Dequeue());
	}

	void show(TutorialStep step)
	{
		if (PersistantData.Data.tutorialSteps.Has(step))
			return;
		PersistantData.Data.tutorialSteps.Add(step);
		GlobalEventManager.Events.requestDialog.Invoke(Locales.get("tutorial_" + step), DialogView.Type.Confirm, null);
	}
}
