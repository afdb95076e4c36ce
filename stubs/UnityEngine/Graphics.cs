// Stand-in for the engine's Graphics, written for this port: the drawing calls. Nothing is drawn.
namespace UnityEngine
{
	public static partial class Graphics
	{
		/// <summary>
		/// Would draw the part p_sourceRect (UVs) of the texture in p_screenRect, its borders
		/// (pixels) kept unscaled, tinted with p_color.
		/// </summary>
		public static void DrawTexture(Rect p_screenRect, Texture p_texture, Rect p_sourceRect, int p_leftBorder, int p_rightBorder, int p_topBorder, int p_bottomBorder, Color p_color, Material p_material)
		{
		}
	}
}
