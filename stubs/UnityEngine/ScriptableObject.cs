// Stand-in for the engine's ScriptableObject, written for this port: a data object outside any
// GameObject. An instance is live (FindObjectOfType sees it) from its creation to its destruction.
using System;

namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type p_type)
		{
			ScriptableObject __instance = (ScriptableObject)Activator.CreateInstance(p_type, true);
			Engine.OnScriptableCreated(__instance);
			return __instance;
		}

		internal override Object CloneObject()
		{
			ScriptableObject __copy = (ScriptableObject)Activator.CreateInstance(GetType(), true);
			Engine.CopyFields(this, __copy, null);
			__copy.name = name + "(Clone)";
			Engine.OnScriptableCreated(__copy);
			return __copy;
		}
	}
}
