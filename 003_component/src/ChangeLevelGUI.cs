/*
 * Draws a translucent row of small bold buttons, one per LevelList entry. A click loads that scene
 * through the application's clean load path.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeLevelGUI : OmniverseEntity
{
	public List<string> LevelList;
	
	private void OnGUI()
	{
        GUI.color = new Color(1f, 1f, 1f, 0.8f);
        GUILayout.BeginHorizontal();
        for (int i = 0; i < LevelList.Count; i++) {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.fontSize = 10;
            style.fontStyle = FontStyle.Bold;
            if (GUILayout.Button(LevelList[i], style)) {
                application.LoadLevel(LevelList[i], true);
            }
        }
        GUILayout.EndHorizontal();
        // GUI.color is shared IMGUI state, so it is reset to keep later drawing from staying at
        // 0.8 alpha.
        GUI.color = Color.white;
	}
}
