/*
 * Reads Unity's input axes and buttons each frame and passes them to the model's Try methods,
 * leaving all rules to the model.
 */
namespace Spine.Unity.Examples {
	using UnityEngine;

	public class SpineboyBeginnerInput : MonoBehaviour {

		public SpineboyBeginnerModel model;

		public string horizontalAxis = "Horizontal";
		public string attackButton = "Fire1";
		public string jumpButton = "Jump";

		void OnValidate () {
			// This runs in the editor, so the model is filled in from the same GameObject if it
			// was left empty.
			if (model == null)
				model = GetComponent<SpineboyBeginnerModel>();
		}

		void Update () {
			if (model == null)
				return;

			float rawHorizontal = Input.GetAxisRaw(horizontalAxis);
			// The raw axis has no smoothing, so the model gets the instant stick or key value.
			model.TryMove(rawHorizontal);

			// Shooting is requested every frame while the button is held, but jumping is requested
			// only on the frame it is pressed.
			bool fire = Input.GetButton(attackButton);
			if (fire)
				model.TryShoot();

			if (Input.GetButtonDown(jumpButton))
				model.TryJump();
		}
	}

}
