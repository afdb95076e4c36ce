// Stand-in for the engine's MeshFilter, written for this port: the component that holds the mesh
// its object's renderer would draw.
namespace UnityEngine
{
	public partial class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
