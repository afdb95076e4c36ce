// The engine stand-in's own entry point, written for this port (the engine has no such class): the
// host and the tests drive the game only through it. Frame runs one frame of the engine's loop;
// Reset gives a fresh engine state. It also keeps the live objects, sends the scripts their messages
// by name, destroys objects and makes the copies that Instantiate returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal sealed class InvokeCall
		{
			public readonly string method;
			public float time;
			public readonly float rate;

			public InvokeCall(string p_method, float p_time, float p_rate)
			{
				method = p_method;
				time = p_time;
				rate = p_rate;
			}
		}

		static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<ScriptableObject> s_scriptables = new List<ScriptableObject>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static string s_pendingLevel;
		static AsyncOperation s_pendingLoad;
		static float s_fixedTime;

		/// <summary>
		/// The scenes in build order, so that a level index names a scene.
		/// </summary>
		public static readonly List<string> levels = new List<string>();
		/// <summary>
		/// Puts a scene's objects in place when the game loads it (scenes are not written here).
		/// </summary>
		public static Action<string> sceneLoader;
		/// <summary>
		/// Every exception that a script threw during the run; the engine logs it and goes on.
		/// </summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		static Engine()
		{
			Reset();
		}

		#region Host
		/// <summary>
		/// Runs one frame of p_deltaTime seconds: pending Starts, fixed steps, Update, coroutines
		/// and Invokes, LateUpdate, animation, OnGUI, destruction, then a requested level load.
		/// </summary>
		public static void Frame(float p_deltaTime)
		{
			Time.Advance(p_deltaTime);
			Input.BeginFrame();
			foreach (MonoBehaviour __behaviour in s_behaviours.ToArray())
			{
				if (__behaviour.m_enableSent && !__behaviour.m_started && !__behaviour.m_destroyed && !__behaviour.gameObject.isPrefab)
				{
					__behaviour.m_started = true;
					Call(__behaviour, "Start", null, false);
				}
			}
			float __deltaTime = Time.deltaTime;
			s_fixedTime += __deltaTime;
			while (s_fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendToRunning("FixedUpdate");
				StepPhysics();
			}
			Time.deltaTime = __deltaTime;
			SendToRunning("Update");
			foreach (MonoBehaviour __behaviour in s_behaviours.ToArray())
			{
				if (__behaviour.m_destroyed || !__behaviour.gameObject.activeInHierarchy || __behaviour.gameObject.isPrefab) continue;
				RunInvokes(__behaviour);
				foreach (Coroutine __coroutine in __behaviour.m_coroutines.ToArray()) __coroutine.Resume();
			}
			SendToRunning("LateUpdate");
			StepAnimation();
			RunGUI();
			RunDestroys();
			LoadPendingLevel();
		}

		/// <summary>
		/// Forgets every object and puts time, input, screen, application state and stored prefs
		/// back to a fresh start, without sending any message.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject __go in s_gameObjects) MarkDestroyed(__go);
			foreach (ScriptableObject __scriptable in s_scriptables) __scriptable.m_destroyed = true;
			s_gameObjects.Clear();
			s_behaviours.Clear();
			s_scriptables.Clear();
			s_destroys.Clear();
			s_pendingLevel = null;
			s_pendingLoad = null;
			s_fixedTime = 0f;
			levels.Clear();
			sceneLoader = null;
			exceptions.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			SystemInfo.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			ResetModules();
		}

		/// <summary>
		/// Makes an empty prefab: an object of the game's assets that Instantiate copies. Its
		/// scripts get no messages, and neither Find nor a level load sees it.
		/// </summary>
		public static GameObject CreatePrefab(string p_name)
		{
			return new GameObject(true, p_name);
		}

		/// <summary>
		/// The application goes to the background (true) or comes back (false).
		/// </summary>
		public static void Pause(bool p_paused)
		{
			SendToAll("OnApplicationPause", p_paused);
		}

		/// <summary>
		/// The application quits: scripts get OnApplicationQuit and the prefs are saved.
		/// </summary>
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		static partial void StepPhysics();
		static partial void StepAnimation();
		static partial void RunGUI();
		static partial void ResetModules();
		#endregion

		#region Messages
		/// <summary>
		/// Finds a method of the script's own classes by name, whatever its access level; with
		/// p_withArgument a one-parameter form is preferred, otherwise only a parameterless one.
		/// </summary>
		internal static MethodInfo FindMethod(Type p_type, string p_name, bool p_withArgument)
		{
			string __key = p_type.AssemblyQualifiedName + ":" + p_name + ":" + p_withArgument;
			MethodInfo __found;
			if (s_methods.TryGetValue(__key, out __found)) return __found;
			MethodInfo __none = null, __one = null;
			for (Type __type = p_type; __type != null && __type.Assembly != typeof(Engine).Assembly; __type = __type.BaseType)
			{
				foreach (MethodInfo __method in __type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (__method.Name != p_name || __method.IsGenericMethodDefinition) continue;
					int __count = __method.GetParameters().Length;
					if (__count == 0 && __none == null) __none = __method;
					if (__count == 1 && __one == null) __one = __method;
				}
			}
			__found = p_withArgument ? (__one ?? __none) : __none;
			s_methods[__key] = __found;
			return __found;
		}

		/// <summary>
		/// Calls the named message on the object, if its class has it; a coroutine that the message
		/// returns is started. An exception is logged and the run goes on, as in the engine.
		/// </summary>
		internal static bool Call(Object p_target, string p_name, object p_argument, bool p_withArgument)
		{
			MethodInfo __method = FindMethod(p_target.GetType(), p_name, p_withArgument);
			if (__method == null) return false;
			try
			{
				object __result = __method.Invoke(p_target, __method.GetParameters().Length == 1 ? new object[] { p_argument } : null);
				IEnumerator __routine = __result as IEnumerator;
				MonoBehaviour __behaviour = p_target as MonoBehaviour;
				if (__routine != null && __behaviour != null) __behaviour.StartCoroutine(__routine);
			}
			catch (TargetInvocationException __exception)
			{
				Debug.LogException(__exception.InnerException);
			}
			return true;
		}

		/// <summary>
		/// Calls the event's method on the object's scripts with the parameter that fits its type.
		/// </summary>
		internal static void SendAnimationEvent(GameObject p_target, AnimationEvent p_event)
		{
			foreach (Component __component in p_target.m_components.ToArray())
			{
				MethodInfo __method = __component is MonoBehaviour ? FindMethod(__component.GetType(), p_event.functionName, true) : null;
				if (__method == null) continue;
				ParameterInfo[] __parameters = __method.GetParameters();
				Type __type = __parameters.Length == 1 ? __parameters[0].ParameterType : null;
				object __argument = __type == typeof(float) ? p_event.floatParameter : __type == typeof(int) ? p_event.intParameter : __type == typeof(string) ? p_event.stringParameter : __type == typeof(AnimationEvent) ? p_event : (object)p_event.objectReferenceParameter;
				Call(__component, p_event.functionName, __argument, true);
			}
		}

		internal static bool SendMessage(GameObject p_target, string p_name, object p_argument)
		{
			bool __received = false;
			foreach (Component __component in p_target.m_components.ToArray())
			{
				if (__component is MonoBehaviour && !__component.m_destroyed) __received |= Call(__component, p_name, p_argument, true);
			}
			return __received;
		}

		/// <summary>
		/// Sends the message to every enabled script of an active object whose Start has run.
		/// </summary>
		static void SendToRunning(string p_name)
		{
			foreach (MonoBehaviour __behaviour in s_behaviours.ToArray())
			{
				if (__behaviour.m_started && __behaviour.m_enableSent && !__behaviour.m_destroyed && !__behaviour.gameObject.isPrefab) Call(__behaviour, p_name, null, false);
			}
		}

		static void SendToAll(string p_name, object p_argument)
		{
			foreach (MonoBehaviour __behaviour in s_behaviours.ToArray())
			{
				if (__behaviour.m_awoken && !__behaviour.m_destroyed && __behaviour.gameObject.activeInHierarchy && !__behaviour.gameObject.isPrefab) Call(__behaviour, p_name, p_argument, true);
			}
		}

		/// <summary>
		/// Sends OnGUI to every enabled script of an active object, for the current Event.
		/// </summary>
		internal static void SendOnGUI()
		{
			SendToRunning("OnGUI");
		}

		static void RunInvokes(MonoBehaviour p_behaviour)
		{
			foreach (InvokeCall __call in p_behaviour.m_invokes.ToArray())
			{
				if (__call.time > Time.time || !p_behaviour.m_invokes.Contains(__call)) continue;
				if (__call.rate > 0f) __call.time += __call.rate;
				else p_behaviour.m_invokes.Remove(__call);
				Call(p_behaviour, __call.method, null, false);
			}
		}
		#endregion

		#region Lifecycle
		internal static void Register(GameObject p_go)
		{
			s_gameObjects.Add(p_go);
		}

		internal static void OnComponentAdded(Component p_component)
		{
			MonoBehaviour __behaviour = p_component as MonoBehaviour;
			if (__behaviour == null) return;
			s_behaviours.Add(__behaviour);
			if (p_component.gameObject.activeInHierarchy && !p_component.gameObject.isPrefab) Activate(__behaviour);
		}

		internal static void OnScriptableCreated(ScriptableObject p_scriptable)
		{
			s_scriptables.Add(p_scriptable);
			Call(p_scriptable, "Awake", null, false);
			Call(p_scriptable, "OnEnable", null, false);
		}

		/// <summary>
		/// The script's object is active: Awake once, then OnEnable if the script is enabled.
		/// </summary>
		static void Activate(MonoBehaviour p_behaviour)
		{
			if (!p_behaviour.m_awoken)
			{
				p_behaviour.m_awoken = true;
				Call(p_behaviour, "Awake", null, false);
			}
			if (p_behaviour.enabled && !p_behaviour.m_enableSent && !p_behaviour.m_destroyed && p_behaviour.gameObject.activeInHierarchy)
			{
				p_behaviour.m_enableSent = true;
				Call(p_behaviour, "OnEnable", null, false);
			}
		}

		static void Deactivate(MonoBehaviour p_behaviour)
		{
			if (!p_behaviour.m_enableSent) return;
			p_behaviour.m_enableSent = false;
			Call(p_behaviour, "OnDisable", null, false);
		}

		internal static void OnEnabledChanged(Behaviour p_behaviour)
		{
			MonoBehaviour __behaviour = p_behaviour as MonoBehaviour;
			if (__behaviour == null || !__behaviour.gameObject.activeInHierarchy || __behaviour.gameObject.isPrefab) return;
			if (__behaviour.enabled) Activate(__behaviour);
			else Deactivate(__behaviour);
		}

		/// <summary>
		/// The object became active or inactive in the hierarchy: its scripts and those of its
		/// children that follow it get Awake/OnEnable, or OnDisable and lose their coroutines.
		/// </summary>
		internal static void OnActivationChanged(GameObject p_go, bool p_active)
		{
			if (p_go.isPrefab) return;
			foreach (Transform __transform in Hierarchy(p_go))
			{
				GameObject __go = __transform.gameObject;
				if (__go.activeInHierarchy != p_active) continue;
				foreach (Component __component in __go.m_components.ToArray())
				{
					MonoBehaviour __behaviour = __component as MonoBehaviour;
					if (__behaviour == null || __behaviour.m_destroyed) continue;
					if (p_active) Activate(__behaviour);
					else
					{
						Deactivate(__behaviour);
						__behaviour.StopAllCoroutines();
					}
				}
			}
		}

		/// <summary>
		/// The object's transform and those of all its descendants, parents first.
		/// </summary>
		static List<Transform> Hierarchy(GameObject p_go)
		{
			List<Transform> __list = new List<Transform> { p_go.transform };
			for (int i = 0; i < __list.Count; i++) __list.AddRange(__list[i].m_children);
			return __list;
		}
		#endregion

		#region Registry
		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (GameObject __go in s_gameObjects.ToArray())
			{
				if (!__go.m_destroyed && !__go.isPrefab) yield return __go;
			}
		}

		/// <summary>
		/// The live objects of a type, as FindObjectsOfType sees them: components of active
		/// objects, active GameObjects, and ScriptableObjects.
		/// </summary>
		internal static IEnumerable<Object> LiveObjects(Type p_type)
		{
			if (p_type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(p_type) || p_type.IsAssignableFrom(typeof(Component)))
			{
				foreach (GameObject __go in LiveGameObjects())
				{
					if (!__go.activeInHierarchy) continue;
					if (p_type.IsInstanceOfType(__go)) yield return __go;
					foreach (Component __component in __go.GetComponents(p_type)) yield return __component;
				}
			}
			foreach (ScriptableObject __scriptable in s_scriptables.ToArray())
			{
				if (!__scriptable.m_destroyed && p_type.IsInstanceOfType(__scriptable)) yield return __scriptable;
			}
		}
		#endregion

		#region Destroy
		internal static void ScheduleDestroy(Object p_object, float p_time)
		{
			s_destroys.Add(new KeyValuePair<Object, float>(p_object, Time.time + p_time));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> __request in s_destroys.ToArray())
			{
				if (__request.Value > Time.time) continue;
				s_destroys.Remove(__request);
				DestroyNow(__request.Key);
			}
		}

		/// <summary>
		/// Destroys at once: scripts get OnDisable and, if they were awake, OnDestroy; a GameObject
		/// takes its children and components with it.
		/// </summary>
		internal static void DestroyNow(Object p_object)
		{
			if (p_object.m_destroyed) return;
			GameObject __go = p_object as GameObject;
			Component __component = p_object as Component;
			if (__go != null)
			{
				List<Transform> __hierarchy = Hierarchy(__go);
				List<Component> __components = new List<Component>();
				foreach (Transform __transform in __hierarchy) __components.AddRange(__transform.gameObject.m_components);
				foreach (Component __each in __components) if (__each is MonoBehaviour) Deactivate((MonoBehaviour)__each);
				foreach (Component __each in __components) EndComponent(__each);
				if (__go.transform.m_parent != null) __go.transform.m_parent.m_children.Remove(__go.transform);
				foreach (Transform __transform in __hierarchy) MarkDestroyed(__transform.gameObject);
			}
			else if (__component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + __component.name + "'.");
			}
			else if (__component != null)
			{
				if (__component is MonoBehaviour) Deactivate((MonoBehaviour)__component);
				EndComponent(__component);
				__component.m_destroyed = true;
				__component.gameObject.m_components.Remove(__component);
			}
			else
			{
				if (p_object is ScriptableObject)
				{
					Call(p_object, "OnDisable", null, false);
					Call(p_object, "OnDestroy", null, false);
					s_scriptables.Remove((ScriptableObject)p_object);
				}
				p_object.m_destroyed = true;
			}
		}

		static void EndComponent(Component p_component)
		{
			MonoBehaviour __behaviour = p_component as MonoBehaviour;
			if (__behaviour != null)
			{
				if (__behaviour.m_awoken) Call(__behaviour, "OnDestroy", null, false);
				__behaviour.StopAllCoroutines();
				__behaviour.CancelInvoke();
				s_behaviours.Remove(__behaviour);
			}
		}

		static void MarkDestroyed(GameObject p_go)
		{
			foreach (Component __component in p_go.m_components) __component.m_destroyed = true;
			p_go.m_destroyed = true;
			s_gameObjects.Remove(p_go);
		}
		#endregion

		#region Levels
		internal static AsyncOperation RequestLevel(string p_name)
		{
			s_pendingLevel = p_name;
			if (s_pendingLoad == null) s_pendingLoad = new AsyncOperation();
			return s_pendingLoad;
		}

		/// <summary>
		/// Destroys every root object not kept by DontDestroyOnLoad, lets the scene loader put the
		/// new scene in place, then sends OnLevelWasLoaded with the level's index.
		/// </summary>
		static void LoadPendingLevel()
		{
			if (s_pendingLevel == null) return;
			string __level = s_pendingLevel;
			AsyncOperation __load = s_pendingLoad;
			s_pendingLevel = null;
			s_pendingLoad = null;
			foreach (GameObject __go in LiveGameObjects())
			{
				if (__go.transform.m_parent == null && !__go.m_dontDestroyOnLoad) DestroyNow(__go);
			}
			Application.loadedLevelName = __level;
			Application.loadedLevel = levels.IndexOf(__level);
			if (sceneLoader != null) sceneLoader(__level);
			SendToAll("OnLevelWasLoaded", Application.loadedLevel);
			__load.m_isDone = true;
		}
		#endregion

		#region Instantiate
		/// <summary>
		/// Copies a GameObject with its children and components (or the object a component belongs
		/// to), pointing references inside the copy at the copy's own objects; any other object is
		/// copied on its own.
		/// </summary>
		internal static Object Clone(Object p_original, Vector3? p_position, Quaternion? p_rotation)
		{
			GameObject __source = p_original as GameObject;
			if (p_original is Component) __source = ((Component)p_original).gameObject;
			if (__source == null) return p_original.CloneObject();

			Dictionary<Object, Object> __map = new Dictionary<Object, Object>();
			GameObject __copy = CloneHierarchy(__source, null, __map);
			foreach (KeyValuePair<Object, Object> __pair in __map)
			{
				Transform __transform = __pair.Key as Transform;
				if (__transform != null)
				{
					Transform __target = (Transform)__pair.Value;
					__target.localPosition = __transform.localPosition;
					__target.localRotation = __transform.localRotation;
					__target.localScale = __transform.localScale;
				}
				else if (__pair.Key is Component) CopyFields(__pair.Key, __pair.Value, __map);
			}
			foreach (KeyValuePair<Object, Object> __pair in __map)
			{
				if (__pair.Key is Component) ((Component)__pair.Value).OnCloned((Component)__pair.Key);
			}
			__copy.name = __source.name + "(Clone)";
			if (p_position.HasValue)
			{
				__copy.transform.position = p_position.Value;
				__copy.transform.rotation = p_rotation.Value;
			}
			foreach (Transform __transform in Hierarchy(__copy))
			{
				foreach (Component __component in __transform.gameObject.m_components.ToArray()) OnComponentAdded(__component);
			}
			return __map[p_original];
		}

		static GameObject CloneHierarchy(GameObject p_source, Transform p_parent, Dictionary<Object, Object> p_map)
		{
			GameObject __go = new GameObject(p_source.name);
			__go.tag = p_source.tag;
			__go.layer = p_source.layer;
			__go.m_activeSelf = p_source.m_activeSelf;
			p_map[p_source] = __go;
			p_map[p_source.transform] = __go.transform;
			if (p_parent != null)
			{
				__go.transform.m_parent = p_parent;
				p_parent.m_children.Add(__go.transform);
			}
			foreach (Component __component in p_source.m_components)
			{
				if (__component is Transform || __component.m_destroyed) continue;
				Component __copy = (Component)Activator.CreateInstance(__component.GetType(), true);
				__copy.m_gameObject = __go;
				__go.m_components.Add(__copy);
				p_map[__component] = __copy;
			}
			foreach (Transform __child in p_source.transform.m_children) CloneHierarchy(__child.gameObject, __go.transform, p_map);
			return __go;
		}

		/// <summary>
		/// Copies the fields that the engine would serialize: of the game's classes the public ones
		/// and those marked SerializeField; of the engine's own classes all but those marked
		/// NonSerialized. References to objects in p_map are pointed at their copies; lists, arrays
		/// and serializable classes are copied deeply.
		/// </summary>
		internal static void CopyFields(object p_source, object p_target, Dictionary<Object, Object> p_map)
		{
			for (Type __type = p_source.GetType(); __type != null && __type != typeof(object); __type = __type.BaseType)
			{
				bool __engine = __type.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo __field in __type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((__field.Attributes & FieldAttributes.NotSerialized) != 0 || __field.IsInitOnly && !__engine) continue;
					if (!__engine && !__field.IsPublic && !__field.IsDefined(typeof(SerializeField), false)) continue;
					object __value;
					if (TryCopyValue(__field.GetValue(p_source), p_map, __engine, 0, out __value)) __field.SetValue(p_target, __value);
				}
			}
		}

		static bool TryCopyValue(object p_value, Dictionary<Object, Object> p_map, bool p_engine, int p_depth, out object p_copy)
		{
			p_copy = p_value;
			if (p_value == null || p_value is string || p_value.GetType().IsValueType) return true;
			Object __object = p_value as Object;
			if (__object != null)
			{
				Object __mapped;
				if (p_map != null && p_map.TryGetValue(__object, out __mapped)) p_copy = __mapped;
				return true;
			}
			Type __type = p_value.GetType();
			if (p_depth > 7) return false;
			Array __array = p_value as Array;
			if (__array != null)
			{
				Array __copy = Array.CreateInstance(__type.GetElementType(), __array.Length);
				for (int i = 0; i < __array.Length; i++)
				{
					object __element;
					if (TryCopyValue(__array.GetValue(i), p_map, p_engine, p_depth + 1, out __element)) __copy.SetValue(__element, i);
				}
				p_copy = __copy;
				return true;
			}
			if (__type.IsGenericType && __type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList __copy = (IList)Activator.CreateInstance(__type);
				foreach (object __item in (IList)p_value)
				{
					object __element;
					if (TryCopyValue(__item, p_map, p_engine, p_depth + 1, out __element)) __copy.Add(__element);
				}
				p_copy = __copy;
				return true;
			}
			if (((__type.Attributes & TypeAttributes.Serializable) != 0 || __type.Assembly == typeof(Engine).Assembly) && !typeof(Delegate).IsAssignableFrom(__type) && !(p_value is IDictionary))
			{
				object __copy = __type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(__type, true) : RuntimeHelpers.GetUninitializedObject(__type);
				CopyFields(p_value, __copy, p_map);
				p_copy = __copy;
				return true;
			}
			return p_engine;
		}
		#endregion
	}
}
