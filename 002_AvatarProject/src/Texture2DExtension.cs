/*
 * Uploads a texture with regenerated mipmaps and frees its CPU-side copy, so it can no longer be
 * read.
 */
using UnityEngine;
using DG.Tweening;
public static class Texture2DExtension
{
    public static void ApplyReadOnly(this Texture2D tex)
    {
        tex.Apply(true, true);
    }
}
