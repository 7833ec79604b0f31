/*
 * Camera follow that moves toward the target plus an offset, clamped on each axis between min and
 * max, and eased rather than snapped.
 */
namespace Spine.Unity.Examples {
	using UnityEngine;

	public class ConstrainedCamera : MonoBehaviour {

		public Transform target;
		public Vector3 offset;

		public Vector3 min;
		public Vector3 max;

		public float smoothing = 5f;

		/// <summary>
		/// LateUpdate runs after the target has moved this frame.
		/// </summary>
		void LateUpdate() {
			var desiredPosition = target.position + offset;
			desiredPosition.x = Mathf.Clamp(desiredPosition.x, min.x, max.x);
			desiredPosition.y = Mathf.Clamp(desiredPosition.y, min.y, max.y);
			desiredPosition.z = Mathf.Clamp(desiredPosition.z, min.z, max.z);
			// The camera covers smoothing times deltaTime of the remaining gap each frame, which
			// is about 0.083 at 5 smoothing and 60 fps.
			transform.position = Vector3.Lerp(transform.position, desiredPosition, smoothing * Time.deltaTime);
		}
	}

}
