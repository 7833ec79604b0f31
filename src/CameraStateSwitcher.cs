/*
 * Shows this MeshRenderer only while the main camera's orthographic flag differs from
 * visible_on_perspective, and writes enabled only when that result changes.
 */
using UnityEngine;

public class CameraStateSwitcher : MonoBehaviour
{
	Camera my_camera;
	MeshRenderer mr;
	public bool visible_on_perspective;

	private bool _enabled;

	private void Start()
	{
		my_camera = Camera.main;
		mr = GetComponent<Renderer>() as MeshRenderer;
		_enabled = mr.GetComponent<Renderer>().enabled;
	}

	private void Update()
	{
		if(my_camera == null)
			return;

		var new_enabled = ! (my_camera.orthographic == visible_on_perspective);

		if(new_enabled == _enabled)
			return;

		_enabled = new_enabled;
		mr.enabled = _enabled;
	}
}
