// Stand-in for the engine's TextAsset, written for this port: a text file of the game's assets.
// The host or a test makes one from a string or from a file on disk (named after the file).
using System.IO;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		public string text { get; private set; }

		#region Stand-in control
		public static TextAsset FromString(string p_name, string p_text)
		{
			TextAsset __asset = new TextAsset();
			__asset.name = p_name;
			__asset.text = p_text;
			return __asset;
		}

		public static TextAsset FromFile(string p_path)
		{
			return FromString(Path.GetFileNameWithoutExtension(p_path), File.ReadAllText(p_path));
		}
		#endregion
	}
}
