/*
 * Button handlers for the credits screen: one returns to the main screen, and the others open
 * external pages through Platform.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	float time;

	// Use this for initialization
	void Awake () {
		time = Time.time;
	}

	public void back_to_menu() {
		// A press less than one second after Awake is ignored.
		if((Time.time - time) < 1.0f) {
			return;
		}

		Debug.Log("To previous menu");
		Transitioner.load_main_screen();
	}

	public void go_to_twitter() {
		Platform.OpenLink("http://twitter.com/examplestudio");
	}

	public void go_to_facebook() {
		Debug.Log ("FACEBOOK");
		Platform.OpenFacebook("fb://profile/000000000000000", "http://www.facebook.com/examplestudio");
	}

	public void go_to_norvinor() {
		Platform.OpenLink("http://www.studio.example/");
	}
}
