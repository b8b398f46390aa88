/*
 * Test scene for a GPUAnimation instance. Awake clones prefabs with random transforms, adds the
 * clones to gpuGOs and passes the whole list with Clips to Init. OnGUI buttons switch the render
 * type, and each switch calls UnInit, reactivates the objects, and (except Normal) calls Init
 * again. Other buttons randomize speed or clip by list index, and OnGUI also shows a rate counter.
 * Update advances the animation on every frame.
 */
using System.Collections.Generic;
using Unity.GPUAnimation;
using UnityEngine;

public class TestGPU : MonoBehaviour
{

    /// <summary>
    /// Holds the inspector prefabs; Awake appends its clones here, so after Awake the list has
    /// originals first, then clones.
    /// </summary>
    public List<GameObject> gpuGOs = new List<GameObject>();
    public List<GameObject> cpuGOs = new List<GameObject>();
    /// <summary>
    /// One instance shared by Awake, OnGUI and Update for the component's lifetime.
    /// </summary>
    private GPUAnimation mGPUAnimation = new GPUAnimation();

    private int m_nFPS;
    private int m_frameCount;
    private float m_fLastFpsUpdateTime;
    /// <summary>
    /// Passed unchanged to every Init call.
    /// </summary>
    public AnimationClip[] Clips;
    public int realFPS
    {
        get { return m_nFPS; }
    }
    public void UpdateFPS()
    {
        // Counts one tick per call; here the caller is OnGUI.
        m_frameCount++;
        if (Time.realtimeSinceStartup - m_fLastFpsUpdateTime > 1)
        {
            // The first window starts from the field's default of 0. Example: 90 calls in 1.2 s
            // gives CeilToInt(75) = 75.
            m_nFPS = Mathf.CeilToInt(m_frameCount / (Time.realtimeSinceStartup - m_fLastFpsUpdateTime));
            m_frameCount = 0;
            m_fLastFpsUpdateTime = Time.realtimeSinceStartup;
        }
    }

    //Perform automatic initialization operation.
    void Awake()
    {
        // gpuGOs grows inside the loop, so with fewer than 40 originals the loop reaches and
        // clones earlier clones; an empty list throws. With 40 prefabs the list ends at 80 items,
        // all passed to Init.
        for (int i = 0; i < 40; i++)
        {
            GameObject go = GameObject.Instantiate(gpuGOs[i]);
            go.transform.position = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            go.transform.localRotation = Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
            // Each axis scale is drawn independently from 0 to 3, so clones can be stretched or
            // nearly flat.
            go.transform.localScale = new Vector3(Random.Range(0f, 3f), Random.Range(0f, 3f), Random.Range(0f, 3f));
            gpuGOs.Add(go);
        }
        mGPUAnimation.Init(gpuGOs, Clips, 30, 1);


    }


    void OnGUI()
    {
        // The else-if chain runs at most one button action per GUI event.
        if (GUILayout.Button("DrawMeshInstanced", GUILayout.Height(50)))
        {
            mGPUAnimation.MECharacterType = ECharacterType.DrawMeshInstanced;
            // The type is set before UnInit, and Init follows only after every object is active
            // again.
            mGPUAnimation.UnInit();
            foreach (var go in gpuGOs)
            {
                go.CustomSetActive(true);
                // Only direct children are reactivated; deeper descendants keep their state.
                for (int i = 0; i < go.transform.childCount; ++i)
                {
                    go.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            mGPUAnimation.Init(gpuGOs, Clips, 30, 1);
        }
        else if (GUILayout.Button("DrawMesh", GUILayout.Height(50)))
        {
            mGPUAnimation.MECharacterType = ECharacterType.DrawMesh;
            mGPUAnimation.UnInit();
            foreach (var go in gpuGOs)
            {
                go.CustomSetActive(true);
                for (int i = 0; i < go.transform.childCount; ++i)
                {
                    go.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            mGPUAnimation.Init(gpuGOs, Clips, 30, 1);
        }
        else if (GUILayout.Button("DrawMeshInstancedIndirect", GUILayout.Height(50)))
        {
            mGPUAnimation.MECharacterType = ECharacterType.DrawMeshInstancedIndirect;
            mGPUAnimation.UnInit();
            foreach (var go in gpuGOs)
            {
                go.CustomSetActive(true);
                for (int i = 0; i < go.transform.childCount; ++i)
                {
                    go.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            mGPUAnimation.Init(gpuGOs, Clips, 30, 1);
        }
        else if (GUILayout.Button("Normal", GUILayout.Height(50)))
        {
            // Normal calls UnInit and reactivates root objects only; Init is not called again.
            mGPUAnimation.MECharacterType = ECharacterType.Normal;
            mGPUAnimation.UnInit();
            foreach (var go in gpuGOs)
            {
                go.CustomSetActive(true);
            }
        }
        else if (GUILayout.Button("ChangeSpeed", GUILayout.Height(50)))
        {
            for (int i = 0; i < gpuGOs.Count; i++)
            {
                // Index i is the object's position in gpuGOs, and speeds are random floats from 0
                // to 10.
                mGPUAnimation.ChangeSpeed(i, Random.Range(0f, 10f));
            }
        }
        else if (GUILayout.Button("ChangeAnimation", GUILayout.Height(50)))
        {
            for (int i = 0; i < gpuGOs.Count; i++)
            {
                // The integer Random.Range excludes its upper bound, so each object gets clip
                // index 0 or 1.
                mGPUAnimation.ChangeAnimation(i, Random.Range(0, 2));
            }
        }

        UpdateFPS();
        GUILayout.Label("fps:" + realFPS);
    }


    //Main cycle operation.
    void Update()
    {
        // Runs every frame whatever type is selected, including after Normal has called UnInit.
        mGPUAnimation.UpdateAnimation();
    }
}
