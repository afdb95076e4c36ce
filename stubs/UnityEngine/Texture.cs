// Stand-in for the engine's Texture, written for this port: an image of a size; nothing is drawn.
namespace UnityEngine
{
	public partial class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
