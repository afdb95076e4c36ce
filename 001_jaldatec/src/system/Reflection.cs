using System;
using System.Collections.Generic;
using System.Reflection;

namespace jaldatec.system
{
	/// <summary>
	/// Reads, writes and calls members of an object by name: properties and fields of any access
	/// level, looked up from the object's own class to its bases.
	/// </summary>
	public static class Reflection<T>
	{
		const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static Dictionary<string, MemberInfo> m_members = new Dictionary<string, MemberInfo>();

		/// <summary>
		/// Reads the member and converts it to V (so an int member can be read as a float).
		/// </summary>
		public static V Get<V>(T p_target, string p_member)
		{
			MemberInfo __member = Find(p_target, p_member);
			object __value = (__member is PropertyInfo) ? ((PropertyInfo)__member).GetValue(p_target, null) : ((FieldInfo)__member).GetValue(p_target);
			return (V)Convert(__value, typeof(V));
		}

		public static void Set(T p_target, string p_member, object p_value)
		{
			MemberInfo __member = Find(p_target, p_member);
			if (__member is PropertyInfo) ((PropertyInfo)__member).SetValue(p_target, Convert(p_value, ((PropertyInfo)__member).PropertyType), null);
			else ((FieldInfo)__member).SetValue(p_target, Convert(p_value, ((FieldInfo)__member).FieldType));
		}

		/// <summary>
		/// Calls the method of that name that takes as many parameters as there are arguments, each
		/// argument converted to its parameter's type.
		/// </summary>
		public static object Invoke(T p_target, string p_method, params object[] p_args)
		{
			if (p_args == null) p_args = new object[0];
			for (Type __type = p_target.GetType(); __type != null; __type = __type.BaseType)
			{
				foreach (MethodInfo __method in __type.GetMethods(FLAGS))
				{
					ParameterInfo[] __parameters = __method.GetParameters();
					if (__method.Name != p_method || __parameters.Length != p_args.Length) continue;
					object[] __args = new object[p_args.Length];
					for (int i = 0; i < __args.Length; i++) __args[i] = Convert(p_args[i], __parameters[i].ParameterType);
					return __method.Invoke(p_target, __args);
				}
			}
			throw new MissingMethodException(p_target.GetType().Name, p_method);
		}

		static MemberInfo Find(T p_target, string p_member)
		{
			Type __target = p_target.GetType();
			string __key = __target.AssemblyQualifiedName + ":" + p_member;
			MemberInfo __found;
			if (m_members.TryGetValue(__key, out __found)) return __found;
			for (Type __type = __target; __type != null && __found == null; __type = __type.BaseType)
			{
				__found = (MemberInfo)__type.GetProperty(p_member, FLAGS) ?? __type.GetField(p_member, FLAGS);
			}
			if (__found == null) throw new MissingMemberException(__target.Name, p_member);
			return m_members[__key] = __found;
		}

		static object Convert(object p_value, Type p_type)
		{
			if (p_value == null || p_type.IsInstanceOfType(p_value)) return p_value;
			if (p_type.IsEnum) return (p_value is string) ? Enum.Parse(p_type, (string)p_value) : Enum.ToObject(p_type, p_value);
			return System.Convert.ChangeType(p_value, p_type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
