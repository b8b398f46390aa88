/*
 * Dresses an actor by merging all of its current clothing meshes into one SkinnedMeshRenderer on
 * the actor root. Dress registers the new part through DressForAll, then walks
 * DressDataMgr.DressSkinnedMeshDic for entries owned by the context uid. It drops hair, headwear
 * and glasses, chooses between suit entries and shirt-and-pants entries, adds a default shirt and
 * pants when they are missing, and passes the list to combineMeshUVHandler. combineMeshUVHandler
 * maps bones by name onto the actor's skeleton, sets up the materials, combines the meshes and
 * merges the dress mask textures into the body material. DressDicAllMesh rebuilds the same way
 * without a new part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangeCombine : Change
{
    #region DressType

    /// <summary>
    /// GAME_AVATAR clears dress masks from dress materials and skips the mask merge in
    /// SetTargetMeshRenderer.
    /// </summary>
    protected EAvatarType mAvatarType;

    private SkinnedMeshRenderer targetMeshRenerer;
    /// <summary>
    /// Passed as mergeSubMeshes; while it is false, each combine instance stays its own sub-mesh,
    /// which keeps one sub-mesh per material.
    /// </summary>
    private bool isCombine = false;
    private Material ActorMat;
    private string DressMaskName = "_DressMaskMap";
    /// <summary>
    /// 皮肤颜色
    /// </summary>
    private Color faceColor = Color.clear;
    /// <summary>
    /// Holds the part name from the last Dress call, written through DressForAll's ref argument,
    /// and is passed again by DressDicAllMesh.
    /// </summary>
    private string part = string.Empty;

    public ChangeCombine(GameObject actor, Transform hair = null, Transform headwear = null, Transform glass = null, EAvatarType avatarType = EAvatarType.APP_AVATAR)
        : base(actor, hair, headwear, glass)
    {
        // The actor must have a child named body with a SkinnedMeshRenderer that has at least two
        // materials; the second one receives the merged dress mask.
        targetMeshRenerer = actor.transform.Find("body").GetComponent<SkinnedMeshRenderer>();
        ActorMat = targetMeshRenerer.materials[1];
        mAvatarType = avatarType;
    }

    public void SetFaceColor(Color color)
    {
        faceColor = color;
    }

    /// <summary>
    /// Renderers already in the list are skipped, so entries that overlap are combined only once.
    /// </summary>
    private void AddToMeshs(SkinnedMeshRenderer[] mesh, ref List<SkinnedMeshRenderer> meshes)
    {
        for (int j = 0; j < mesh.Length; j++)
        {
            if (!meshes.Contains(mesh[j]))
            {
                meshes.Add(mesh[j]);
            }
        }
    }
    /// <summary>
    /// Packs needEvent and action into one object so they can travel through the timer's object
    /// argument and be unpacked in TryToDressDicAllMesh.
    /// </summary>
    private struct sDressDic
    {
        public bool needEvent;
        public Action action;
    }

    /// <summary>
    /// For example, while IsSuit is true an entry "12shirt" is dropped and "12shoes" is kept; while
    /// it is false, "12suit" is dropped.
    /// </summary>
    private void AddSuitOrShift(string key, SkinnedMeshRenderer[] skinnedMeshs, ref List<SkinnedMeshRenderer> meshes)
    {
        //当前有套装时不再添加与套装相关的换装模块
        if (DressDataMgr.Instance.IsSuit)
        {
            //套装不包含“上衣”和“裤子”的部分
            if (key.IndexOf("shirt") == -1 && key.IndexOf("pants") == -1)
            {
                AddToMeshs(skinnedMeshs, ref meshes);
            }
        }
        else
        {
            if (key.IndexOf("suit") == -1)
            {
                AddToMeshs(skinnedMeshs, ref meshes);
            }
        }
    }

    /// <summary>
    /// Every material gets instancing turned on and is added to the list. Returns false only for a
    /// null renderer, and the caller then skips that renderer's sub-meshes.
    /// </summary>
    private bool AddMeshMaterials(SkinnedMeshRenderer smr, ref List<Material> materials, sDressDic sdressDic)
    {
        if (smr == null)
            return false;

        Material[] mats = smr.materials;
        for (int m = 0; m < mats.Length; m++)
        {
            Material mat = mats[m];
            if (mat.name.Contains("Body"))
            {
                // The Player takes its skin color from the face menu entry; other actors use
                // faceColor only when it is set. Every body material then gets the face shadow
                // color, with rim and fresnel turned off.
                if (Actor.CompareTag("Player"))
                {
                    AvatarManager.Manager<AvatarCreater>().AvatarMaterialController.ChangeSpecialTextureColor(mat);
                    mat.SetColor("_Color", AvatarProject.AvatarTextureManager.instance[AvatarProject.EMenuType.face].Color);
                }
                else
                {
                    if (faceColor != Color.clear)
                        mat.color = faceColor;
                }
                
                mat.SetColor("_SColor", AvatarProject.AvatarTextureManager.instance[AvatarProject.EMenuType.faceshadow].Color);
                mat.SetFloat("_RimStrength", 0);
                mat.SetFloat("_TCP2_STYLIZED_FRESNEL", 0);
            }
            else
            {
                // Non-body dress materials go to queue 2997.
                SetDressShaderQueue(mat);
            }
            if (mAvatarType == EAvatarType.GAME_AVATAR)
            {
                if (mat.HasProperty(DressMaskName))
                    mat.SetTexture(DressMaskName, null);
            }
            mat.enableInstancing = true;
        }
        materials.AddRange(mats);
        return true;
    }

    private void AddCombineInstance(int sub, SkinnedMeshRenderer smr, ref List<CombineInstance> combineInstances)
    {
        CombineInstance combineInstance = new CombineInstance();
        combineInstance.mesh = smr.sharedMesh;
        combineInstance.subMeshIndex = sub;
        // Contains compares the struct field by field, so the same mesh with the same sub-mesh
        // index is added only once.
        if (combineInstances.Contains(combineInstance))
            return;
        combineInstances.Add(combineInstance);
    }

    private void SetTargetMeshRenderer(Material[] materials)
    {
        // Collects every non-null _DressMaskMap texture from the combined materials. When there
        // are any, CommonTools.UVMix merges them into one texture for the body material; when
        // there are none, the body mask is cleared.
        if (mAvatarType != EAvatarType.GAME_AVATAR)
        {
            List<Texture2D> textures = new List<Texture2D>();
            for (int i = 0; i < materials.Length; i++)
            {
                Material mat = materials[i];
                if (mat.HasProperty(DressMaskName))
                {
                    Texture texture = mat.GetTexture(DressMaskName);
                    if (texture != null)
                    {
                        textures.Add(texture as Texture2D);
                    }
                }
            }
            if (textures.Count > 0)
            {
                if (mAvatarType == EAvatarType.GAME_AVATAR && MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString() != changeContext.uid)
                {
                    ActorMat.SetTexture(DressMaskName, textures[0]);
                }
                else
                {
                    Texture2D Mix = CommonTools.UVMix(textures.ToArray());
                    ActorMat.SetTexture(DressMaskName, Mix);
                }
            }
            else
            {
                ActorMat.SetTexture(DressMaskName, null);
            }
        }
       
        targetMeshRenerer.materials[1] = ActorMat;


    }

    /// <summary>
    /// 合并换装
    /// </summary>
    /// <param name="meshes">衣服对象集合</param>
    /// <param name="sdressDic"></param>
    private void combineMeshUVHandler(List<SkinnedMeshRenderer> meshes, sDressDic sdressDic)
    {
        List<Material> materials = new List<Material>();
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Transform> bones = new List<Transform>();
        List<Transform> trans = new List<Transform>();
        // Builds a name lookup over all of the actor's transforms, including inactive ones,
        // keeping the first transform for each name. This lets the combined mesh be driven by the
        // actor's own bones rather than the bones of the dress copies.
        trans.AddRange(Actor.GetComponentsInChildren<Transform>(true));
        var nameDic = new Dictionary<string, Transform>();
        for (int i = 0; i < trans.Count; i++)
        {
            if (!nameDic.ContainsKey(trans[i].name))
            {
                nameDic.Add(trans[i].name, trans[i]);
            }
        }

        for (int i = 0; i < meshes.Count; i++)
        {
            SkinnedMeshRenderer smr = meshes[i];

            if (smr == null || smr.sharedMesh == null)
                continue;
            // A renderer whose mesh is already combined is skipped entirely, materials included.
            if (combineInstances.Exists(c => c.mesh == smr.sharedMesh))
                continue;
            if (!AddMeshMaterials(smr, ref materials, sdressDic))
                continue;
            for (int sub = 0; sub < smr.sharedMesh.subMeshCount; sub++)
            {
                AddCombineInstance(sub, smr, ref combineInstances);

                // The renderer's bones are appended once per sub-mesh, in the renderer's bone
                // order; bone names not found on the actor are left out.
                for (int k = 0; k < smr.bones.Length; k++)
                {
                    string boneName = smr.bones[k].name;
                    if (nameDic.TryGetValue(boneName, out var transform))
                    {
                        bones.Add(transform);
                    }
                }
            }
        }

        // The combined result lives on a SkinnedMeshRenderer on the actor root, which gets an
        // empty mesh the first time through.
        SkinnedMeshRenderer tSkin = Actor.GetComponent<SkinnedMeshRenderer>();
        if (tSkin == null)
        {
            tSkin = Actor.AddComponent<SkinnedMeshRenderer>();
        }
        if (tSkin.sharedMesh == null)
        {
            tSkin.sharedMesh = new Mesh();
        }

        // With useMatrices false, transform matrices are ignored and vertices are kept in each
        // source mesh's own space.
        tSkin.sharedMesh.CombineMeshes(combineInstances.ToArray(), isCombine, false);
        tSkin.bones = bones.ToArray();
        tSkin.materials = materials.ToArray();


        // The mask merge reads the materials that were just assigned to the combined renderer.
        SetTargetMeshRenderer(tSkin.materials);
    }

    private bool IsDefaultShiftOrPants(string key, string part)
    {
        // True when the two strings have the same length but different text, for example "shirt"
        // and "pants", which both have 5 characters.
        if (key.Length == part.Length && !key.Equals(part))
            return true;
        return false;
    }

    /// <summary>
    /// 检验是否本人换装key是否与uid匹配
    /// </summary>
    /// <param name="key"></param>
    /// <param name="part"></param>
    /// <returns></returns>
    private bool IsMyDress(string key, string part)
    {
        // The key must start with the uid, and the uid must not run on into further digits.
        string uid = changeContext.uid;
        // With uid "12", "12shirt" and "12" match, while "123shirt" does not, because a digit
        // follows the uid.
        if (key.StartsWith(uid, StringComparison.Ordinal) && (key.Length == uid.Length || !char.IsDigit(key[uid.Length])))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 合并
    /// </summary>
    /// <param name="dress"></param>
    /// <param name="abName"></param>
    public override void Dress(UnityEngine.Object dress, string abName)
    {
        List<SkinnedMeshRenderer> meshes = new List<SkinnedMeshRenderer>();

        // DressForAll also writes the part name into the part field.
        GameObject dressObj = DressForAll(dress, abName, ref part);
        //将当前部件的Mesh引用添加到链表中
        if (dressObj != null)
        {
            AddToMeshs(dressObj.GetComponentsInChildren<SkinnedMeshRenderer>(), ref meshes);
        }

        // For example, uid "12" with part "suit" gives "12suit", which decides below which
        // registered entries are included.
        string newKey = string.Format("{0}{1}", changeContext.uid, part);
        bool defShift = false, defPants = false;
        //遍历DressDic 将部件的Mesh引用添加到链表中
        using (var t = DressDataMgr.Instance.DressSkinnedMeshDic.GetEnumerator())
        {
            while (t.MoveNext())
            {
                //筛选出当前操作者的部件
                if (!IsMyDress(t.Current.Key, part)) continue;
                //筛选部件不允许带"hair"关键字
                if (t.Current.Key.IndexOf("hair") != -1) continue;
                //筛选部件不允许带"headwear"关键字
                if (t.Current.Key.IndexOf("headwear") != -1) continue;
                //筛选部件不允许带"glasses"关键字
                if (t.Current.Key.IndexOf("glasses") != -1) continue;
                //肯定为合并方式
                //当前部件关键字中包含"shirt"
                if (t.Current.Key.IndexOf("shirt") != -1)
                {
                    defShift = true;
                }
                //当前部件关键字中包含"pants"
                if (t.Current.Key.IndexOf("pants") != -1)
                {
                    defPants = true;
                }
                //当前部件newKey包含"shirt"或"pants"
                if (newKey.IndexOf("shirt") != -1 || newKey.IndexOf("pants") != -1)
                {
                    if (t.Current.Key.IndexOf("suit") == -1)
                    {
                        AddToMeshs(t.Current.Value, ref meshes);
                    }
                }
                //当前部件newKey包含"suit"
                else if (newKey.IndexOf("suit") != -1)
                {
                    //且当前部件关键字不包含"shirt"与"pants"
                    if (!(t.Current.Key.IndexOf("shirt") != -1 || t.Current.Key.IndexOf("pants") != -1))
                    {
                        AddToMeshs(t.Current.Value, ref meshes);
                    }
                }
                else
                {
                    AddSuitOrShift(t.Current.Key, t.Current.Value, ref meshes);
                }
            }
        }

        // IsSuit changes only for the Player, and it changes after the loop but before
        // DressDefault, so after a suit is dressed no default shirt or pants is added.
        if (Actor.CompareTag("Player"))
        {
            if (part.Equals("suit"))
            {
                DressDataMgr.Instance.IsSuit = true;
            }
            else if (part.Equals("shirt") || part.Equals("pants"))
            {
                DressDataMgr.Instance.IsSuit = false;
            }
        }

        DressDefault(defShift, defPants, ref meshes);
        combineMeshUVHandler(meshes, new sDressDic());
    }

    private void DressDefault(bool hasShift, bool hasPants, ref List<SkinnedMeshRenderer> meshes)
    {
        if (!DressDataMgr.Instance.IsSuit)
        {
            //角色当前无上衣
            if (!hasShift)
            {
                // Defaults are stored under the bare keys "shirt" and "pants" and are used only
                // when no suit is on and no owned entry for that part was found.
                if (DressDataMgr.Instance.DressSkinnedMeshDic.ContainsKey("shirt"))
                {
                    //获取默认上衣
                    AddToMeshs(DressDataMgr.Instance.DressSkinnedMeshDic["shirt"], ref meshes);
                }
            }
            //角色当前无裤子
            if (!hasPants)
            {
                if (DressDataMgr.Instance.DressSkinnedMeshDic.ContainsKey("pants"))
                {
                    //获取默认裤子
                    AddToMeshs(DressDataMgr.Instance.DressSkinnedMeshDic["pants"], ref meshes);
                }
            }
        }
    }

    private void TryToDressDicAllMesh(int seq, object obj)
    {
        var sdressDic = (sDressDic)obj;
        DressDicAllMesh(sdressDic.needEvent, sdressDic.action);
    }
    public void DressDicAllMesh(bool needEvent = false, Action action = null)
    {
        sDressDic sdressDic = new sDressDic()
        {
            needEvent = needEvent,
            action = action,
        };
        // The pending retry is removed first, so repeated calls while the actor is missing leave
        // only one retry queued.
        AvatarManager.Manager<TimerManager>().RemoveTimer(new CTimer.OnTimeUpArgHandler(TryToDressDicAllMesh));
        if (Actor == null)
        {
            // When the actor is missing, the rebuild is scheduled again through the frame timer
            // with the same packed arguments; action runs only once a rebuild has actually
            // happened.
            AvatarManager.Manager<TimerManager>().AddFramer(30, 1, new CTimer.OnTimeUpArgHandler(TryToDressDicAllMesh), sdressDic);
            return;
        }

        List<SkinnedMeshRenderer> meshes = new List<SkinnedMeshRenderer>();

        bool defShift = false, defPants = false;

        using (var t = DressDataMgr.Instance.DressSkinnedMeshDic.GetEnumerator())
        {
            while (t.MoveNext())
            {
                if (!IsMyDress(t.Current.Key, part)) continue;

                //筛选部件不允许带"hair"关键字
                if (t.Current.Key.IndexOf("hair") != -1) continue;

                //筛选部件不允许带"headwear"关键字
                if (t.Current.Key.IndexOf("headwear") != -1) continue;

                //筛选部件不允许带"glasses"关键字
                if (t.Current.Key.IndexOf("glasses") != -1) continue;

                //肯定为合并方式
                //当前部件关键字中包含"shirt"
                if (t.Current.Key.IndexOf("shirt") != -1)
                {
                    defShift = true;
                }

                //当前部件关键字中包含"pants"
                if (t.Current.Key.IndexOf("pants") != -1)
                {
                    defPants = true;
                }
                // There is no new part here, so every owned entry goes through the IsSuit rule.
                AddSuitOrShift(t.Current.Key, t.Current.Value, ref meshes);
            }
        }

        DressDefault(defShift, defPants, ref meshes);

        combineMeshUVHandler(meshes, sdressDic);

        // action runs after the meshes have been combined and the body mask has been updated.
        if (action != null)
            action();
    }

    #endregion


    /// <summary>
    /// Refreshes the body's dress mask from the current combined materials without combining again;
    /// does nothing when the actor root has no SkinnedMeshRenderer.
    /// </summary>
    public void CompoundMask()
    {
        SkinnedMeshRenderer SkinnedMesh = Actor.GetComponent<SkinnedMeshRenderer>();
        if (SkinnedMesh == null)
            return;

        Material[] materials = SkinnedMesh.materials;
        SetTargetMeshRenderer(materials);
    }
}
