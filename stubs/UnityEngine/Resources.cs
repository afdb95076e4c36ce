// Stand-in for the engine's Resources, written for this port: the assets of the game's Resources
// folders are whatever the host or a test registered under their path with Add; any other path
// loads null, as the engine answers for a missing asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		public static Object Load(string p_path)
		{
			Object __asset;
			return s_assets.TryGetValue(p_path, out __asset) ? __asset : null;
		}

		public static Object Load(string p_path, Type p_type)
		{
			Object __asset = Load(p_path);
			return p_type.IsInstanceOfType(__asset) ? __asset : null;
		}

		public static void UnloadAsset(Object p_asset)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { m_isDone = true };
		}

		#region Stand-in control
		public static void Add(string p_path, Object p_asset)
		{
			s_assets[p_path] = p_asset;
		}
		#endregion

		internal static void Reset()
		{
			s_assets.Clear();
		}
	}
}
