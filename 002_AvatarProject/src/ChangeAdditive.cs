/*
 * Dresses an actor additively. Each dress prefab is instantiated and parented to the joint for its
 * part, and it keeps its own renderers instead of being merged into a body mesh. Dress picks the
 * joint by DressType and resets the local transform. It then sets render queues and hair shader
 * values on every material, moves the object to the RTModel layer, tints hair, and raises
 * AvatarDress_Additive. The tex and hairColor values must be set before Dress for them to take
 * effect.
 */
using System;
using UnityEngine;

public class ChangeAdditive : Change
{
    public string tex;

    /// <summary>
    /// Color.clear means no hair color was set; Dress then uses the menu hair color, but only on
    /// the Player.
    /// </summary>
    private Color hairColor = Color.clear;

    public ChangeAdditive(GameObject actor, Transform hair = null, Transform headwear = null, Transform glass = null)
        : base(actor, hair, headwear, glass)
    {

    }

    public void SetHairColor(Color color)
    {
        hairColor = color;
    }

    public void SetObjTex(GameObject obj)
    {
        DressTextureConf dressTextureConf = obj.GetComponent<DressTextureConf>();
        if (dressTextureConf == null)
            return;
        // The texture is swapped only when the prefab has DressTextureConf and a tex name is set;
        // the swap targets the material of the first child renderer.
        if (!string.IsNullOrEmpty(tex))
        {
            dressTextureConf.GetTex(tex, obj.GetComponentInChildren<Renderer>().material, null);
        }
    }

    /// <summary>
    /// 换装
    /// </summary>
    /// <param name="dress"></param>
    /// <param name="abName"></param>
    public override void Dress(UnityEngine.Object dress, string abName)
    {
        if (dress == null || Actor == null)
            return;

        string part = changeContext.returnPart(abName);
        DressType dressType = GetDressType(part);

        GameObject obj = UnityEngine.Object.Instantiate(dress) as GameObject;
        // Instantiate adds "(Clone)" to the name, so the source name is copied back to keep the
        // two names equal.
        obj.name = dress.name;
        SetObjTex(obj);

        // Only dresses of the current user are registered in DressDataMgr.
        if (changeContext.uid == MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString())
        {
            DressDataMgr.Instance.AddDressDicItem(part, changeContext.uid, obj, true);
        }

        if (!Actor.CompareTag("Player") && changeContext != null)
        {
            AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(Actor, false, !AvatarManager.IsInGame());
        }

        // A part with no DressType is parented straight to the actor root.
        if (dressType == DressType.Count)
        {
            obj.transform.SetParent(Actor.transform);
        }
        else
        {
            if (joints[(int)dressType] != null)
            {
                if (dressType == DressType.Hair)
                {
                    // Before the new hair is attached, children of the hair joint whose names
                    // start with "F" or "MZ" are destroyed.
                    for (int i = 0; i < joints[(int)dressType].childCount; i++)
                    {
                        GameObject child = joints[(int)dressType].GetChild(i).gameObject;
                        if (child.name.StartsWith("F") || child.name.StartsWith("MZ"))
                        {
                            CommonTools.DestoryObject(child);
                        }
                    }
                }
                obj.transform.SetParent(joints[(int)dressType]);
            }
            else
            {
                // When the joint was not found, the dress is logged and parented to the actor root
                // instead.
                DebugHelper.Log("Dress joint is null!!!!!!!!!!!!");
                obj.transform.SetParent(Actor.transform);
            }
        }

        if (dressType == DressType.Hair || dressType == DressType.Headwear)
        {
            // Hair and headwear sit exactly on their joint with identity rotation; every other
            // part is rotated -90 degrees about X instead.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            if (obj.transform.childCount != 0)
            {
                // A Hair_T_N child inside the new object is also moved back to its parent's
                // origin.
                Transform hatGuan = obj.transform.Find("Hair_T_N");
                if (hatGuan != null)
                {
                    hatGuan.transform.localPosition = Vector3.zero;
                }
            }
        }
        else
        {
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        }

        var mrs = obj.GetComponentsInChildren<Renderer>();
        foreach (var mr in mrs)
        {
            foreach (var item in mr.materials)
            {
                if (dressType == DressType.Hair)
                {
                    // Hair materials that use the shader in preloader slot 4 get the hair gloss
                    // keyword, stylized fresnel turned on, and a black shadow color with alpha
                    // 120/255, about 0.47.
                    if (item.shader.name.Equals(MonoSingleton<AvatarManager>.GetInstance().shaderPreloader[4].name))
                    {
                        item.EnableKeyword("_HAIR_SPECGLOSSMAP");
                        item.SetFloat("_TCP2_STYLIZED_FRESNEL", 1);
                        item.SetColor("_SColor", new Color(0, 0, 0, 120.0f / 255));
                        item.enableInstancing = true;
                    }
                    else if (!item.shader.name.Equals("belvilia/Standard PBS Dress Outline") && item.shader.name.Equals(MonoSingleton<AvatarManager>.GetInstance().shaderPreloader[1].name))
                    {
                        // Queue 2994 puts these hair materials below both 3000 and the 2997 that
                        // SetDressShaderQueue uses.
                        item.renderQueue = 2994;
                    }
                    if (item.name.Contains("F029B"))
                    {
                        // A material name containing F029B stretches the whole hair object to 1.02
                        // on X.
                        obj.transform.localScale = new Vector3(1.02f, 1f, 1f);
                    }
                }
                else if (dressType != DressType.Glasses)
                {
                    // For parts other than hair and glasses, a shader name containing Transparent
                    // gives queue 3000 and any other gives 2000; glasses keep the queues they
                    // already have.
                    if (item.shader.name.Contains("Transparent"))
                    {
                        item.renderQueue = 3000;
                    }
                    else
                    {
                        item.renderQueue = 2000;
                    }
                }
                item.enableInstancing = true;
            }
        }

        // 90 RTModel 瞬间换装的主体layer没设置过，会闪
        MMGame_Math.SetLayer(obj, LayerMask.NameToLayer("RTModel"), false);

        string newkey = "New Material";
        string key = "F029B";
        if (dressType == DressType.Hair)
        {
            // An explicit hairColor wins. Only materials of the first renderer found whose names
            // contain "New Material" or "F029B" are tinted.
            if (hairColor != Color.clear)
            {
                Renderer renderer = obj.GetComponentInChildren<Renderer>(true);
                Material[] mats = renderer.materials;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i].name.Contains(newkey) || mats[i].name.Contains(key))
                    {
                        mats[i].color = hairColor;
                    }
                }
            }
            else
            {
                // Without an explicit color, only the Player takes the color from the hair menu
                // entry; other actors keep the prefab's color.
                if (Actor.CompareTag("Player"))
                {
                    Renderer renderer = obj.GetComponentInChildren<Renderer>(true);
                    Material[] mats = renderer.materials;
                    for (int i = 0; i < mats.Length; i++)
                    {
                        if (mats[i].name.Contains(newkey)||mats[i].name.Contains(key))
                        {
                            mats[i].color = MonoSingleton<AvatarProject.AvatarTextureManager>.instance[AvatarProject.EMenuType.hair].Color;
                        }
                    }
                }
            }
        }

        // Raised after every Dress call that passed the null check at the top.
        EventManager.instance.Raise(eSimpleEventID.AvatarDress_Additive);
    }
}
