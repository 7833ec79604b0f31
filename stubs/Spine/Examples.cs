// Stand-in for the Spine runtime's example classes (Spine.Unity.Examples), written from the example scripts
// that use them: a Spineboy model that holds the input state it is given and raises its actions, and a gauge
// with a fill value.
using System;
using UnityEngine;

namespace Spine.Unity.Examples
{
	/// <summary>Spineboy's state: movement, facing, jumping, and shots limited to one per shootInterval.</summary>
	public class SpineboyBeginnerModel : MonoBehaviour
	{
		public float shootInterval = 0.2f;
		public float jumpDuration = 1f;
		float last_shot = float.NegativeInfinity, jump_end = float.NegativeInfinity;

		public event Action ShootEvent;
		public event Action JumpEvent;

		/// <summary>The last horizontal input, -1 to 1.</summary>
		public float speed { get; private set; }
		public bool facingLeft { get; private set; }
		public bool isJumping { get { return Time.time < jump_end; } }

		public void TryMove(float speed)
		{
			this.speed = speed;
			if (speed != 0f) facingLeft = speed < 0f;
		}

		public void TryShoot()
		{
			if (Time.time < last_shot + shootInterval) return;
			last_shot = Time.time;
			if (ShootEvent != null) ShootEvent();
		}

		public void TryJump()
		{
			if (isJumping) return;
			jump_end = Time.time + jumpDuration;
			if (JumpEvent != null) JumpEvent();
		}
	}

	/// <summary>A gauge drawn by a skeleton; fillPercent is how full it is, 0 to 1.</summary>
	public class SpineGauge : MonoBehaviour
	{
		public float fillPercent;
	}
}
