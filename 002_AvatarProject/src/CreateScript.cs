/*
 * Owns a GPUSkinningAnimationManager: Start creates and initializes it and creates one main
 * entity, and Update advances every managed entity each frame. OnGUI buttons spawn idle or running
 * entities at random spots under this object, and drive, hide or recreate the main entity.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class CreateScript : MonoBehaviour {

    GPUSkinningAnimationManager manager;
    /// <summary>
    /// Holds the entities spawned by the two Add buttons; nothing in this class removes them.
    /// </summary>
    List<GPUAnimationEntity> entities = new List<GPUAnimationEntity>();

    GPUAnimationEntity main_entity;//激活场景后播放一个动画


	// Use this for initialization
	void Start () {
        manager = new GPUSkinningAnimationManager();
        manager.Init();
        main_entity = manager.Create();
    }

    void Update ()
    {
        manager.Update();
    }

    GPUAnimationEntity Get()
    {
        GPUAnimationEntity entity = manager.Create();
        GameObject go = entity.game_object;
        go.transform.parent = transform;
        // Random.Range with int arguments excludes the maximum, so x and z fall in -40..39 and the
        // yaw in 0..359 degrees, all relative to this object since it is now the parent.
        go.transform.localPosition = new Vector3(Random.Range(-40, 40), 0, Random.Range(-40, 40));
        go.transform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);
        return entity;
    }

    void OnGUI()
    {
        if(GUI.Button(new Rect(20, 40, 80, 20), "Add Idle Entity"))
        {
            GPUAnimationEntity entity = Get();
            entity.Idle();
            entities.Add(entity);
        }

        if (GUI.Button(new Rect(20, 70, 80, 20), "Add Run Entity"))
        {
            GPUAnimationEntity entity = Get();
            entity.Run();
            entities.Add(entity);
        }

        if (GUI.Button(new Rect(20, 100, 80, 20), "Main Run"))
        {
            if (main_entity != null)
                main_entity.Run();
        }
        if (GUI.Button(new Rect(20, 130, 80, 20), "Main Idle"))
        {
            if (main_entity != null)
                main_entity.Idle();
        }
        if (GUI.Button(new Rect(20, 160, 80, 20), "Main Throw"))
        {
            if (main_entity != null)
                main_entity.Throw();
        }
        if (GUI.Button(new Rect(20, 190, 80, 20), "Main Hide"))
        {
            if (main_entity != null)
                manager.DestroyEntity(main_entity);
            main_entity = null;
        }
        // A new entity is assigned even when main_entity is still set; the earlier one stays in
        // the manager and keeps updating. A freshly built one is not parented here and sits at the
        // world origin.
        if (GUI.Button(new Rect(20, 210, 80, 20), "Main Show"))
        {
            main_entity = manager.Create();
        }
    }
}
