// Stand-in for the engine's AndroidJavaObject, written for this port. There is no Java VM here: each
// call of a Java method is recorded in calls (class, method, arguments), where a test can read it,
// and answers the default value of the asked type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// One call of a Java method.
		/// </summary>
		public sealed class Record
		{
			public readonly string className;
			public readonly string method;
			public readonly object[] args;

			public Record(string p_className, string p_method, object[] p_args)
			{
				className = p_className;
				method = p_method;
				args = p_args;
			}

			public override string ToString()
			{
				return className + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")";
			}
		}

		/// <summary>
		/// Every Java method called so far, oldest first.
		/// </summary>
		public static readonly List<Record> calls = new List<Record>();

		protected readonly string m_className;

		protected AndroidJavaObject(string p_className)
		{
			m_className = p_className;
		}

		public void CallStatic(string p_method, params object[] p_args)
		{
			calls.Add(new Record(m_className, p_method, p_args));
		}

		public T GetStatic<T>(string p_field)
		{
			return default(T);
		}

		public void Dispose()
		{
		}
	}
}
