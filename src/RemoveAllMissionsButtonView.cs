/*
 * Debug button that asks the mission controller to remove all current missions.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class RemoveAllMissionsButtonView : ButtonView
{
    protected override void Awake ()
    {
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
       MissionController.instance.RemoveAllMissions();
    }
}
