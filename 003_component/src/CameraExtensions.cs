using UnityEngine;

/// <summary>
/// The size in pixels of what a camera draws on: the screen.
/// </summary>
public static class CameraExtensions
{
	public static int GetScreenWidth(this Camera p_camera)
	{
		return Screen.width;
	}

	public static int GetScreenHeight(this Camera p_camera)
	{
		return Screen.height;
	}
}
