/*
 * Serializable pair that keeps a texture and a color together in one field.
 */
using System;
using UnityEngine;

[Serializable]
public struct TextureAndColor
{
    public Texture texture;
    public Color color;
}
