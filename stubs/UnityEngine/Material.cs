// Stand-in for the engine's Material, written for this port: named colour, texture and texture
// placement values; a material has the properties that were set on it (its shader is not
// modelled). It has one pass, and nothing is drawn with it.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public Material() {}

		public Material(Material p_source)
		{
			m_properties = new Dictionary<string, object>(p_source.m_properties);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string p_name)
		{
			return m_properties.ContainsKey(p_name);
		}

		public void SetColor(string p_name, Color p_color)
		{
			m_properties[p_name] = p_color;
		}

		public Color GetColor(string p_name)
		{
			object __value;
			return m_properties.TryGetValue(p_name, out __value) && __value is Color ? (Color)__value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetTexture(string p_name, Texture p_texture)
		{
			m_properties[p_name] = p_texture;
		}

		public Texture GetTexture(string p_name)
		{
			object __value;
			return m_properties.TryGetValue(p_name, out __value) ? __value as Texture : null;
		}

		public void SetTextureOffset(string p_name, Vector2 p_offset)
		{
			m_properties[p_name + "_Offset"] = p_offset;
		}

		public void SetTextureScale(string p_name, Vector2 p_scale)
		{
			m_properties[p_name + "_Scale"] = p_scale;
		}

		/// <summary>
		/// Makes the pass current for drawing; the material has pass 0 only.
		/// </summary>
		public bool SetPass(int p_pass)
		{
			return p_pass == 0;
		}

		internal override Object CloneObject()
		{
			Material __copy = (Material)base.CloneObject();
			__copy.m_properties = new Dictionary<string, object>(m_properties);
			return __copy;
		}
	}
}
