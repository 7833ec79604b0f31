// Stand-in for PostEffectsBase, the base class of Unity's standard-assets image effects (global namespace): the
// game only holds a reference to one (OverlaySwitcher.target), so it is a plain MonoBehaviour with no members.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}
