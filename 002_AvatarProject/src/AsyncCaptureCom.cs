/*
 * Captures frames from the attached camera into temporary render textures and reads them back from
 * the GPU asynchronously. SetAvatar aims the camera at an avatar, sizes the capture from the given
 * height and the screen aspect, queues the first readback and turns capture on. After that,
 * LateUpdate points the camera at a fresh temporary texture each frame and queues a readback for
 * it. Update drains finished readbacks in request order and writes one to a PNG file roughly every
 * 60 frames. At most eight requests are kept pending.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AvatarProject;
using Unity.Collections;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Camera))]
public class AsyncCaptureCom : MonoBehaviour
{
    class AsyncGPUReadbackRequestItem
    {
        AsyncGPUReadbackRequest mRequest;
        System.Action callBack;
    }

    private Camera mCamera;
    private bool startCapture;
    private Transform avatar;
    private int pngHeight;
    private int pngWidth;

    /// <summary>
    /// Upper bound on pending readbacks, set in Start; once it is reached, LateUpdate and SetAvatar
    /// skip the request and only log.
    /// </summary>
    private int maxQueueCount;
    private Queue<AsyncGPUReadbackRequest> requestsQueue;

    // Start is called before the first frame update
    void Start()
    {
        mCamera = GetComponent<Camera>();
        startCapture = false;
        maxQueueCount = 8;
        requestsQueue = new Queue<AsyncGPUReadbackRequest>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the oldest request is inspected, and the loop stops at the first one still in
        // flight, so results are consumed in the order they were requested even if a later one
        // finishes first.
        while (requestsQueue.Count > 0 && startCapture)
        {
            // 先进先出
            AsyncGPUReadbackRequest request = requestsQueue.Peek();
            //当前这一帧有Error
            if (request.hasError)
            {
                DebugHelper.Log("GPU readback error detected.");
                requestsQueue.Dequeue();
            }
            else if (request.done)
            {
                // 成功并且完成
                NativeArray<Color32> buffer = request.GetData<Color32>();
                // Saves only on frames whose count is a multiple of 60, e.g. frames 60, 120 and
                // 180; finished readbacks on other frames are dequeued without being saved.
                if (Time.frameCount % 60 == 0)
                    SavePNG(buffer, pngWidth, pngHeight);
                requestsQueue.Dequeue();
            }
            else
            {
                // 不满足条件，跳出本次
                break;
            }
        }

    }

    private void LateUpdate()
    {
        if (!startCapture)
            return;
        if (requestsQueue.Count < maxQueueCount)
        {
            RenderTexture previous = this.mCamera.targetTexture;
            // Each frame gets a new temporary texture, and the camera's previous target goes back
            // to the pool so temporaries do not pile up.
            RenderTexture rt = RenderTexture.GetTemporary(pngWidth, pngHeight, 16);
            this.mCamera.targetTexture = rt;
            RenderTexture.active = rt;
            if (previous != null)
                RenderTexture.ReleaseTemporary(previous);
            requestsQueue.Enqueue(AsyncGPUReadback.Request(rt));
        }
        else
        {
            DebugHelper.Log("Too many requests.");
        }
    }


    //Color32[] 包含了r，g，b和alpha数据
    private void SavePNG(NativeArray<Color32> buffer, int width, int height)
    {
        // The buffer must hold width times height pixels to fill the texture; every save
        // overwrites the same test.png under the persistent data path.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGBA32, false);
        tex.SetPixels32(buffer.ToArray());
        tex.ApplyReadOnly();
        File.WriteAllBytes(Application.persistentDataPath + "/test.png", tex.EncodeToPNG());

        DebugHelper.Log(Application.persistentDataPath);

        // Destroying the texture frees it, since a new one is created on every save.
        Destroy(tex);
    }

    /// <summary>
    /// Must be called after Start, which creates mCamera and requestsQueue.
    /// </summary>
    public void SetAvatar(Transform avatar,int height =0)
    {
        this.avatar = avatar;
        pngHeight = height;
        // Width keeps the screen aspect with integer division: height 512 on a 1920x1080 screen
        // gives 512*1920/1080 = 910.
        pngWidth = height * Screen.width / Screen.height;
        // The camera looks along the avatar's backward direction, so it faces the avatar's front.
        mCamera.transform.rotation = Quaternion.LookRotation(-avatar.forward, Vector3.up);
        var head = avatar.FindChildWithName("Bip001_Head");
        var v =avatar.InverseTransformPoint(head.position);
        // The head's local x and y, with y lowered by 0.5, plus a fixed 2.6 on z, are added to the
        // avatar's world position.
        mCamera.transform.position = new Vector3(v.x, v.y-0.5f, 2.6f)+avatar.transform.position;
        RenderTexture rt = RenderTexture.GetTemporary(pngWidth, pngHeight,16);
        this.mCamera.targetTexture = rt;
        RenderTexture.active = rt;
        if (requestsQueue.Count < maxQueueCount)
        {
            requestsQueue.Enqueue(AsyncGPUReadback.Request(rt));
        }
        else
        {
            DebugHelper.Log("Too many requests.");
        }
        // This flag enables the per-frame work in Update and LateUpdate.
        startCapture = true;

    }
}
