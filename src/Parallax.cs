using UnityEngine;

/// <summary>
/// Moves a background plan along with the camera by parallax_amount: 0 stays put with the level,
/// 1 keeps pace with the camera, so farther plans take larger amounts.
/// </summary>
public class Parallax : MonoBehaviour
{
	public float parallax_amount;

	void Update()
	{
		Vector3 p = transform.localPosition;
		p.x = Camera.main.transform.position.x * parallax_amount;
		transform.localPosition = p;
	}
}
