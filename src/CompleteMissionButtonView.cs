/*
 * Debug button that forces the mission shown on its assigned card to complete through the mission
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class CompleteMissionButtonView : ButtonView
{   
    public MissionCard card;

    protected override void Awake ()
    {
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        // The card must be assigned in the Inspector, since its data is read directly here.
        MissionController.instance.DebugCompleteMission(card._data);
    }
}
