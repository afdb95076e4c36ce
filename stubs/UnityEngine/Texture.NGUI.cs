// Stand-in for the engine's Texture, the part that NGUI needs, written for this port: the type
// that a UITexture shows. Its members come with the drawing stand-ins.
namespace UnityEngine
{
	public partial class Texture : Object
	{
	}
}
