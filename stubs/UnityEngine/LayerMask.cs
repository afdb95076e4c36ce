// Stand-in for the engine's LayerMask, written for this port: a bit mask of the 32 layers, and
// the table of layer names that the project settings would hold.
namespace UnityEngine
{
	/// <summary>
	/// A set of layers as bits (layer n is bit n); converts to and from int. The layer
	/// names start with the engine's built-in ones; the host or a test names the others with
	/// SetLayerName, as the project's tag manager would.
	/// </summary>
	public partial struct LayerMask
	{
		static readonly string[] m_layerNames = NewLayerNames();

		int m_mask;

		public int value { get { return m_mask; } set { m_mask = value; } }

		public static implicit operator int(LayerMask p_mask) { return p_mask.m_mask; }

		public static implicit operator LayerMask(int p_value)
		{
			LayerMask l_mask = new LayerMask();
			l_mask.m_mask = p_value;
			return l_mask;
		}

		static string[] NewLayerNames()
		{
			string[] l_names = new string[32];
			l_names[0] = "Default";
			l_names[1] = "TransparentFX";
			l_names[2] = "Ignore Raycast";
			l_names[4] = "Water";
			return l_names;
		}

		/// <summary>
		/// The index of the layer with that name, or -1 when no layer has it.
		/// </summary>
		public static int NameToLayer(string p_layerName)
		{
			if (string.IsNullOrEmpty(p_layerName)) return -1;
			for (int i = 0; i < m_layerNames.Length; i++)
			{
				if (m_layerNames[i] == p_layerName) return i;
			}
			return -1;
		}

		/// <summary>
		/// The name of layer p_layer, or an empty string when it has none or is out of 0..31.
		/// </summary>
		public static string LayerToName(int p_layer)
		{
			if (p_layer < 0 || p_layer >= m_layerNames.Length) return "";
			return m_layerNames[p_layer] ?? "";
		}

		/// <summary>
		/// Names layer p_layer (0..31), as the project settings would; null or "" clears the name.
		/// </summary>
		public static void SetLayerName(int p_layer, string p_layerName)
		{
			if (p_layer < 0 || p_layer >= m_layerNames.Length) throw new System.ArgumentOutOfRangeException("p_layer");
			m_layerNames[p_layer] = string.IsNullOrEmpty(p_layerName) ? null : p_layerName;
		}
	}
}
