/*
 * Exercises the relayer components, the camera button, camera unlinking, parallax layers and the
 * Spine example scripts. Each test drives the simulated world frame by frame with World.Run and
 * then checks the resulting state. Each test resets or starts the world first, so no test relies
 * on another. Within a test the steps must keep their order, because later assertions read
 * positions left by earlier frames. Relayers are configured by tuple assignment of their public
 * fields, then triggered through SendMessage or a direct execute call.
 */
using Spine.Unity.Examples;
using UnityEngine;
using Xunit;

public class RelayerCameraTests
{
	[Fact]
	public void Relayers_and_the_camera_button_deliver_their_calls_to_the_target()
	{
		Level level = World.StartLevel("graveyard_1");
		Transform rig = TestCamControl.instance.transform;
		GenericRelayer pause = Scenes.Build<GenericRelayer>("pause");
		(pause.target_object, pause.call_this, pause.param) = (level.gameObject, "new_pause_state", 1);
		pause.SendMessage("execute");
		Assert.True(level.paused);
		// This relayer finds its target by the name "Level" instead of by reference, so it depends
		// on the level object carrying that name.
		NamedObjectRelayer toggle = Scenes.Build<NamedObjectRelayer>("toggle");
		(toggle.object_name, toggle.call_this, toggle.param) = ("Level", "new_pause_state", -1);
		toggle.SendMessage("execute");
		Assert.False(level.paused);

		StringRelayer label = Scenes.Build<StringRelayer>("label");
		(label.target_object, label.call_this, label.string_param) = (Scenes.Build<InterfaceText>("text").gameObject, "SetText", "Graveyard");
		label.SendMessage("execute");
		// The relayed SetText is checked through the TextMesh on the same object as the
		// InterfaceText built above.
		Assert.Equal("Graveyard", label.target_object.GetComponent<TextMesh>().text);
		ToggleRelayer streaks = Scenes.Build<ToggleRelayer>("streaks");
		(streaks.target_object, streaks.call_this) = (level.GetComponent<StreakManager>(), "set_enabled");
		// Here execute is called directly with a bool instead of through SendMessage. The
		// StreakManager is expected to end up disabled.
		streaks.execute(false);
		Assert.False(streaks.target_object.enabled);

		// One frame runs before the baseline x is read, so the button's shift is measured from a
		// position the frame loop has already updated.
		World.Run(1);
		float x = rig.position.x;
		CamButton button = Scenes.Build<CamButton>("cam");
		button.move_by = 60f;
		button.SendMessage("HUD_execute");
		// A move_by of 60 is expected to shift the rig by exactly 2 units, compared to three
		// decimals.
		Assert.Equal(x + 2f, rig.position.x, 3);
		SliderRelayer slider = Scenes.Build<SliderRelayer>("slider");
		(slider.target_object, slider.call_this) = (TestCamControl.instance, "unlink");
		// The slider forwards -4 to unlink, and one frame later the rig is expected at x = -4.
		// This shows that unlink takes an absolute position, not an offset.
		slider.execute(-4f);
		World.Run(1);
		Assert.Equal(-4f, rig.position.x);
	}

