// Stand-in for the engine's Renderer, written for this port: the base of the renderers. It keeps
// whether it is enabled and its materials; nothing is drawn. Its bounds are those of the mesh of its
// object's MeshFilter, placed in the world, or an empty box at the object's position.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		/// <summary>
		/// The materials that this renderer copied for itself when its materials were read.
		/// </summary>
		[System.NonSerialized]
		List<Material> m_instances = new List<Material>();

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0) m_materials = new Material[1];
				else m_materials = (Material[])m_materials.Clone();
				m_materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = (Material[])value.Clone(); }
		}

		/// <summary>
		/// Reading them gives this renderer its own copy of each shared material, once, as the engine
		/// does; the array returned is a copy.
		/// </summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++)
				{
					if (m_materials[i] == null || m_instances.Contains(m_materials[i])) continue;
					Material __copy = (Material)Instantiate(m_materials[i]);
					__copy.name = m_materials[i].name + " (Instance)";
					m_instances.Add(__copy);
					m_materials[i] = __copy;
				}
				return (Material[])m_materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		public Bounds bounds
		{
			get
			{
				MeshFilter __filter = GetComponent<MeshFilter>();
				if (__filter == null || __filter.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds __local = __filter.sharedMesh.bounds;
				Bounds __world = new Bounds(transform.TransformPoint(__local.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 __corner = new Vector3((i & 1) == 0 ? __local.min.x : __local.max.x, (i & 2) == 0 ? __local.min.y : __local.max.y, (i & 4) == 0 ? __local.min.z : __local.max.z);
					__world.Encapsulate(transform.TransformPoint(__corner));
				}
				return __world;
			}
		}
	}
}
