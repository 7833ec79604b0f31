/*
 * Each press of Space takes 10 health and updates the text; from 100, the tenth press reaches 0
 * and plays the death animation.
 */
namespace Spine.Unity.Examples {

	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>Simple health bar based on the Spineboy spine example.</summary>
	public class AttackSpineboy : MonoBehaviour {
	
		public SkeletonAnimation spineboy;
		public SpineGauge gauge;
		public Text healthText;

		const int maxHealth = 100;
		int currentHealth = 100;

		void Update () {
			if (Input.GetKeyDown(KeyCode.Space)) {

				currentHealth -= 10;
				healthText.text = currentHealth + "/" + maxHealth;

				if (currentHealth > 0) {
					// The hit animation plays once, then idle is queued to loop after it ends.
					spineboy.state.SetAnimation(0, "hit", false);
					spineboy.state.AddAnimation(0, "idle", true, 0);
					// The gauge fill is a fraction of 100, so 70 health gives 0.7.
					gauge.fillPercent = currentHealth / 100f;
				} else if (currentHealth >= 0) {
					gauge.fillPercent = 0;
					// An infinite TrackEnd keeps the death animation on its track instead of
					// letting it clear.
					spineboy.state.SetAnimation(0, "death", false).TrackEnd = float.PositiveInfinity;
				}
			}
		}

	}
}
