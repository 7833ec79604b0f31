// Stand-in for PostEffectsBase, the base class of Unity's standard-assets image effects (global namespace): the
// game holds a reference to one (OverlaySwitcher.target) and turns it on and off by the messages enable_me and
// disable_me, so it is a plain MonoBehaviour with those two.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
	void enable_me() { enabled = true; }
	void disable_me() { enabled = false; }
}
