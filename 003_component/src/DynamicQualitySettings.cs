/*
 * Chooses once per app run, outside the Editor, whether to use SD or HD NGUI atlases and textures
 * from the screen's physical size or pixel height, with an inspector override. For each reference
 * atlas it loads the matching "_sd" and "_hd" prefabs from Resources and points the reference's
 * replacement at one of them. It then unloads the variant it did not pick. If HD textures were
 * chosen, it raises the quality level by one.
 */
using System;
using UnityEngine;

public class DynamicQualitySettings : MonoBehaviour
{
	public UIAtlas[] atlasesToSwitch;
	public QualitySetting Method;
	public int referenceGuiHeight = 1536;
	public float resolutionCutoffFactor = 0.45f;
	public float screenDiagonalCutoffSize = 6;
	public int textureResolutionCutoffDpi = 280;
	public int textureResolutionCutoffHeight = 600;
	
	public enum QualitySetting {AutoDetect, ForceSD, ForceHD};
	
	/// <summary>
	/// Static, so the check runs only in the first Start of any instance during the app's lifetime.
	/// </summary>
	private static bool firstTimeInit = true;

	private void Start()
	{
		// don't run for Editor, due to immensely annoying Texture resize dialog boxes
		if(Application.isEditor){ return; }
		
		// don't run if we already ran once
		if(!firstTimeInit){ return; }
		firstTimeInit=false;
		
		bool hdLayout = false;
		bool hdTextures = false;
		
		float diagonalScreenInches = -1;

		// A dpi of zero means the platform does not report it, so pixel height is used instead;
		// the default layout cutoff is 0.45 × 1536 = 691.2 pixels.
		if (Screen.dpi == 0)
		{
			if(Screen.height > textureResolutionCutoffHeight) { hdTextures = true; }
			if(Screen.height > resolutionCutoffFactor * referenceGuiHeight) { hdLayout = true; }
		}
		else
		{
			float horizInches = Screen.width / Screen.dpi;
			float vertInches = Screen.height / Screen.dpi;
			// A 1080×1920 screen at 400 dpi is 2.7 × 4.8 inches, about 5.5 inches diagonal, so it
			// falls to the dpi test below.
			diagonalScreenInches = Mathf.Sqrt(horizInches * horizInches + vertInches * vertInches);
			
			if(diagonalScreenInches >= screenDiagonalCutoffSize)  // if it's a tablet, use HD atlas & textures
			{
				hdTextures = true;
				hdLayout = true;
			}
			else  // if screen is hi res, use HD textures
			{
				if (Screen.dpi >= textureResolutionCutoffDpi)
				{
					hdTextures = true;
					hdLayout = true;
				}
			}
		}
		
		// check for DynamicQualitySettings overrides
		if(Method == QualitySetting.ForceSD){
			hdTextures = false;
			hdLayout = false;
		}else if(Method == QualitySetting.ForceHD){
			hdTextures = true;
			hdLayout = true;
		}

		// switch atlases
		foreach(UIAtlas atlas in atlasesToSwitch){
			if(atlas == null) { continue; }
			// A reference atlas named "ui_reference" yields "ui", so "ui_sd" and "ui_hd" are
			// loaded.
			string atlasNameBase = atlas.name.Substring(0,atlas.name.LastIndexOf("_reference"));
			UIAtlas sdAtlas = null;
			UIAtlas hdAtlas = null;

            UnityEngine.Object sdObject = Resources.Load(atlasNameBase + "_sd");
            if (sdObject) { sdAtlas = (sdObject as GameObject).GetComponent<UIAtlas>(); }

            UnityEngine.Object hdObject = Resources.Load(atlasNameBase + "_hd");
            if (hdObject) { hdAtlas = (hdObject as GameObject).GetComponent<UIAtlas>(); }

            // HD is used whenever no SD prefab exists, even for an SD layout.
            if (hdLayout || sdAtlas == null) { atlas.replacement = hdAtlas; } else { atlas.replacement = sdAtlas; }

            // do some cleanup
			UIAtlas[] usedAtlasesList = new UIAtlas[]{sdAtlas, hdAtlas};
			
			foreach(UIAtlas usedAtlas in usedAtlasesList){
				if((usedAtlas != null) && (usedAtlas != atlas.replacement)){
					Texture atlasMainTexture = usedAtlas.spriteMaterial.mainTexture;
					Material atlasMaterial = usedAtlas.spriteMaterial;

                    // Texture and material are detached before unloading so the atlas no longer
                    // references them.
                    usedAtlas.spriteMaterial.mainTexture = null;
					usedAtlas.spriteMaterial = null;
					
					Resources.UnloadAsset(usedAtlas);
					Resources.UnloadAsset(atlasMaterial);
					Resources.UnloadAsset(atlasMainTexture);
				}
			}
			sdAtlas = hdAtlas = null;
			usedAtlasesList = null;
		} // end foreach
 		
		if(hdTextures){
			QualitySettings.IncreaseLevel();
		}
		
		// clean up unused loaded resources. 
		Resources.UnloadUnusedAssets ();
	}

}
