/*
 * Keeps each entity group created through ECSCreater in a dictionary keyed by an integer ID, and
 * removes groups by that ID. Both create methods build the group first, then increment the counter
 * and register the creater, so the first ID is 1 and IDs do not repeat while the manager lives.
 * ClearECS and Clear pass each group to ClearHandler, which destroys its GameObjects and disposes
 * its entity array before the entry is dropped. The IManager lifecycle methods here do nothing.
 */
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;

//管理ECS
public class ECSManager : IManager
{
    private Unity.Entities.EntityManager mEntityManager;
    private int mCreaterID = 0;

    private Dictionary<int, ECSCreater> mECSCreaters = new Dictionary<int, ECSCreater>();

    
    /// <summary>
    /// 通过RenderMesh创建单元
    /// </summary>
    /// <param name="mesh">网格</param>
    /// <param name="material">材质</param>
    /// <param name="entitiesCout">单元创建数量</param>
    /// <param name="componentTypes">组建类型数据</param>
    /// <param name="allocator">方式</param>
    /// <param name="CallBack">创建完成的回调</param>
    /// <returns>单元组ID，移除用</returns>
    public int CreateByRenderMesh(
        Mesh mesh,
        Material material,
        int entitiesCout,
        ComponentType[] componentTypes,
        Allocator allocator = Allocator.TempJob,
        Action<GameObject, int> CallBack = null
       )
    {
        ECSCreater creater = new ECSCreater();
        // No index is passed, so this creater's Index stays 0 rather than matching the ID returned
        // below.
        creater.CreateECS(true, mesh, material, null, entitiesCout, allocator, componentTypes, CallBack);
        mCreaterID++;
        mECSCreaters.Add(mCreaterID, creater);
        return mCreaterID;
    }

    /// <summary>
    /// 通过预制体实例创建ECS单元
    /// </summary>
    /// <param name="prefab">预制体</param>
    /// <param name="entitiesCout">单元创建数量</param>
    /// <param name="componentTypes">组建类型数据</param>
    /// <param name="allocator">方式</param>
    /// <param name="CallBack">创建完成的回调</param>
    /// <returns>单元组ID，移除用</returns>
    public int CreateByPrefab(
        GameObject prefab,
        int entitiesCout,
        ComponentType[] componentTypes,
        Allocator allocator = Allocator.TempJob,
         Action<GameObject, int> CallBack = null
        )
    {
        ECSCreater creater = new ECSCreater();
        creater.CreateECS(false, null, null, prefab, entitiesCout, allocator, componentTypes, CallBack, mCreaterID);
        mCreaterID++;
        mECSCreaters.Add(mCreaterID, creater);
        return mCreaterID;
    }
    
    /// <summary>
    /// Returns null for an ID that is unknown or already cleared.
    /// </summary>
    public ECSCreater GetECSCreater(int createrId)
    {
        ECSCreater creater = null;
        GetCreater(createrId, ref creater);
        return creater;
    }


    /// <summary>
    /// 移除ECS单元
    /// </summary>
    /// <param name="createrId">单元组ID</param>
    public void ClearECS(int createrId)
    {
        ECSCreater creater = null;
        GetCreater(createrId,ref creater);
        if (creater != null)
        {
            ClearHandler(creater);
        }

        // For an unknown ID both steps do nothing.
        if (mECSCreaters.ContainsKey(createrId))
        {
            mECSCreaters.Remove(createrId);
        }
    }

    /// <summary>
    /// 移除所有ECS单元
    /// </summary>
    public void Clear()
    {
        // The dictionary is cleared only after the loop, so the enumerator stays valid while each
        // handler runs.
        var ecsEumertor = mECSCreaters.GetEnumerator();
        while (ecsEumertor.MoveNext())
        {
            ClearHandler(ecsEumertor.Current.Value);
        }
        mECSCreaters.Clear();
    }
    #region 查询

    private void GetCreater(int createrId, ref ECSCreater creater)
    {
        mECSCreaters.TryGetValue(createrId, out creater);
    }
    #endregion
    #region 移除ECS
    private void ClearHandler(ECSCreater creater)
    {
        // Unity's Destroy takes effect at the end of the frame, so the entries are left in place
        // and the list is emptied as a whole afterwards; Reset then disposes the NativeArray.
        for (int i = creater.GameObjects.Count - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(creater.GameObjects[i]);
        }

        creater.GameObjects.Clear();
        creater.Reset();
        creater = null;
    }
    #endregion
    #region 生命周期
    public void Init()
    {

    }

    public void LatedUpdate()
    {

    }

    public void Reset()
    {

    }

    public void Start(SceneParam param)
    {

    }

    public void Update()
    {

    }
    #endregion
}
