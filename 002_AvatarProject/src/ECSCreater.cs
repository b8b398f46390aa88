/*
 * Builds one group of ECS entities and keeps what it made so the group can be torn down later.
 * CreateECS fills a NativeArray with entities of a Position archetype and adds the caller's
 * component types to each. Each entity then gets either a shared RenderMesh, or a
 * CopyTransformToGameObject component plus its own prefab instance. An optional callback runs from
 * TimerManager and receives each created GameObject, or null once when none were made, together
 * with Index. Reset disposes the entity array and RemoveECS destroys the instances, while
 * ECSManager's ClearHandler does both.
 */
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using Unity.Transforms;
using Unity.Rendering;

//创建单元
public class ECSCreater
{
    public int Index = -1;
    private NativeArray<Entity> mEntityArray;
    private List<GameObject> mGameObjects = new List<GameObject>();

    public List<GameObject> GameObjects
    {
        get { return mGameObjects; }
    }

    public NativeArray<Entity> MEntityArray
    {
        get { return mEntityArray; }
    }

    /// <summary>
    /// Only disposes the entity array; GameObjects created with it stay until RemoveECS or
    /// ECSManager destroys them.
    /// </summary>
    public void Reset()
    {
        mEntityArray.Dispose();
    }

    public void RemoveECS()
    {      
        for (int i = 0; i < mGameObjects.Count; i++)
        {
            UnityEngine.Object.Destroy(mGameObjects[i]);
            mGameObjects[i] = null;
        }
        mGameObjects.Clear();             
    }

    //创建
    public void CreateECS(
        bool isRenderMesh,
        Mesh mesh,
        Material material,
        GameObject prefab,
        int entitiesCout,
        Allocator allocator,
        ComponentType[] componentTypes,
        Action<GameObject, int> CallBack = null,
        int index = -1
        )
    {
        // Index is one more than the index passed in. The default -1 gives 0, and ECSManager's
        // prefab path passes its ID counter before incrementing it, so there Index equals the ID
        // that manager returns.
        Index = index + 1;
        mEntityArray = new NativeArray<Entity>(entitiesCout, allocator);
        var entityManager = World.Active.GetOrCreateManager<EntityManager>();
        var arch = entityManager.CreateArchetype(typeof(Position));  //vs的错误这里指定类型可以解决
        entityManager.CreateEntity(arch, MEntityArray);
        for (int i = 0; i < entitiesCout; i++)
        {
            var entity = mEntityArray[i];
            //添加组件
            foreach (var item in componentTypes)
            {
                entityManager.AddComponent(entity,item);
            }

            //添加RenderMesh或者预制体prefab
            if (isRenderMesh)
            {
                entityManager.AddSharedComponentData(entity, new RenderMesh()
                {
                    mesh = mesh,
                    material = material
                });
            }
            else
            {
                entityManager.AddComponent(entity, typeof(CopyTransformToGameObject));

                var obj = UnityEngine.Object.Instantiate<GameObject>(prefab);
                mGameObjects.Add(obj);
            }
        }

        if (CallBack != null)
        {
            // The callback is deferred to a frame timer, so it fires after CreateECS has returned
            // and every instance already exists.
            AvatarManager.Manager<TimerManager>().AddFramer(1, 1, OnTimerUp, CallBack);
        }
    }

    //callback
    private void OnTimerUp(int timerSequence, object arg)
    {
        Action<GameObject, int> calback = arg as Action<GameObject, int>;

        if (mGameObjects.Count == 0)
            calback(null,Index);
        else
        {
            for (int i = 0; i < mGameObjects.Count; i++)
            {
                calback(mGameObjects[i], Index);
            }
        }
    }

    private void AddComponent(Entity entities)
    {
    }
}
