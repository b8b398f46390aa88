using UnityEngine;
using UnityEngine.UI;

 public class WebCamTools
{
    private static WebCamTools _instance = null;
    public static WebCamTools Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WebCamTools();
            }
            return _instance;
        }
    }

    #region Property
    WebCamTexture mWebCamTexture;
    public WebCamTexture CamStreamData
    {
        get { return mWebCamTexture; }
    }
    Color32Array m_ColorBytes;
    #endregion

    #region internal
    void RemoveCameraTextur()
    {
        if (mWebCamTexture != null)
        {
            mWebCamTexture.Stop();
            GameObject.Destroy(mWebCamTexture);
            mWebCamTexture = null;
        }
    }
    #endregion
    #region Opearte

    public void InitCamera(bool isFront = true)
    {
        //强制禁止流Texture加载全部
#if !UNITY_5_0
        Texture.streamingTextureForceLoadAll = false;
        Texture.streamingTextureDiscardUnusedMips = true;
		
		Texture.SetGlobalAnisotropicFilteringLimits(0, 1);
		
#endif		
		Texture.anisotropicFiltering = AnisotropicFiltering.Disable;
		Texture.masterTextureLimit = 1;

        RemoveCameraTextur();

        int webcamFPS = 24;
        int webcamWidth = 320;
        int webcamHeight = 240;
        WebCamDevice[] devices = WebCamTexture.devices;
        for (int i = 0; i < devices.Length; i++)
        {
            if (devices[i].isFrontFacing && isFront)
            {
                RemoveCameraTextur();
                mWebCamTexture = new WebCamTexture(devices[i].name, webcamWidth, webcamHeight, webcamFPS);
            }
            else if (!devices[i].isFrontFacing && !isFront)
            {
                RemoveCameraTextur();
                mWebCamTexture = new WebCamTexture(devices[i].name, webcamWidth, webcamHeight, webcamFPS);
            }
        }

        if (mWebCamTexture == null)
        {
            return;
        }

        mWebCamTexture.autoFocusPoint = Vector2.zero;
        mWebCamTexture.wrapMode = TextureWrapMode.Clamp;
        mWebCamTexture.filterMode = FilterMode.Point;
    }

    public WebCamTexture StartCamera(bool isFront = true)
    {
        InitCamera(isFront);

        if (mWebCamTexture && !mWebCamTexture.isPlaying)
        {

            mWebCamTexture.Play();
        }
        return mWebCamTexture;
    }
    public void StopCamera()
    {
        if (mWebCamTexture)
        {
            mWebCamTexture.Stop();
        }
    }
    public void PauseCamera()
    {
        if (mWebCamTexture)
        {
            mWebCamTexture.Pause();
        }
    }

    public Color32Array ColorBytes
    {
        get { return m_ColorBytes; }
    }
    public void TakePicture()
    {
        #region fix bug, cant play
        if (mWebCamTexture == null)
        {
            InitCamera(true);
            DebugHelper.LogError("WebCamTexture is not found");
            return;
        }

        if (!mWebCamTexture.isPlaying)
        {
            mWebCamTexture.Play();
        }

        if (m_ColorBytes.colors == null)
        {
            int length = mWebCamTexture.width * mWebCamTexture.height;
            m_ColorBytes.colors = new Color32[length];
        }

        if (mWebCamTexture.isPlaying)
        {
            m_ColorBytes.colors = mWebCamTexture.GetPixels32();
        }
        #endregion

    }
    #endregion
}
