/*
 * Holds a list of captured pose textures that callers add one at a time or replace as a whole, and
 * can then count, check, clear or write out as PNG files. The list is created in the constructor.
 * Clearing destroys every texture it holds, so the list owns its textures.
 */
using AvatarProject;
using System.Collections.Generic;
using UnityEngine;

public class AnimScreenShot
{
    public const int MAX_MEMORY_NUM = 29;
    public const int INCREASE_PER_NUM = 8;

    private List<Texture2D> mActionTex;
    public List<Texture2D> ActionTex { get { return mActionTex; } }

    public AnimScreenShot()
    {
        InitActionTex();
    }


    public void AddAciontTex(Texture2D texture)
    {
        if (mActionTex != null) mActionTex.Add(texture);
    }
    public void AddActionTex(Texture2D[] textures)
    {
        if (mActionTex!=null)
        {
            // The old textures are destroyed first, and then the list is replaced by a fresh copy
            // of the array.
            ClearActionTex();
            mActionTex = new List<Texture2D>(textures);
        }
    }
    public void ClearActionTex()
    {
        if (mActionTex!=null)
        {
            for (int i = 0; i < mActionTex.Count; i++)
            {
                // Entries are destroyed as well as removed, so a caller must not use a texture
                // again after clearing.
                GameObject.Destroy(mActionTex[i]);
                mActionTex[i] = null;
            }
            mActionTex.Clear();
        }
    }
    public int GetCount()
    {
        DebugHelper.Log("mActionTex: " + mActionTex);
        if (mActionTex != null)
        {
            DebugHelper.Log("mActionTex count: " + mActionTex.Count);
            return mActionTex.Count;
        }
        return 0;
    }

    public bool CheckActionTex()
    {
        return  mActionTex != null && mActionTex.Count >0;
    }

    public void SaveActionTexToLocal()
    {
        for (int i = 0; i < mActionTex.Count; i++)
        {
            // Files are named by their index in the list, so the third texture is written as
            // pos2.png under the pose texture path.
            AvatarProject.PFDataManager.WriteConfigToFile(mActionTex[i].EncodeToPNG(), string.Format("{0}pos{1}.png", AvatarProject.AssetsDataPath.PoseTexesLocalPath, i), AvatarProject.AssetsDataPath.PoseTexesLocalPath);
        }
    }

    private void InitActionTex()
    {
        if (mActionTex==null)
        {
            mActionTex = new List<Texture2D>();
        }
    }
}
