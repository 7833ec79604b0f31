/*
 * Moves a camera rig after the player. Each LateUpdate smooth-damps it toward the player position
 * plus tracking_position and tracking_delta, then drifts it sideways by move_speed in the player's
 * flipDirection. After unlink, x is pinned to a given value and only y and z follow. instance is
 * set in Start, so instance and x_coord are null-backed before then.
 */
using System;
using UnityEngine;

public class TestCamControl : MonoBehaviour
{
	public static TestCamControl instance { get; private set; }

	public PlayerController pc;

	public GameObject tracked_object;

	public float move_speed = 1.0f;
	public Vector3 tracking_position;
	public float smooth_duration = 0.3f;

	private Vector3 _smooth_vel;

	public Vector3 tracking_delta;

	public static float x_coord {
		get {
			return instance.transform.position.x;
		}
	}

	private Camera camera;

	private void Update()
	{
	}

	private bool _unlinked;
	private float _explicit_x;

	private void LateUpdate()
	{
		if(tracked_object == null)
		{
			// Looks the player up again each frame until one is found.
			pc = PlayerController.Player;
			if(pc)
				tracked_object = pc.gameObject;
		}
		
		
		// Once unlinked, the rig holds the given x for good (height still follows) and drifts no
		// more.
		if(_unlinked && tracked_object)
		{
			var temp = tracked_object.transform.position + tracking_position;
			
			temp.x = _explicit_x;
			transform.position = temp;
			return;
		}

		if(tracked_object)
		{
			var basic = tracked_object.transform.position + tracking_position;
			var best = basic + tracking_delta;
				// smooth_duration is roughly the time SmoothDamp takes to reach the target.
				transform.position = Vector3.SmoothDamp(transform.position, best, ref _smooth_vel, smooth_duration);
		}

		// The drift is added after damping, so the rig keeps moving ahead of the damped position.
		if(pc)
			transform.Translate(Time.deltaTime*move_speed*pc.flipDirection,0,0);
	}

	public void move(Vector3 how_much)
	{
		transform.Translate(how_much);
	}

	/// <summary>
	/// Nothing here clears _unlinked, so unlinking lasts for this object's life.
	/// </summary>
	public void unlink(float x)
	{
		this._explicit_x = x;
		_unlinked = true;
	}

	void Awake()
	{
		camera = GetComponentInChildren<Camera>();
		Debug.Log(" Object "+gameObject.name+" camera is "+camera);
	}

	void Start()
	{
		instance = this;
	}
}
