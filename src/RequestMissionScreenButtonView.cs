/*
 * A button that opens the mission view, or shows a dialog when no missions exist. It carries a
 * badge counting completed missions, which is refreshed at Start and on every mission added,
 * removed or completed event.
 */
using PofyTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A <see cref="RequestMissionScreenButtonView"/> for viewing available missions in the game.</summary>
public class RequestMissionScreenButtonView : PofyTools.ButtonView{
	public Image imageNotification;
	public Text labelNotification;

	protected override void Start() {
		base.Start();
		Refresh();
	}

	public void Refresh(){
		// Having no completed missions hides the badge and skips the tutorial check entirely.
		if(MissionController.instance.completedMissions.Count == 0) {
			imageNotification.gameObject.SetActive(false);
		}else {
			imageNotification.gameObject.SetActive(true);
			labelNotification.text = MissionController.instance.completedMissions.Count.ToString();
			// If the mission tutorial step is not yet recorded, it is requested at once. It is
			// queued instead while a dialog or the campaign view is showing.
			if (!PersistantData.Data.tutorialSteps.Has (TutorialStep.Mission)) {
				if (!DialogService.IsDialogShowing && !CampaignController.IsViewShowing) {
					GlobalEventManager.Events.requestTutorialStep.Invoke (TutorialStep.Mission);			
				} else {
					GlobalEventManager.Events.requestTutorialStepQueue.Invoke (TutorialStep.Mission);
				}
			}
		}
	}

	/// <summary>gives <see cref="RequestMissionScreenButtonView"/> the subscribe behaviour.</summary>
	public override bool Subscribe (){
		if (base.Subscribe ()){
			GlobalEventManager.Events.missionRemoved += OnMissionDataEvent;
			GlobalEventManager.Events.missionAdded += OnMissionDataEvent;
			GlobalEventManager.Events.missionCompleted += OnMissionDataEvent;
			return true;
		}
		
		return false;
	}
	
	/// <summary>gives <see cref="RequestMissionScreenButtonView"/> the unsubscribe behaviour.</summary>
	public override bool Unsubscribe (){
		if (base.Unsubscribe ()){
			GlobalEventManager.Events.missionRemoved -= OnMissionDataEvent;
			GlobalEventManager.Events.missionAdded -= OnMissionDataEvent;
			GlobalEventManager.Events.missionCompleted -= OnMissionDataEvent;
			return true;
		}
		
		return false;
	}

	protected override void OnClick (){
		// This checks all missions, while the badge counts only the completed ones.
		if (MissionController.instance.allMissions.Count == 0) {
			GlobalEventManager.Events.requestDialog.Invoke ("There are no missions available.", DialogView.Type.Confirm, null);
		} else {
			GlobalEventManager.Events.requestMissionView.Invoke ();
		}
	}

	private void OnMissionDataEvent(PersistantData.MissionData data){
		Refresh ();
	}
}
