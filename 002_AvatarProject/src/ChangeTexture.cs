/*
 * Applies texture-only outfit changes. It finds the item already placed on a part and asks that
 * item's DressTextureConf to apply the named texture to the item's materials. When the actor
 * itself has a SkinnedMeshRenderer, the same texture goes to the actor's matching merged
 * materials. Dress decides whether the combine helper merges first: merging is skipped only when
 * the placed item's name contains the texture name and the flag from SetType is false.
 * ChangeContext must supply the context and the combine helper before Dress is called.
 */
using UnityEngine;
using LuaInterface;

/// <summary>
/// 更换贴图操作
/// </summary>
public class ChangeTexture : Change {

    /// <summary>
    /// 合并操作
    /// </summary>
    bool needCombine;
    ChangeCombine changeCombine;
    public ChangeTexture(GameObject actor, Transform hair = null, Transform headwear = null, Transform glass = null)
        : base(actor, hair, headwear, glass) { }

    public void SetType(bool isBool)
    {
        needCombine = isBool;
    }

    public void SetCombine(ChangeCombine value)
    {
        changeCombine = value;
    }

    /// <summary>
    /// 换贴图
    /// </summary>
    /// <param name="dressName"></param>
    /// <param name="part"></param>
    public void ChangeDressObjTex(string dressName, string part)
    {
        // An empty name changes nothing.
        if (!string.IsNullOrEmpty(dressName))
        {
            GameObject objectInScene = DressDataMgr.Instance.GetDressItem(part, changeContext.uid);
            if (objectInScene == null)
            {
                return;
            }
            DressTextureConf thisTextureConf = objectInScene.GetComponent<DressTextureConf>();
            SkinnedMeshRenderer actorMesh = Actor.GetComponent<SkinnedMeshRenderer>();
            // True when the actor carries a merged SkinnedMeshRenderer, which has its own copies
            // of the dress materials to retexture.
            bool isActor = actorMesh != null;
            // Uses the first renderer registered for the part; that array must not be empty.
            SkinnedMeshRenderer objectInSceneMesh = DressDataMgr.Instance.GetDressSkinnedMesh(part, changeContext.uid)[0];
            if (objectInSceneMesh == null || thisTextureConf == null)
            {
                return;
            }
            // dressName must contain an underscore; otherwise IndexOf gives -1 and Substring
            // throws.
            string oDressName = dressName.Substring(0, dressName.IndexOf("_"));
            // For a suit, every item material gets the texture. In each callback, actor materials
            // whose name before the first underscore contains the dress prefix are textured too.
            // For example, "s1_red" matches an actor material named "s1_Mat". The actor pass
            // repeats once per item material.
            if (part.Equals("suit"))
            {
                Material[] mats = null;
                mats = objectInSceneMesh.materials;
                for (int i = 0; i < mats.Length; i++)
                {
                    thisTextureConf.GetTex(dressName, mats[i], () =>
                    {
                        if (isActor)
                        {
                            mats = actorMesh.materials;
                            for (int j = 0; j < mats.Length; j++)
                            {
                                string targetName = mats[j].name;
                                string targetOriginal = targetName;
                                if (targetName.IndexOf("_") != -1)
                                {
                                    targetOriginal = targetName.Substring(0, targetName.IndexOf("_"));
                                }
                                string dressNameMain = dressName;
                                if (dressName.IndexOf("_") != -1)
                                {
                                    dressNameMain = dressName.Substring(0, dressName.IndexOf("_"));
                                }
                                if (targetOriginal.IndexOf(dressNameMain) != -1)
                                {
                                    thisTextureConf.GetTex(dressName, mats[j], null);
                                }
                            }
                        }
                    });
                }
            }
            else
            {
                // Other parts texture only the item's first material. On the actor, any material
                // whose name contains the prefix is textured, except those containing "Body".
                Material mat = objectInSceneMesh.material;
                thisTextureConf.GetTex(dressName, mat, () =>
                {
                    if (isActor)
                    {
                        Material[] mats = Actor.GetComponent<SkinnedMeshRenderer>().materials;
                        for (int i = 0; i < mats.Length; i++)
                        {
                            string targetName = mats[i].name;
                            if (targetName.IndexOf(oDressName) != -1
                                && !targetName.Contains("Body"))
                            {
                                thisTextureConf.GetTex(dressName, mats[i], null);
                            }
                        }
                    }
                });

            }
        }
    }

    /// <summary>
    /// Merges through the combine helper when asked, then retextures. The asset's own name is used
    /// as the texture name.
    /// </summary>
    void ChangeTextureHandler(UnityEngine.Object dress, string part, bool needCombine = true,string abName="")
    {
        if (needCombine)
        {
            changeCombine.Dress(dress, abName);
        }
        ChangeDressObjTex(dress.name, part);
    }

    /// <summary>
    /// 请求更换贴图
    /// </summary>
    /// <param name="dress">贴图</param>
    /// <param name="abName">贴图ab路径</param>
    public override void Dress(UnityEngine.Object dress, string abName)
    {
        if (dress == null || Actor == null)
        {
            return;
        }

        string part = changeContext.returnPart(abName);
        GameObject objectItem = DressDataMgr.Instance.GetDressItem(part, changeContext.uid);

        // Without a placed item or a merged actor renderer, it always merges first.
        if (objectItem != null && Actor.GetComponent<SkinnedMeshRenderer>() != null)
        {
            // If the placed item already shows this texture's model, the SetType flag decides
            // whether to merge. Otherwise it always merges.
            if (objectItem.name.Contains(dress.name))
            {
                ChangeTextureHandler(dress, part, needCombine, abName);
                return;
            }
            else
            {
                ChangeTextureHandler(dress, part, true, abName);
            }
        }
        else
        {
            ChangeTextureHandler(dress, part, true, abName);
        }
    }


    /// <summary>
    /// 所有换装的换贴图,(没有DressOver事件)
    /// </summary>
    /// <param name="dress"></param>
    /// <param name="abName"></param>
    /// <returns></returns>
    public override GameObject DressForAll(UnityEngine.Object dress, string abName)
    {
        string partN = string.Empty;
        // The base call fills partN through ref, and that part name is then used to find the item
        // to retexture. The method always returns null.
        base.DressForAll(dress, abName, ref partN);
        // 换贴图
        if (dress != null)
        {
            ChangeDressObjTex(dress.name, partN);
        }
        return null;
    }

}
