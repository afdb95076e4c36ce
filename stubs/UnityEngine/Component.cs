// Stand-in for the engine's Component, written for this port: what every component reaches through
// its GameObject.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		[NonSerialized]
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		internal override string GetName() { return m_gameObject.name; }
		internal override void SetName(string p_name) { m_gameObject.name = p_name; }

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type p_type) { return m_gameObject.GetComponent(p_type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type p_type) { return m_gameObject.GetComponentInChildren(p_type); }
		public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) where T : Component { return m_gameObject.GetComponentsInChildren<T>(p_includeInactive); }
		public Component[] GetComponentsInChildren(Type p_type, bool p_includeInactive = false) { return m_gameObject.GetComponentsInChildren(p_type, p_includeInactive); }

		public void SendMessage(string p_method, object p_value = null, SendMessageOptions p_options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.SendMessage(p_method, p_value, p_options);
		}

		public void BroadcastMessage(string p_method, object p_value = null, SendMessageOptions p_options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.BroadcastMessage(p_method, p_value, p_options);
		}

		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }

		/// <summary>
		/// Called on a clone made by Instantiate after its fields were copied from p_original; an
		/// engine component rebuilds here what the field copy does not carry.
		/// </summary>
		internal virtual void OnCloned(Component p_original)
		{
		}
	}
}
