using UnityEngine;

/// <summary>
/// Sends enable_me or disable_me to this object's components once, according to the overlay
/// setting.
/// </summary>
public class OverlaySwitcher : MonoBehaviour {

	public PostEffectsBase target;

	void Start () {
		if(Settings.use_overlay)
		{
			SendMessage("enable_me");
		}
		else
		{
			SendMessage("disable_me");
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
