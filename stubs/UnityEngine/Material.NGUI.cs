// Stand-in for the engine's Material, the part that NGUI needs, written for this port: the type
// of an atlas's material. Its members come with the drawing stand-ins.
namespace UnityEngine
{
	public partial class Material : Object
	{
	}
}
