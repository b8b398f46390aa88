/*
 * Holds serializable configuration data for an asset bundle: a ScriptableObject asset, created
 * from the Tools menu, with tooltipped settings edited in the Inspector, plus a list of
 * bone-binding entries. No logic runs here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a body parent bone with an item root bone by name, with flags for syncing rotation and
/// position.
/// </summary>
[System.Serializable]
public class BindBoneProperty
{
    public string bodyParentBoneName;
    public string itemRootBoneName;
    public bool syncRotation;
    public bool syncPosition;

    public BindBoneProperty()
    { }
}

[System.Serializable]
[CreateAssetMenu(fileName = "ASConf", menuName = "Tools/Create Asset Bundle Configure", order = 0)]
public class AssetBundleConfigure : ScriptableObject
{
    [Tooltip("用户定义什么部位应该是被隐藏")]
    public HideItem[] HideItems;
    [Tooltip("AB包类型")]
    public ASItem ASItem;
    [Tooltip("五官替换的参数预制物")]
    public FaceShapeItem FaceShapeItem;
    [Tooltip("五官贴图素材")]
    public FaceTexturePart FaceTexturePart;
    [Tooltip("贴图类型(Texutre)")]
    public ETextureType ETextureType;
    [Tooltip("眉毛类型")]
    public int OrganType;
    [Tooltip("头发特性")]
    public HairProperty HairProperty;
    [Tooltip("肤色")]
    public Color BodySkinColor;
    [Tooltip("特效")]
    public FXProperty FXProperty;
    [Tooltip("镜头属性")]
    public CameraProperty CameraProperty;
    [Tooltip("痣")]
    public NevusProperty NevusProperty;
    [Tooltip("截图时间")]
    public float CaptureTime;

    [Tooltip("绑定骨骼点映射")]
    public List<BindBoneProperty> BindBonePropertyList;

    /// <summary>
    /// Hidden from the Inspector but still serialized, so it keeps any string assigned by script.
    /// </summary>
    [HideInInspector, Tooltip("时间搓")]
    public string BuildTime;

    [Tooltip("额外附加组件")]
    public List <Object > AdditionalObjects;
}
