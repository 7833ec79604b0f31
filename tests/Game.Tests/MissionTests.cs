/*
 * Checks how missions are drawn, how game events advance them and how they are claimed, from the
 * mission screen, from debug buttons or from a card. Play raises one round of every kind of
 * progress. The tests then read counts and ready flags on the mission data, which both
 * MissionController.allMissions and PersistantData.Data.missions hold. Random.InitState fixes
 * which missions are drawn, so the counts asserted hold for that seed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	/// <summary>Every kind of progress once, raised as play raises it: enough for any mission of difficulty 1.</summary>
	static void Play()
	{
		GlobalEventManager events = GlobalEventManager.Events;
		for (int i = 0; i < 5; i++) events.enemyKilled(Definitions.enemy("coyote"));
		events.enemyKilled(Definitions.enemy("bigfoot"));
		for (int i = 0; i < 3; i++) events.powerUsed("frenzy");
		// Gold is raised and lowered by the same amount, so the balance ends as it was while a
		// gain has still been made.
		PersistantData.Data.gold += 300;
		PersistantData.Data.gold -= 300;
		events.levelCompleted(Campaign.instance.levels[0]);
		for (int i = 0; i < 2; i++)
			RewardController.Rewards.ClaimReward(new LevelReward { rewardType = LevelReward.Type.COSTUME_SCRAPS, amount = 1, rewardItemId = "Jane" });
	}

	[Fact]
	public void Missions_are_drawn_progress_notify_and_are_claimed_from_the_mission_screen()
	{
		// Seed 1 fixes which missions World.Start draws.
		Random.InitState(1);
		World.Start();
		MissionController missions = MissionController.instance;
		var button = Scenes.Build<RequestMissionScreenButtonView>("Missions button");
		var view = Scenes.Build<MissionView>("Missions");
		view.Subscribe();
		// The view is subscribed to events before it is closed, so it keeps listening while
		// hidden.
		view.Close();
		object asked = null, claimed = null;
		GlobalEventManager.Events.requestTutorialStep += step => asked = step;
		GlobalEventManager.Events.rewardClaimed += rewardable => claimed = rewardable;
		World.Run(1);

		var drawn = missions.allMissions.ToList();
		// Three distinct ids are drawn, all of difficulty 1, which a single round of Play is
		// enough to complete.
		Assert.Equal(3, drawn.Select(m => m.missionId).Distinct().Count());
		Assert.All(drawn, m => Assert.Equal(1, m.missionDefinition.missionDifficulty));
		Assert.False(button.imageNotification.gameObject.activeSelf);

		Play();
		Assert.All(drawn, m => Assert.True(m.readyToCollect));
		// The button's notification label shows the number of completed missions as text.
		Assert.Equal(missions.completedMissions.Count.ToString(), button.labelNotification.text);
		// Completing a mission also asks for the Mission tutorial step and shows one of the drawn
		// titles as a notification.
		Assert.Equal(TutorialStep.Mission, asked);
		Assert.Contains(Object.FindObjectOfType<NotificationView>().message.text, drawn.Select(m => m.missionDefinition.title));
		// The last open one completing draws three more, which progress as well.
		var later = missions.allMissions.Where(m => !m.readyToCollect).ToList();
		Assert.NotEmpty(later);
		Play();
		Assert.All(later, m => Assert.True(m.readyToCollect));

		button.GetComponent<Button>().Click();
		World.Run(40);
		// Forty frames let the screen open and fill one card per mission. The count is checked
		// again after a claim removes one.
		Assert.Equal(missions.allMissions.Count, view.scrollRect.content.childCount);
		PersistantData.MissionData mission = drawn[0];
		// The card is found by its _data reference, so it is the card for this exact mission
		// object.
		view.scrollRect.content.GetComponentsInChildren<MissionCard>().Single(c => c._data == mission).buttonClaim.Click();
		Object.FindObjectOfType<RewardView>().buttonClose.Click();
		// Claiming and closing the reward view raises rewardClaimed with the mission's definition
		// and drops the mission from both the controller's list and the saved list.
		Assert.Same(mission.missionDefinition, claimed);
		Assert.DoesNotContain(mission, missions.allMissions);
		Assert.DoesNotContain(mission, PersistantData.Data.missions);
		World.Run(40);
		Assert.Equal(missions.allMissions.Count, view.scrollRect.content.childCount);
	}

	[Fact]
	public void Progress_keeps_game_mode_location_and_campaign_screen_restrictions()
	{
		// Missions written into the saved list before BuildPersistent are loaded as if from a
		// save; two of them are first tied to CRYPT.
		World.Reset();
		Definitions.missions.idToMission["earn_gold"].location = "CRYPT";
		Definitions.missions.idToMission["complete_level"].location = "CRYPT";
		foreach (string id in new[] { "survival_kills", "earn_gold", "complete_level" })
			PersistantData.Data.missions.Add(new PersistantData.MissionData { missionId = id });
		Scenes.BuildPersistent();
		World.Run(1);
		PersistantData data = PersistantData.Data;
		// Step sets the mode and location, then raises one coyote kill, a 50 gold gain and the
		// completion of the level at that location.
		void Step(GameMode mode, string location)
		{
			data.gameMode = mode;
			data.selectedLocation = location;
			GlobalEventManager.Events.enemyKilled(Definitions.enemy("coyote"));
			data.gold += 50;
			GlobalEventManager.Events.levelCompleted(Campaign.instance.levels.Find(l => l.mapLocationID == location));
		}

		Step(GameMode.NORMAL, "GRAVEYARD");
		// In NORMAL mode at GRAVEYARD nothing counts. In SURVIVAL at CRYPT the counts become one
		// kill, 50 gold and one completion, which makes complete_level ready.
		Assert.Equal(new[] { 0, 0, 0 }, data.missions.Select(m => m.count));
		Step(GameMode.SURVIVAL, "CRYPT");
		Assert.Equal(new[] { 1, 50, 1 }, data.missions.Select(m => m.count));
		Assert.True(data.missions[2].readyToCollect);

		// Gold earned on the campaign screen counts only for unrestricted missions.
		Transitioner.load_campaign_screen();
		World.Run(1);
		data.gold += 50;
		// earn_gold is tied to CRYPT, so the 50 earned on the campaign screen leaves its count at
		// 50.
		Assert.Equal(50, data.missions[1].count);
	}

	[Fact]
	public void Debug_buttons_add_complete_and_remove_all_missions()
	{
		Random.InitState(1);
		World.Start();
		MissionController missions = MissionController.instance;
		var add = Scenes.Build<AddMissionButtonView>("Add");
		var complete = Scenes.Build<CompleteMissionButtonView>("Complete");
		var remove = Scenes.Build<RemoveAllMissionsButtonView>("Remove all");
		// The debug buttons are set active here so they can be clicked.
		foreach (MonoBehaviour debug in new MonoBehaviour[] { add, complete, remove }) debug.gameObject.SetActive(true);
		World.Run(1);

		add.GetComponent<Button>().Click();
		// The add button puts one mission after the three drawn, making four, with the new one
		// last.
		Assert.Equal(4, missions.allMissions.Count);
		PersistantData.MissionData mission = missions.allMissions[3];
		complete.card.AssignData(mission);
		complete.GetComponent<Button>().Click();
		// Completing through the debug button and closing the reward view removes that mission.
		Object.FindObjectOfType<RewardView>().buttonClose.Click();
		Assert.DoesNotContain(mission, missions.allMissions);

		// Given its mission again once that is ready, a card's button only claims it.
		var offers = new System.Collections.Generic.List<RewardOfferType>();
		GlobalEventManager.Events.requestRewardOffer += (rewardable, type) => offers.Add(type);
		mission = missions.allMissions[0];
		complete.card.AssignData(mission);
		// AssignData is called both before and after readyToCollect is set, so the card has to
		// pick up the ready state on reassignment.
		mission.readyToCollect = true;
		complete.card.AssignData(mission);
		complete.card.buttonClaim.Click();
		// The claim asks for a single reward offer, of type AllowDouble.
		Assert.Equal(new[] { RewardOfferType.AllowDouble }, offers);
		Object.FindObjectOfType<RewardView>().buttonClose.Click();

		remove.GetComponent<Button>().Click();
		Assert.Empty(missions.allMissions);
		Assert.Empty(PersistantData.Data.missions);
		Play();
		// With every mission removed, a full round of progress completes none.
		Assert.Empty(missions.completedMissions);
	}
}
