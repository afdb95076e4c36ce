/*
 * Swaps the scene's global fog settings for this component's values while it is enabled, and puts
 * the previous values back when it is disabled. Reset copies the current settings into the fields,
 * so a freshly added component starts out matching the scene.
 */
using UnityEngine;

public class ChangeFogProperties : MonoBehaviour {
	public bool fogEnabled;
	public Color fogColor;
	public FogMode fogMode;
	public float fogDensity;
	public float linearFogStart;
	public float linearFogEnd;

	/// <summary>
	/// Filled only by OnEnable with whatever was live at that moment. Two instances restore the
	/// original fog only if they are disabled in reverse order of enabling.
	/// </summary>
	bool _oldFogEnabled;
	Color _oldFogColor;
	FogMode _oldFogMode;
	float _oldFogDensity;
	float _oldLinearFogStart;
	float _oldLinearFogEnd;

	void Reset() {
		fogEnabled = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogMode = RenderSettings.fogMode;
		fogDensity = RenderSettings.fogDensity;
		linearFogStart = RenderSettings.fogStartDistance;
		linearFogEnd = RenderSettings.fogEndDistance;
	}

	void OnEnable() {
		_oldFogEnabled = RenderSettings.fog;
		RenderSettings.fog = fogEnabled;

		_oldFogColor = RenderSettings.fogColor;
		RenderSettings.fogColor = fogColor;

		_oldFogMode = RenderSettings.fogMode;
		RenderSettings.fogMode = fogMode;

		_oldFogDensity = RenderSettings.fogDensity;
		RenderSettings.fogDensity = fogDensity;

		_oldLinearFogStart = RenderSettings.fogStartDistance;
		RenderSettings.fogStartDistance = linearFogStart;
		
		_oldLinearFogEnd = RenderSettings.fogEndDistance;
		RenderSettings.fogEndDistance = linearFogEnd;
	}

	/// <summary>
	/// Writes back the snapshot taken by the matching OnEnable, overwriting any fog change made by
	/// another component in between.
	/// </summary>
	void OnDisable() {
		RenderSettings.fog = _oldFogEnabled;
		RenderSettings.fogColor = _oldFogColor;
		RenderSettings.fogMode = _oldFogMode;
		RenderSettings.fogDensity = _oldFogDensity;
		RenderSettings.fogStartDistance = _oldLinearFogStart;
		RenderSettings.fogEndDistance = _oldLinearFogEnd;
	}
}
