using System.Collections.Generic;
using AvatarProject;
using UnityEngine;

/// <summary>
/// Keeps the avatar models and one pooled instance per key. The models are art: here they are blank
/// placeholders with the parts the code looks up by name (the "body" mesh with its face and body
/// materials, the eye meshes "e_L"/"e_R", the skeleton from "Bip001" down to the head bone, and the
/// face-pinch bones named in PitchFaceConst under "head_all_p_N", with their PFConfigContainer).
/// The templates sit under an inactive holder, as a prefab would, so only their copies run.
/// </summary>
public class ObjectPoolManager : MonoSingleton<ObjectPoolManager>
{
    public const string AvatarModelName = "AvatarModel";
    public const string GameAvatarModelName = "GameAvatarModel";
    public const string HeadBoneName = "Bip001_Head";

    private GameObject mHolder;
    private GameObject mAvatarModel;
    private GameObject mGameAvatarModel;
    private readonly Dictionary<string, GOPoolItem> mItems = new Dictionary<string, GOPoolItem>();

    public GameObject AvatarModel
    {
        get
        {
            if (mAvatarModel == null)
                mAvatarModel = CreatePlaceholder(AvatarModelName);
            return mAvatarModel;
        }
    }

    public GameObject GameAvatarModel
    {
        get
        {
            if (mGameAvatarModel == null)
                mGameAvatarModel = CreatePlaceholder(GameAvatarModelName);
            return mGameAvatarModel;
        }
    }

    public GameObject AvatarObj => AvatarModel;

    /// <summary>
    /// The item already pooled under the key, or a new copy of the prefab kept under it.
    /// </summary>
    public T Use<T>(GameObject prefab, string key) where T : GOPoolItem, new()
    {
        GOPoolItem item;
        if (mItems.TryGetValue(key, out item) && item is T)
            return (T)item;

        var newItem = new T();
        newItem.Create(prefab, key);
        mItems[key] = newItem;
        return newItem;
    }

    /// <summary>
    /// Drops the items whose object has been destroyed.
    /// </summary>
    public new void Update()
    {
        var dead = new List<string>();
        foreach (var pair in mItems)
        {
            if (!pair.Value.GameObject)
                dead.Add(pair.Key);
        }
        foreach (var key in dead)
            mItems.Remove(key);
    }

    /// <summary>
    /// Destroys every pooled object; the models are kept.
    /// </summary>
    public void CleanAll()
    {
        foreach (var item in mItems.Values)
            item.Release();
        mItems.Clear();
    }

