using FairyGUI;
using UnityEngine;

/// <summary>
/// The background behind the avatar while the video maker or the wonder camera records: a quad
/// with the chosen picture (recBGMeshRender), and a back camera that films the quad together with
/// the avatar's render texture into the recording target between StartRecord and StopRecord.
/// </summary>
public class VirtualVideo
{
    private const string BgShader = "Unlit/Texture";

    public MeshRenderer recBGMeshRender;

    private GComponent mCom;
    private GameObject mRoot;
    private Camera mBackCam;
    private RenderTexture mCamTex;
    private bool mIsRecording;
    private float mScale = 1f;

    public bool IsRecording { get { return mIsRecording; } }

    public VirtualVideo(GComponent com)
    {
        mCom = com;
        mRoot = new GameObject("VirtualVideo");
        GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
        quad.name = "RecBG";
        quad.transform.SetParent(mRoot.transform, false);
        recBGMeshRender = quad.GetComponent<MeshRenderer>();
        if (recBGMeshRender == null)
        {
            recBGMeshRender = quad.AddComponent<MeshRenderer>();
        }
        recBGMeshRender.material = new Material(Shader.Find(BgShader));

        GameObject camGo = new GameObject("RecBackCamera");
        camGo.transform.SetParent(mRoot.transform, false);
        camGo.transform.localPosition = new Vector3(0f, 0f, -1f);
        mBackCam = camGo.AddComponent<Camera>();
        mBackCam.enabled = false;
    }

    /// <summary>Shows the picture on the background quad (null leaves it empty, e.g. while frames play).</summary>
    public void SetBg(Texture2D tex)
    {
        if (recBGMeshRender != null)
        {
            recBGMeshRender.material.mainTexture = tex;
        }
    }

    /// <summary>The texture the back camera renders into while recording.</summary>
    public void SetCamTex(RenderTexture renderTexture)
    {
        mCamTex = renderTexture;
        if (mBackCam != null)
        {
            mBackCam.targetTexture = renderTexture;
        }
    }

    public void SetBackCamPos(Vector3 pos)
    {
        if (mBackCam != null)
        {
            mBackCam.transform.position = pos;
        }
    }

    /// <summary>Starts filming the background; scaleParam scales the quad to the recorded frame.</summary>
    public void StartRecord(float scaleParam = 1.0f)
    {
        mScale = scaleParam;
        if (recBGMeshRender != null)
        {
            recBGMeshRender.transform.localScale = new Vector3(scaleParam, scaleParam, 1f);
        }
        if (mBackCam != null)
        {
            mBackCam.targetTexture = mCamTex;
            mBackCam.enabled = true;
        }
        mIsRecording = true;
    }

    public void StopRecord()
    {
        if (mBackCam != null)
        {
            mBackCam.enabled = false;
        }
        if (recBGMeshRender != null)
        {
            recBGMeshRender.transform.localScale = Vector3.one;
        }
        mIsRecording = false;
    }

    public void Clear()
    {
        StopRecord();
        mCamTex = null;
        if (mRoot != null)
        {
            Object.Destroy(mRoot);
            mRoot = null;
        }
        recBGMeshRender = null;
        mBackCam = null;
        mCom = null;
    }
}
