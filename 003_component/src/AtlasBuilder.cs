/*
 * Asset that stores an atlas texture alongside lists of source textures and rectangles.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class AtlasBuilder : ScriptableObject
{
    public Texture2D Atlas;
    public List<Texture2D> List;
    public List<Rect> UV;

    public void Build()
	{
	}
}
