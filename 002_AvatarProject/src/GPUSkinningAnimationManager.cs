/*
 * Keeps one shared set of skinning resources and a list of GPUAnimationEntity objects. Init loads
 * the texture data, animation and mesh from Resources, builds the texture and a material, and
 * packs them into a single GPUSkinningPlayerResources that every later player shares, so Init must
 * run before Create. Create reuses an inactive entity or builds a new one. Update advances each
 * active entity by the frame time, and DestroyEntity tears one down and drops it from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class GPUSkinningAnimationManager : IManager
{
    TextAsset textureRawData;
    GPUSkinningAnimation animation;
    Mesh mesh;
    Material material;

    GPUSkinningPlayerResources res;
    
    /// <summary>
    /// Entities visited by Update; 200 is only the initial capacity.
    /// </summary>
    List<GPUAnimationEntity> m_entities = new List<GPUAnimationEntity>(200);

    Texture2D texture;

    public void Clear()
    {
        // Empties the list without stopping players or destroying their GameObjects.
        m_entities.Clear();
    }

    public void Init()
    {
        //全身蒙皮
        textureRawData = Resources.Load("GPUSKinning_Texture_Avatar") as TextAsset;
        animation = Resources.Load("GPUSKinning_Anim_Avatar") as GPUSkinningAnimation;
        mesh = Resources.Load("GPUSKinning_Mesh_Avatar") as Mesh;
        material = new Material(Shader.Find("GPUSkinning/GPUSkinning_Specular_Skin4_LWRP_Unlit"));

        // A failed load is only logged; the steps below still run with whatever value came back.
        if (textureRawData == null ||
            animation == null ||
            mesh == null ||
            material == null)
        {
            Debug.Log("Initialize Error.");
        }

        texture = GPUSkinningUtil.CreateTexture2D(textureRawData, animation);
        // These flags keep the texture built at runtime out of saved scenes and builds; the same
        // flags go to InitMaterial.
        texture.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;

        res = new GPUSkinningPlayerResources();
        res.anim = animation;
        res.mesh = mesh;
        res.InitMaterial(material, HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild);

        res.texture = texture;
    }

    public void LatedUpdate()
    {
    }

    public void Reset()
    {
    }

    public void Update()
    {
        // 播放动作
        float delta = Time.deltaTime;
        foreach (GPUAnimationEntity entity in m_entities)
        {
            if (entity.active)
                entity.Update(delta);
        }
    }


    ///用实体更新器创建实体
    public GPUAnimationEntity Create()
    {
        GPUAnimationEntity result = null;
        // The first inactive entity in list order is reused before anything new is built.
        foreach (GPUAnimationEntity entity in m_entities)
        {
            if (entity.active == false)
            {
                result = entity;
                break;
            }
        }

        if (result == null)
        {
            result = CreateInner();
            if (result != null)
                m_entities.Add(result);
        }
        // Both the flag and the GameObject are switched on, whether the entity was reused or just
        // built.
        result.active = true;
        result.game_object.CustomSetActive(true);

        return result;
    }

    private GPUAnimationEntity CreateInner()
    {
        GPUAnimationEntity new_entity = new GPUAnimationEntity();

        GameObject go = new GameObject();
        go.CustomSetActive(true);
        go.transform.parent = null;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localEulerAngles = new Vector3(0, 0, 0);

        GPUSkinningPlayer sp = new GPUSkinningPlayer(go, res);
        sp.Visible = true;
        // Every newly built entity starts on the idle clip at the world origin with no parent;
        // CreateScript.Get reparents and places it afterwards.
        sp.Play("FBX-idle");

        new_entity.game_object = go;
        new_entity.player = sp;
        return new_entity;
    }

    // 摧毁动作实体
    public void DestroyEntity(GPUAnimationEntity entity)
    {
        // The GameObject must be deactivated before entity.Destroy, which nulls game_object. The
        // entity is removed afterwards so Update no longer visits it.
        entity.active = false;
        entity.game_object.CustomSetActive(false);
        entity.Destroy();
        if(m_entities.Contains(entity))
        {
            m_entities.Remove(entity);
        }
        entity = null;
    }
}
