/*
 * Abstract base for dressing an actor. The constructor or ResetActor resolves the attach joints
 * for hair, headwear and glasses. DressForAll is a shared step that instantiates a dress prefab,
 * hides the copy and registers it in DressDataMgr under its part and the context uid. SetContext
 * must be called before DressForAll, because the part name and uid come from the context.
 * Subclasses implement Dress and use GetDressType to turn a part name into a DressType.
 */
using UnityEngine;


/// <summary>
/// 换装父类
/// </summary>
public abstract class Change
{

    protected ChangeContext changeContext;

    /// <summary>
    /// 换装-合并
    /// </summary>
    /// <param name="dress"></param>
    /// <param name="abName"></param>
    public abstract void Dress(UnityEngine.Object dress, string abName);
    public GameObject Actor;


    public void SetContext(ChangeContext value)
    {
        this.changeContext = value;
    }


    /// <summary>
    /// 关节
    /// </summary>
    public Transform[] joints = new Transform[11];

    public Change(GameObject actor, Transform hair, Transform headwear, Transform glass)
    {
        Actor = actor;
        SetActorPoint(hair, headwear, glass);
    }
    public void ResetActor(GameObject actor, Transform hair, Transform headwear, Transform glass)
    {
        Actor = actor;
        SetActorPoint(hair, headwear, glass);
    }

    /// <summary>
    /// 统一的换装,换装的准备。
    /// </summary>
    /// <param name="dress"></param>
    /// <param name="abName"></param>
    /// <returns></returns>
    public virtual GameObject DressForAll(UnityEngine.Object dress, string abName, ref string part)
    {
        // Returns null and leaves part unchanged when there is no dress or no actor.
        if (dress == null || Actor == null)
            return null;
        GameObject dressObj = null;
        // part is set even when dress is not a GameObject, so in that case the caller gets the
        // part name with a null result.
        part = changeContext.returnPart(abName);
        if (dress is GameObject)
        {
            dressObj = GetDressPart(dress, ref part);
        }
        return dressObj;
    }

    private GameObject GetDressPart(UnityEngine.Object dress, ref string part)
    {
        GameObject dressObj = (UnityEngine.Object.Instantiate(dress)) as GameObject;
        if (dressObj == null)
            return null;
        // The copy starts inactive and is registered under part and uid before it is returned.
        dressObj.CustomSetActive(false);
        DressDataMgr.Instance.AddDressDicItem(part, changeContext.uid, dressObj, true);
        return dressObj;
    }

    public virtual GameObject DressForAll(UnityEngine.Object dress, string abName)
    {
        string part = string.Empty;
        return DressForAll(dress, abName, ref part);
    }

    /// <summary>
    /// 设置换装部分的shader渲染层级，防止物体错位（头发必须在身体之后）
    /// </summary>
    /// <param name="mat"></param>
    protected void SetDressShaderQueue(Material mat)
    {
        // 3000 - 3 gives queue 2997, three below 3000.
        mat.renderQueue = 3000 - 3;
    }

    /// <summary>
    /// 获取骨骼
    /// </summary>
    /// <param name="hair"></param>
    /// <param name="headwear"></param>
    /// <param name="glass"></param>
    private void SetActorPoint(Transform hair, Transform headwear, Transform glass)
    {
        if (hair == null)
        {
            // With no hair transform given, the head socket is found by its full bone path; Find
            // returns null if the rig does not have that path.
            joints[4] = Actor.transform.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/Head_S_N");
        }
        else
        {
            joints[4] = hair;
        }
        if (headwear == null)
        {
            // Headwear falls back to the hair joint, so a hat shares the head socket when no
            // headwear transform is passed.
            joints[3] = joints[4];
        }
        else
        {
            joints[3] = headwear;
        }
        if (glass == null)
        {
            // With no glass transform given, the eye socket is found by its full bone path under
            // the head.
            joints[7] = Actor.transform.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/eye_S_N");
        }
        else
        {
            joints[7] = glass;
        }
    }

    public DressType GetDressType(string part)
    {
        switch (part)
        {
            case "suit":
                return DressType.Suit;
            case "shirt":
                return DressType.Shirt;
            case "pants":
                return DressType.Pants;
            case "headwear":
                return DressType.Headwear;
            case "hair":
                return DressType.Hair;
            case "shoes":
                return DressType.Shoes;
            case "socks":
                return DressType.Socks;
            case "glasses":
                return DressType.Glasses;
            case "bgcolor":
                return DressType.BgColor;
            case "eye":
                return DressType.Eye;
            case "baldric":
                return DressType.Baldric;
            default:
                // Any other part name, including null, gives DressType.Count; ChangeAdditive.Dress
                // parents such parts to the actor root.
                return DressType.Count;
        }
    }
}
