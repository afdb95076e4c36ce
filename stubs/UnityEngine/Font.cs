// Stand-in for the engine's Font, written for this port: a font asset that a GUIStyle names; the
// text metrics of GUIStyle do not depend on it.
namespace UnityEngine
{
	public partial class Font : Object
	{
	}
}
