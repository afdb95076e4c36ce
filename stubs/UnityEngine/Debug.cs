// Stand-in for the engine's Debug, written for this port: the log goes to standard output; lines
// drawn for the editor are dropped.
using System;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static void Log(object p_message)
		{
			Console.WriteLine(p_message);
		}

		public static void LogWarning(object p_message)
		{
			Console.WriteLine("Warning: " + p_message);
		}

		public static void LogError(object p_message)
		{
			Console.WriteLine("Error: " + p_message);
		}

		public static void LogException(Exception p_exception)
		{
			Engine.exceptions.Add(p_exception);
			Console.WriteLine("Exception: " + p_exception);
		}

		public static void DrawLine(Vector3 p_start, Vector3 p_end, Color p_color = default(Color), float p_duration = 0f)
		{
		}
	}
}
