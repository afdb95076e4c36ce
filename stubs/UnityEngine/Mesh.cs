// Stand-in for the engine's Mesh, written for this port: vertices, colours, UVs and triangles as
// arrays (read and written as copies, as in the engine), with bounds worked out from the vertices
// on request. Nothing is drawn.
namespace UnityEngine
{
	public partial class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Color[] m_colors = new Color[0];
		Vector2[] m_uv = new Vector2[0];
		int[] m_triangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }
		public Bounds bounds { get; private set; }

		/// <summary>
		/// Normals only serve lighting, which is not modelled here.
		/// </summary>
		public void RecalculateNormals()
		{
		}

		/// <summary>
		/// The box around the vertices, in the mesh's own space.
		/// </summary>
		public void RecalculateBounds()
		{
			Bounds __bounds = new Bounds(m_vertices.Length > 0 ? m_vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 __vertex in m_vertices) __bounds.Encapsulate(__vertex);
			bounds = __bounds;
		}
	}
}
