/*
 * Holds one background texture entry: a type code, an optional GIF path, a FairyGUI texture and an
 * id.
 */
using UnityEngine;
using FairyGUI;

public class BgTexInfo
{
    public int type;
    public string gifPath;
    public NTexture texture;
    public int id;

    public BgTexInfo(int type, string gifPath, NTexture tex)
    {
        this.type = type;
        this.gifPath = gifPath;
        this.texture = tex;
    }

    /// <summary>
    /// Leaves gifPath null; neither constructor sets id, so it stays zero until assigned.
    /// </summary>
    public BgTexInfo(int type, NTexture tex)
    {
        this.type = type;
        this.texture = tex;
    }
}
