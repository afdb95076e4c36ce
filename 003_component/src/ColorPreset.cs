/*
 * Asset holding a named pair of lightmap and realtime colors.
 */
using UnityEngine;

public class ColorPreset : ScriptableObject
{
	public string presetName;
	public Color lightmapColor;
	public Color realtimeColor;
}
