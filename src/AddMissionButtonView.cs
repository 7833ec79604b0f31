/*
 * Debug button that asks the mission controller to add a new mission, passing an empty string.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class AddMissionButtonView : ButtonView
{
    protected override void Awake ()
    {
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
       MissionController.instance.AddNewMission(string.Empty);
    }
}