    private GameObject CreatePlaceholder(string name)
    {
        if (mHolder == null)
        {
            mHolder = new GameObject("ObjectPoolModels");
            mHolder.SetActive(false);
            Object.DontDestroyOnLoad(mHolder);
        }

        var model = new GameObject(name);
        model.transform.SetParent(mHolder.transform, false);
        model.AddComponent<Animator>();

        var body = new GameObject(AvatarTexture.AvatarBodyMeshName);
        body.transform.SetParent(model.transform, false);
        var bodyRenderer = body.AddComponent<SkinnedMeshRenderer>();
        bodyRenderer.sharedMesh = new Mesh {name = AvatarTexture.AvatarBodyMeshName};
        // One blend shape per tracked expression, which the expression relay sets by index.
        for (int i = 0; i < STMobileAvatar.ExpressionCount; i++)
            bodyRenderer.sharedMesh.AddBlendShapeFrame("expression_" + i, 100f, new Vector3[0], null, null);
        var faceMat = new Material(GetShader(16, "Avatar/BodyFaceTextureChanger"));
        faceMat.name = "Face";
        var bodyMat = new Material(GetShader(8, "Avatar/BodyNormal"));
        bodyMat.name = "Body";
        bodyRenderer.sharedMaterials = new[] {faceMat, bodyMat};

        foreach (var eyeName in new[] {AvatarTexture.AvatarEyeLMeshName, AvatarTexture.AvatarEyeRMeshName})
        {
            var eye = new GameObject(eyeName);
            eye.transform.SetParent(model.transform, false);
            var eyeMat = new Material(GetShader(8, "Avatar/BodyNormal"));
            eyeMat.name = "Eye";
            eye.AddComponent<SkinnedMeshRenderer>().sharedMaterial = eyeMat;
        }

        // The skeleton along the path the code looks bones up by, with the face-pinch bones under
        // the head.
        Transform parent = model.transform;
        foreach (var boneName in new[] {"Bip001", "Bip001_Pelvis", "Bip001_Spine", "Bip001_Spine1", "Bip001 Neck", HeadBoneName})
        {
            var bone = new GameObject(boneName);
            bone.transform.SetParent(parent, false);
            parent = bone.transform;
        }
        var head = parent;
        head.localPosition = new Vector3(0f, 1.5f, 0f);
        new GameObject("Head_S_N").transform.SetParent(head, false);
        new GameObject("eye_S_N").transform.SetParent(head, false);
        var headAll = new GameObject("head_all_N").transform;
        headAll.SetParent(head, false);
        var faceRoot = new GameObject(PitchFaceConst.head_all_p_N).transform;
        faceRoot.SetParent(headAll, false);
        var added = new HashSet<string> {PitchFaceConst.head_all_p_N};
        // The eye rigs and brows the animation and face driving look up by path.
        foreach (var side in new[] {"L", "R"})
        {
            AddPath(faceRoot, added, "eye_" + side, "eye_p_" + side, "eyeball_" + side, "eyeball_p_" + side);
            var lids = AddPath(faceRoot, added, "eye_" + side, "eye_p_" + side, "eye_s_" + side);
            for (int i = 1; i <= 4; i++)
                AddPath(lids, added, "eye_0" + i + "_" + side, "eye_0" + i + "_p_" + side);
            AddPath(faceRoot, added, "eyebrow_" + side);
        }
        var boneGroups = new[]
        {
            PitchFaceConst.FacePartBones, PitchFaceConst.EyebrowPartBones, PitchFaceConst.EyePartBones,
            PitchFaceConst.NosePartBones, PitchFaceConst.MouthPartBones
        };
        foreach (var group in boneGroups)
        {
            foreach (var boneName in group)
            {
                if (string.IsNullOrEmpty(boneName) || added.Contains(boneName))
                    continue;
                AddPath(faceRoot, added, boneName);
            }
        }

        model.AddComponent<AnimComponent>();
        AddPitchFaceConfig(model, faceRoot);
        return model;
    }

    /// <summary>
    /// The face-pinch setup of the model: the handle points of each face part (data shipped in
    /// Resources/PitchFace) and the rest transforms of the face bones.
    /// </summary>
    private static void AddPitchFaceConfig(GameObject model, Transform faceRoot)
    {
        var handlePoints = ScriptableObject.CreateInstance<HandlePointSet>();
        handlePoints.FaceHandlePoint = Resources.Load<FaceHandlePoint>("PitchFace/FaceHandlePoint");
        handlePoints.NoseHandlePoint = Resources.Load<NoseHandlePoint>("PitchFace/NoseHandlePoint");
        handlePoints.MouthHandlePoint = Resources.Load<MouthHandlePoint>("PitchFace/MouthHandlePoint");
        handlePoints.EyeHandlePoint = Resources.Load<EyeHandlePoint>("PitchFace/EyeHandlePoint");
        handlePoints.EyebrowHandlePoint = Resources.Load<EyebrowHandlePoint>("PitchFace/EyebrowHandlePoint");

        var origin = ScriptableObject.CreateInstance<OriginTransDataSet>();
        foreach (var bone in faceRoot.GetComponentsInChildren<Transform>(true))
        {
            var data = new BoneData(bone.name);
            data.LocalPosition = bone.localPosition;
            data.LocalRotation = bone.localEulerAngles;
            data.LocalScale = bone.localScale;
            origin.Datas.Add(data);
        }

        var config = model.AddComponent<PFConfigContainer>();
        config.HandlePointeSet = handlePoints;
        config.OriginDataSet = origin;
    }

    /// <summary>
    /// The child path under parent (made where missing); returns its last node.
    /// </summary>
    private static Transform AddPath(Transform parent, HashSet<string> added, params string[] names)
    {
        foreach (var boneName in names)
        {
            var child = parent.Find(boneName);
            if (child == null)
            {
                child = new GameObject(boneName).transform;
                child.SetParent(parent, false);
                added.Add(boneName);
            }
            parent = child;
        }
        return parent;
    }

    private static Shader GetShader(int index, string fallbackName)
    {
        var shaders = MonoSingleton<AvatarManager>.instance.shaderPreloader;
        if (shaders != null && index < shaders.Count && shaders[index] != null)
            return shaders[index];
        return Shader.Find(fallbackName);
    }
}
