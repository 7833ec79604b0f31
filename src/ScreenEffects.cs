using UnityEngine;

/// <summary>
/// Camera shake. Sits on the camera; rattle adds up, shakes the camera by up to that many units
/// and fades at decay units per second.
/// </summary>
public class ScreenEffects : MonoBehaviour
{
	public static ScreenEffects instance { get; private set; }

	public float decay = 4f;

	float _rattle;
	Vector3 _offset;

	void Awake()
	{
		instance = this;
	}

	public void add_rattle(float amount)
	{
		_rattle += amount;
	}

	void LateUpdate()
	{
		transform.localPosition -= _offset;
		_offset = Random.insideUnitCircle * _rattle;
		transform.localPosition += _offset;
		_rattle = Mathf.MoveTowards(_rattle, 0f, decay * Time.deltaTime);
	}
}
