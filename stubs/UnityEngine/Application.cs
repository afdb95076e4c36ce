// Stand-in for the engine's Application, written for this port. A level load is carried out by the
// frame loop at the end of the frame (Engine.sceneLoader puts the scene's objects in place); the web
// page that ExternalCall reaches is whatever the host or a test sets in externalCallHandler.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		static Application()
		{
			Reset();
		}

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }

		#region Stand-in control
		/// <summary>
		/// The platform the game believes it runs on.
		/// </summary>
		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		/// <summary>
		/// The folder of the game's data; the streaming assets sit in its StreamingAssets folder.
		/// </summary>
		public static string dataPath { get; set; }
		/// <summary>
		/// Plays the browser page: called with the function name and arguments of each ExternalCall.
		/// </summary>
		public static Action<string, object[]> externalCallHandler;
		public static readonly List<string> openedURLs = new List<string>();
		#endregion

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static void LoadLevel(string p_name)
		{
			Engine.RequestLevel(p_name);
		}

		public static void LoadLevel(int p_index)
		{
			Engine.RequestLevel(Engine.levels[p_index]);
		}

		public static AsyncOperation LoadLevelAsync(string p_name)
		{
			return Engine.RequestLevel(p_name);
		}

		public static AsyncOperation LoadLevelAsync(int p_index)
		{
			return Engine.RequestLevel(Engine.levels[p_index]);
		}

		public static void ExternalCall(string p_function, params object[] p_args)
		{
			if (externalCallHandler != null) externalCallHandler(p_function, p_args);
		}

		public static void OpenURL(string p_url)
		{
			openedURLs.Add(p_url);
		}

		internal static void Reset()
		{
			loadedLevelName = "";
			loadedLevel = -1;
			targetFrameRate = -1;
			platform = RuntimePlatform.LinuxPlayer;
			systemLanguage = SystemLanguage.English;
			dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
			externalCallHandler = null;
			openedURLs.Clear();
		}
	}
}
