/*
 * A panel that lists every mission as a card. Subscribe wires requestMissionView to Open, and
 * wires reward and mission events to a rebuild. Each rebuild stops running coroutines, clears the
 * scroll content, and spawns one card per entry of MissionController.instance.allMissions, one
 * every 0.1 seconds. Event-driven rebuilds happen only while the panel is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DortadexTools;

public class MissionView : Panel 
{
	public Text 			labelTitle;
	public ScrollRect 		scrollRect;
	public Button			buttonClose;
	public MissionCard 		cardPrefab;

	#region ISubscribable implementation

	public override bool Subscribe ()
	{
		if (base.Subscribe())
		{
			GlobalEventManager.Events.requestMissionView += Open;
			GlobalEventManager.Events.rewardClaimed += OnMissionRewardClaimed;
			GlobalEventManager.Events.missionAdded += OnMissionDataEvent;
			GlobalEventManager.Events.missionRemoved += OnMissionDataEvent;
			GlobalEventManager.Events.missionCompleted += OnMissionDataEvent;

			buttonClose.onClick.AddListener(OnCloseClick);

			return true;
		}
		
		return false;
	}

	public override bool Unsubscribe ()
	{
		if (base.Unsubscribe())
		{
			GlobalEventManager.Events.requestMissionView -= Open;
			GlobalEventManager.Events.rewardClaimed -= OnMissionRewardClaimed;
			GlobalEventManager.Events.missionAdded -= OnMissionDataEvent;
			GlobalEventManager.Events.missionRemoved -= OnMissionDataEvent;
			GlobalEventManager.Events.missionCompleted -= OnMissionDataEvent;

			buttonClose.onClick.RemoveListener(OnCloseClick);

			return true;
		}
		
		return false;
	}
	#endregion

    public override void Open()
    {
		base.Open();
        RefreshList();
    }

    private void RefreshList()
    {
        // Stops an earlier spawning pass so it cannot add cards to the list being rebuilt.
        base.StopAllCoroutines();
		
        scrollRect.StopMovement();
        scrollRect.content.ClearChildren();

        StartCoroutine(AddMissionCards());
    }

    IEnumerator AddMissionCards()
    {
		foreach (var item in MissionController.instance.allMissions)
		{
			if (item == null)
			{
				continue;
			}

			// The card's Awake runs during Instantiate, so selfTransform is set before these lines
			// use it.
			MissionCard newCard = Instantiate(cardPrefab) as MissionCard;
			newCard.selfTransform.SetParent(scrollRect.content);
			// Reparenting keeps world scale and position, so both are reset to fit the content.
			newCard.selfTransform.localScale = Vector3.one;
			newCard.selfTransform.localPosition = Vector3.zero;

			newCard.AssignData(item);

			// WaitForSeconds uses scaled time, so spawning pauses while the time scale is zero.
			yield return new WaitForSeconds (0.1f);
		}
	}

	private void OnCloseClick()
	{
		base.StopAllCoroutines();
		
		Close();
	}

    private void OnMissionRewardClaimed(IRewardable rewardable)
    {
        // A closed panel skips the rebuild; Open rebuilds anyway.
        if (gameObject.activeInHierarchy)
        {
            RefreshList();
        }
    }

    private void OnMissionDataEvent(PersistantData.MissionData data)
    {
        if (gameObject.activeInHierarchy)
        {
            RefreshList();
        }
    }
}