	[Fact]
	public void The_camera_follows_the_player_until_unlinked_and_background_layers_move_with_it()
	{
		World.StartLevel("graveyard_1");
		Transform rig = TestCamControl.instance.transform, player = PlayerController.Player.transform;
		// This renderer carries a CameraStateSwitcher. It is expected to stay enabled while the
		// main camera is orthographic and to be disabled after the switch to perspective.
		Renderer ortho = new GameObject("ortho only").AddComponent<MeshRenderer>();
		ortho.gameObject.AddComponent<CameraStateSwitcher>();
		GameObject hills = new GameObject("hills");
		hills.transform.position = new Vector3(0f, 0f, 37.5f);
		// depth_from_z makes the layer take its depth from its z of 37.5.
		hills.AddComponent<OldParallax>().depth_from_z = true;
		Input.Press(KeyCode.RightArrow);
		World.Run(60);
		// After 60 frames of running right, the rig is expected to trail the player by at most 5
		// units and lead by at most 1.
		Assert.InRange(rig.position.x, player.position.x - 5f, player.position.x + 1f);
		Assert.True(ortho.enabled);

		float x = rig.position.x - 3f;
		// Unlinking 3 units behind the rig pins the camera there. Over the next 30 frames the
		// player runs more than 5 units past that point while the camera stays put.
		TestCamControl.instance.unlink(x);
		World.Run(30);
		Assert.True(player.position.x > x + 5f);
		Assert.Equal(x, Camera.main.transform.position.x);
		// plan_sky is already in the level and is expected at 0.9 of the camera x. The hills, at
		// depth 37.5, are expected at 0.5, the square root of 37.5/150.
		Assert.Equal(x * 0.9f, GameObject.Find("plan_sky").transform.position.x, 3);
		Assert.Equal(x * 0.5f, hills.transform.position.x, 3);
		// The switch to perspective takes one frame to reach the CameraStateSwitcher.
		Camera.main.orthographic = false;
		World.Run(1);
		Assert.False(ortho.enabled);
	}

	/// <summary>
	/// The camera is at x 10 and the layer at x 7. With an orthographic camera the layer's x
	/// becomes 10 times the signed square root of depth/150: 37.5 gives 0.5 and so 5, -150 gives -1
	/// and so -10, and 600 gives 2 and so 20. With a perspective camera the layer stays at 7.
	/// </summary>
	[Theory]
	[InlineData(37.5f, true, 5f)]
	[InlineData(-150f, true, -10f)]
	[InlineData(600f, true, 20f)]
	[InlineData(150f, false, 7f)]
	public void Old_parallax_follows_an_orthographic_camera_by_the_root_of_depth_over_150(float depth, bool orthographic, float x)
	{
		World.Reset();
		Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
		(cam.tag, cam.orthographic, cam.transform.position) = ("MainCamera", orthographic, new Vector3(10f, 0f, 0f));
		GameObject layer = new GameObject("layer");
		layer.transform.position = new Vector3(7f, 0f, 0f);
		layer.AddComponent<OldParallax>().depth = depth;
		World.Run(1);
		Assert.Equal(x, layer.transform.position.x, 4);
	}

	[Fact]
	public void Spine_examples_drive_the_skeleton_gauge_model_and_camera()
	{
		World.Reset();
		AttackSpineboy attack = Scenes.Build<AttackSpineboy>("attack");
		SpineboyBeginnerModel model = Scenes.Build<SpineboyBeginnerInput>("input").model;
		ConstrainedCamera cam = Scenes.Build<ConstrainedCamera>("camera");
		(cam.target.position, cam.max) = (new Vector3(50f, -3f, 0f), new Vector3(20f, 10f, 0f));
		int shots = 0, jumps = 0;
		model.ShootEvent += () => shots++;
		model.JumpEvent += () => jumps++;
		Input.SetAxis("Horizontal", -0.5f);
		Input.PressButton("Fire1");
		Input.PressButton("Jump");
		// Each round holds Space for 15 frames, then releases for one frame. After the first round
		// the gauge shows 90/100 and the skeleton is idle; after all ten rounds it shows 0 and
		// plays death.
		for (int i = 0; i < 10; i++)
		{
			Input.Press(KeyCode.Space);
			World.Run(15);
			Input.Release(KeyCode.Space);
			World.Run(1);
			if (i == 0) Assert.Equal((0.9f, "90/100", "idle"), (attack.gauge.fillPercent, attack.healthText.text, attack.spineboy.state.GetCurrent(0).Animation.Name));
		}
		Assert.Equal((0f, "0/100", "death"), (attack.gauge.fillPercent, attack.healthText.text, attack.spineboy.state.GetCurrent(0).Animation.Name));
		// Held Jump raises only one jump event, while held Fire1 keeps shooting more than once per
		// round. The negative horizontal axis turns the model to face left.
		Assert.True(model.facingLeft && jumps == 1 && shots > 10);
		Assert.Equal((20f, 0f), (Mathf.Round(cam.transform.position.x), cam.transform.position.y));
	}
}
