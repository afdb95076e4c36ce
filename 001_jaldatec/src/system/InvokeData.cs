using System;
using UnityEngine;

namespace jaldatec.system
{
	/// <summary>
	/// A call set up in a scene: the method Method of the script Script on the object Target, with
	/// Arguments converted to the method's parameter types.
	/// </summary>
	[Serializable]
	public class InvokeData
	{
		public GameObject Target;
		public string Script;
		public string Method;
		public string[] Arguments = new string[0];

		public void Invoke()
		{
			Reflection<object>.Invoke(Target.GetComponent(Script), Method, (object[])Arguments);
		}
	}
}
