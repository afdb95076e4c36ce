// Stand-in for the engine's UnityEngine.Object, written for this port: the base of every engine
// object. A destroyed object compares equal to null and is false as a bool, as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		[NonSerialized]
		internal bool m_destroyed;
		[NonSerialized]
		string m_name = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string p_name) { m_name = p_name; }

		#region Equality
		static bool IsNull(Object p_object)
		{
			return ReferenceEquals(p_object, null) || p_object.m_destroyed;
		}

		public static bool operator ==(Object p_a, Object p_b)
		{
			bool __aNull = IsNull(p_a), __bNull = IsNull(p_b);
			if (__aNull || __bNull) return __aNull && __bNull;
			return ReferenceEquals(p_a, p_b);
		}

		public static bool operator !=(Object p_a, Object p_b)
		{
			return !(p_a == p_b);
		}

		public static implicit operator bool(Object p_object)
		{
			return !IsNull(p_object);
		}

		public override bool Equals(object p_other)
		{
			Object __other = p_other as Object;
			if (p_other != null && __other == null) return false;
			return this == __other;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
		#endregion

		#region Statics
		/// <summary>
		/// Destroys the object at the end of the frame, or p_time seconds later.
		/// </summary>
		public static void Destroy(Object p_object, float p_time = 0f)
		{
			if (IsNull(p_object)) return;
			Engine.ScheduleDestroy(p_object, p_time);
		}

		public static void DestroyObject(Object p_object, float p_time = 0f)
		{
			Destroy(p_object, p_time);
		}

		public static void DestroyImmediate(Object p_object, bool p_allowDestroyingAssets = false)
		{
			if (IsNull(p_object)) return;
			Engine.DestroyNow(p_object);
		}

		public static void DontDestroyOnLoad(Object p_target)
		{
			GameObject __go = p_target as GameObject;
			if (p_target is Component) __go = ((Component)p_target).gameObject;
			if (__go != null) __go.m_dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object p_original)
		{
			return Engine.Clone(p_original, null, null);
		}

		public static Object Instantiate(Object p_original, Vector3 p_position, Quaternion p_rotation)
		{
			return Engine.Clone(p_original, p_position, p_rotation);
		}

		public static Object FindObjectOfType(Type p_type)
		{
			foreach (Object __object in Engine.LiveObjects(p_type)) return __object;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type p_type)
		{
			return new List<Object>(Engine.LiveObjects(p_type)).ToArray();
		}
		#endregion

		/// <summary>
		/// Makes the copy that Instantiate returns for an object that is neither a GameObject nor a
		/// component (a material, a ScriptableObject...). Engine types that hold collections override it.
		/// </summary>
		internal virtual Object CloneObject()
		{
			Object __copy = (Object)MemberwiseClone();
			__copy.m_destroyed = false;
			return __copy;
		}
	}
}
