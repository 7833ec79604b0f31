// Stand-ins for the Facebook SDK (Facebook.Unity) and the LTGui library: the game only imports these
// namespaces and uses none of their members, so each holds one empty placeholder type (not an API of either)
// that makes the namespace exist.
namespace Facebook.Unity
{
	public static class FacebookNamespacePlaceholder { }
}

namespace LTGui
{
	public static class LTGuiNamespacePlaceholder { }
}
