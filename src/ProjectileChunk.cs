using UnityEngine;

/// <summary>
/// A loose piece flying under gravity: it bounces off the ground at y 0, spins and is removed when
/// its lifespan runs out. It keeps still until on_externally_created launches it with what it
/// received.
/// </summary>
public class ProjectileChunk : MonoBehaviour
{
	public float gravity = -40f;

	float _life;
	float _spin;
	Vector2 _velocity;
	bool _launched;

	public void receive_lifespan(float seconds)
	{
		_life = seconds;
	}

	public void receive_scale(float scale)
	{
		transform.localScale *= scale;
	}

	public void receive_spin(float degrees_per_second)
	{
		_spin = degrees_per_second;
	}

	/// <summary>
	/// A burst of this speed in a random direction.
	/// </summary>
	public void receive_velocity(float speed)
	{
		_velocity = Random.insideUnitCircle.normalized * speed;
	}

	public void add_delta(Vector2 delta)
	{
		_velocity += delta;
	}

	public void on_externally_created()
	{
		_launched = true;
	}

	void Update()
	{
		if (!_launched)
			return;

		_velocity.y += gravity * Time.deltaTime;
		transform.Translate(_velocity.x * Time.deltaTime, _velocity.y * Time.deltaTime, 0f, Space.World);
		transform.Rotate(0f, 0f, _spin * Time.deltaTime, Space.Self);

		// Each bounce keeps half of the speed.
		if (transform.position.y < 0f)
		{
			transform.Translate(0f, -2f * transform.position.y, 0f, Space.World);
			_velocity = new Vector2(_velocity.x, -_velocity.y) * .5f;
		}

		_life -= Time.deltaTime;
		if (_life <= 0f)
			Destroy(gameObject);
	}
}
