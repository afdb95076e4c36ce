// Stand-in for the engine's LineRenderer, written for this port: it keeps its points; nothing is
// drawn.
namespace UnityEngine
{
	public partial class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		Vector3[] m_positions = new Vector3[2];

		public void SetPosition(int p_index, Vector3 p_position)
		{
			m_positions[p_index] = p_position;
		}
	}
}
