// Stand-in for the engine's GameObject, written for this port: a named, tagged, layered holder of
// components, with its Transform always first. Components run their lifecycle through Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		[NonSerialized]
		internal readonly List<Component> m_components = new List<Component>();
		[NonSerialized]
		internal bool m_dontDestroyOnLoad;
		[NonSerialized]
		internal bool m_isPrefab;
		[NonSerialized]
		internal Transform m_transform;
		[NonSerialized]
		internal bool m_activeSelf = true;

		/// <summary>
		/// This is a plain field that takes any string, unlike Unity, whose tag setter throws for a
		/// tag that is not defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// This stub keeps any int, unlike Unity, which accepts only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string p_name)
		{
			name = p_name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public GameObject(string p_name, params Type[] p_components) : this(p_name)
		{
			foreach (Type __type in p_components) AddComponent(__type);
		}

		internal GameObject(bool p_isPrefab, string p_name) : this(p_name)
		{
			m_isPrefab = p_isPrefab;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		#region Activation
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_destroyed) return false;
				Transform __parent = m_transform.parent;
				return __parent == null || __parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// True when this object belongs to a prefab (an asset): its scripts get no messages.
		/// </summary>
		internal bool isPrefab { get { return m_transform.root.gameObject.m_isPrefab; } }

		public void SetActive(bool p_value)
		{
			if (m_activeSelf == p_value) return;
			bool __was = activeInHierarchy;
			m_activeSelf = p_value;
			if (__was != activeInHierarchy) Engine.OnActivationChanged(this, !__was);
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type p_type)
		{
			foreach (RequireComponent __required in p_type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(__required.m_type) == null) AddComponent(__required.m_type);
			}
			Component __component = (Component)Activator.CreateInstance(p_type, true);
			__component.m_gameObject = this;
			m_components.Add(__component);
			Engine.OnComponentAdded(__component);
			return __component;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type p_type)
		{
			foreach (Component __component in m_components)
			{
				if (!__component.m_destroyed && p_type.IsInstanceOfType(__component)) return __component;
			}
			return null;
		}

		public Component GetComponent(string p_type)
		{
			foreach (Component __component in m_components)
			{
				if (!__component.m_destroyed && __component.GetType().Name == p_type) return __component;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return Array.ConvertAll(GetComponents(typeof(T)), __c => (T)__c);
		}

		public Component[] GetComponents(Type p_type)
		{
			List<Component> __found = new List<Component>();
			foreach (Component __component in m_components)
			{
				if (!__component.m_destroyed && p_type.IsInstanceOfType(__component)) __found.Add(__component);
			}
			return __found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentInChildren(typeof(T)) as T;
		}

		/// <summary>
		/// Searches this object and then its children, depth first, among active objects only.
		/// </summary>
		public Component GetComponentInChildren(Type p_type)
		{
			if (!activeInHierarchy) return null;
			Component __found = GetComponent(p_type);
			if (__found != null) return __found;
			foreach (Transform __child in m_transform.m_children)
			{
				__found = __child.gameObject.GetComponentInChildren(p_type);
				if (__found != null) return __found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), p_includeInactive), __c => (T)__c);
		}

		public Component[] GetComponentsInChildren(Type p_type, bool p_includeInactive = false)
		{
			List<Component> __found = new List<Component>();
			CollectInChildren(p_type, p_includeInactive, __found);
			return __found.ToArray();
		}

		void CollectInChildren(Type p_type, bool p_includeInactive, List<Component> p_found)
		{
			if (!p_includeInactive && !m_activeSelf) return;
			p_found.AddRange(GetComponents(p_type));
			foreach (Transform __child in m_transform.m_children)
			{
				__child.gameObject.CollectInChildren(p_type, p_includeInactive, p_found);
			}
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		#endregion

		#region Messages
		/// <summary>
		/// Calls the method of that name on every script of this object, whatever its access level.
		/// </summary>
		public void SendMessage(string p_method, object p_value = null, SendMessageOptions p_options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.SendMessage(this, p_method, p_value) && p_options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + p_method + " has no receiver!");
			}
		}

		public void SendMessage(string p_method, SendMessageOptions p_options)
		{
			SendMessage(p_method, null, p_options);
		}

		/// <summary>
		/// Sends the message to this object and to every active child.
		/// </summary>
		public void BroadcastMessage(string p_method, object p_value = null, SendMessageOptions p_options = SendMessageOptions.RequireReceiver)
		{
			bool __received = false;
			foreach (Transform __transform in m_transform.GetComponentsInChildren<Transform>())
			{
				__received |= Engine.SendMessage(__transform.gameObject, p_method, p_value);
			}
			if (!__received && p_options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + p_method + " has no receiver!");
			}
		}
		#endregion

		#region Find
		/// <summary>
		/// Finds an active object by name, or by a path of names separated by '/'.
		/// </summary>
		public static GameObject Find(string p_name)
		{
			string[] __path = p_name.TrimStart('/').Split('/');
			foreach (GameObject __go in Engine.LiveGameObjects())
			{
				if (__go.name != __path[0] || !__go.activeInHierarchy) continue;
				if (__path.Length == 1) return __go;
				if (__go.transform.parent != null && p_name.StartsWith("/")) continue;
				Transform __found = __go.transform.Find(string.Join("/", __path, 1, __path.Length - 1));
				if (__found != null && __found.gameObject.activeInHierarchy) return __found.gameObject;
			}
			return null;
		}

		/// <summary>
		/// In this stub a tag that is not defined gives an empty array, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string p_tag)
		{
			List<GameObject> __found = new List<GameObject>();
			foreach (GameObject __go in Engine.LiveGameObjects())
			{
				if (__go.tag == p_tag && __go.activeInHierarchy) __found.Add(__go);
			}
			return __found.ToArray();
		}
		#endregion
	}
}
