/*
 * At start, tints this renderer's materials using the first palette whose Level text appears in
 * the lowercased scene name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneTint : MonoBehaviour {

	[System.Serializable]
	public class Pallete {
		public string Level;
		public Color Color;
		public Color Additive;
	}
	public List<Pallete> PalleteList;
	
	void Start() {
		string k_levelName = Application.loadedLevelName;
		foreach(Pallete k_data in PalleteList) {
			if(k_levelName.ToLower().Contains(k_data.Level)) {
				Renderer k_renderer = renderer;
				if(k_renderer) { 
					// Shared materials are changed, so every renderer using them gets the tint.
					// Each one gets _Color or else _Tint, plus _AdditiveColor where present.
					foreach(Material k_mat in k_renderer.sharedMaterials) {
						if(k_mat.HasProperty("_Color")) {
							k_mat.SetColor("_Color", k_data.Color);
						} else if(k_mat.HasProperty("_Tint")) {
							k_mat.SetColor("_Tint", k_data.Color);
						}
						if(k_mat.HasProperty("_AdditiveColor")) {
							k_mat.SetColor("_AdditiveColor", k_data.Additive);
						}
					}
				}
				break;
			}
		}
	}
}
