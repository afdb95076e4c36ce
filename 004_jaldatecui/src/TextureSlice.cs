/*
 * Serializable pairing of a texture with a rectangle inside it.
 */
using UnityEngine;
using System;

namespace jaldatec.ui
{
    [Serializable]
    public class TextureSlice
    {
        public Texture texture;
        public Rect slice;
    }
}
