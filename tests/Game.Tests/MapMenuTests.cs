/*
 * Drives the campaign map, the main menu and the credits through their screens and checks what is
 * shown. The first test follows one session. It starts on the map with its gold label, drag event,
 * chosen-location label and icon fade. It then moves to the main menu intro and bat animations,
 * and ends by opening, scrolling and closing the credits panel. The second builds a bare credits
 * reel to check row layout and image order. The third checks that the credits back button is
 * ignored for its first second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J14: the map, the main menu and the credits.</summary>
public class MapMenuTests
{
	[Fact]
	public void The_map_follows_gold_and_the_chosen_location_and_the_menu_plays_its_intro_and_credits()
	{
		World.Start();
		PersistantData.Data.gold = 25;
		Transitioner.load_campaign_screen();
		World.Run(2);
		// Two frames after loading, the display shows the 25 gold set before the screen loaded.
		Assert.Equal("25", Object.FindObjectOfType<GoldDisplay>().label.GetComponent<TextMesh>().text);
		int drags = 0;
		GlobalEventManager.Events.mapDragStarted += () => drags++;
		// Starting a drag on the map raises mapDragStarted once.
		Object.FindObjectOfType<MapScrollRect>().OnBeginDrag(new PointerEventData());
		Assert.Equal(1, drags);

		CampaignController map = Object.FindObjectOfType<CampaignController>();
		map.SelectLocation("CRYPT");
		World.Run(2);
		LocationIconView icon = Object.FindObjectOfType<LocationIconView>();
		UnityEngine.UI.Text label = Object.FindObjectOfType<LocationLabelView>().GetComponent<UnityEngine.UI.Text>();
		Assert.Equal("Crypt", label.text);
		Assert.EndsWith("CRYPT", icon.icon.sprite.name);
		// Thirty frames let the chosen location's icon fade fully in. After switching to another
		// location, one frame is enough for the label to change, but the icon is still almost
		// transparent.
		World.Run(30);
		Assert.Equal(1f, icon.icon.color.a);
		map.SelectLocation("GRAVEYARD");
		World.Run(1);
		Assert.Equal("Graveyard", label.text);
		Assert.True(icon.icon.color.a < 0.1f);

		Transitioner.load_main_screen();
		World.Run(2);
		MainMenuIntro intro = Object.FindObjectOfType<MainMenuIntro>();
		Animation animation = intro.GetComponent<Animation>();
		Assert.True(animation.IsPlaying("intro"));
		World.Run(31);
		Assert.True(animation.IsPlaying("play"));
		int frames = 0;
		while (!intro.batz1.gameObject.activeSelf && !intro.batz2.gameObject.activeSelf && frames++ < 160) World.Run(1);
		Assert.True(intro.batz1.isPlaying || intro.batz2.isPlaying);
		World.Run(31);
		// Another 31 frames later, both bats are inactive again.
		Assert.False(intro.batz1.gameObject.activeSelf || intro.batz2.gameObject.activeSelf);

		CreditsView credits = intro.transform.parent.GetComponentInChildren<CreditsView>(true);
		credits.Open();
		// Fourteen frames take the panel to full opacity, and the same count after the back button
		// leaves it inactive.
		World.Run(14);
		Assert.Equal(1f, credits.GetComponent<CanvasGroup>().alpha);
		World.Run(240);
		Assert.True(credits.credits.anchoredPosition.y > credits.startOffset + 10);
		Assert.NotNull(credits.imageReel.sprite);
		// The back button is pressed through its EventTrigger PointerDown entry, not as a UI
		// click.
		credits.buttonBack.GetComponent<EventTrigger>().Execute(EventTriggerType.PointerDown, new BaseEventData());
		World.Run(14);
		Assert.False(credits.gameObject.activeSelf);
	}

	[Fact]
	public void Credits_rows_take_their_style_text_and_height_and_the_images_show_in_order()
	{
		World.Start();
		// An orthographic size of half the screen height gives one world unit per screen pixel
		// vertically, the unit the row gaps below are measured in.
		new GameObject("Cam").AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		GameObject quad = new GameObject("ImageQuad");
		quad.AddComponent<MeshRenderer>();
		GameObject go = new GameObject("Credits");
		go.SetActive(false);
		CreditsReel reel = go.AddComponent<CreditsReel>();
		// Four text style templates, which the rows below show as style0 to style3.
		for (int i = 0; i < 4; i++) reel.textStyles[i] = new GameObject("style" + i, typeof(TextMesh));
		// The images are listed against their order values, so the checks below show that the reel
		// sorts by order: "first" (order 1) shows at x 10, and "second" follows after 75 frames at
		// x 30.
		reel.images = new[]
		{
			new CreditsImageData { order = 2, texture = new Texture2D(1, 1) { name = "second" }, x = 30f, time = 1f },
			new CreditsImageData { order = 1, texture = new Texture2D(1, 1) { name = "first" }, x = 10f, time = 1f }
		};
		go.SetActive(true);
		World.Run(1);

		// Rows are the cloned style objects, sorted from the top of the screen downward.
		TextMesh[] rows = Object.FindObjectsOfType<TextMesh>().Where(t => t.name.EndsWith("(Clone)"))
			.OrderByDescending(t => t.transform.position.y).ToArray();
		Assert.Equal(new[] { "style0", "style0", "style1", "style2", "style3" }, rows.Take(5).Select(t => t.name.Replace("(Clone)", "")));
		Assert.Equal(new[] { "", "WANTED", "", "CEO/Executive Producer", "Alex Morgan" }, rows.Take(5).Select(t => t.text));
		// Each row sits its height ([h], else minimumHeight) plus the spacing below the one before.
		float[] gaps = Enumerable.Range(0, 4).Select(i => rows[i].transform.position.y - rows[i + 1].transform.position.y).ToArray();
		Assert.Equal(new[] { 816f, 116f, 136f, 48f }, gaps);

		Material material = quad.GetComponent<MeshRenderer>().sharedMaterial;
		Assert.Equal("first", material.mainTexture.name);
		Assert.Equal(10f, quad.transform.position.x);
		World.Run(75);
		Assert.Equal("second", material.mainTexture.name);
		Assert.Equal(30f, quad.transform.position.x);
	}

	[Fact]
	public void The_credits_back_button_returns_to_the_menu_only_after_a_second()
	{
		World.Start();
		Credits credits = Scenes.Build<Credits>("Credits");
		// A call within the first second leaves the scene unchanged, while the same call after 30
		// more frames loads main_menu.
		credits.back_to_menu();
		World.Run(1);
		Assert.NotEqual("main_menu", SceneManager.GetActiveScene().name);
		World.Run(30);
		credits.back_to_menu();
		World.Run(1);
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
	}
}
