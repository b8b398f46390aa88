using AvatarProject;
using UnityEngine;

/// <summary>
/// Puts the main camera in the setup of each avatar screen (CameraPropertySetting holds the
/// setups) and keeps its position: MainCamPos is the working position, which SetMainCamPosValue
/// changes and SetMainCamPos(false) applies; SetMainCamPos(true) goes back to the screen's setup.
/// </summary>
public class CameraMgr : IManager
{
    public enum eSceneToCameraType
    {
        CameraToPersonAgeScene,
        MainCameraToNoneDialog,
        MainCameraToPitchFace,
        MainCameraToChangeDress,
        MainCameraToCameraScene,
    }

    public const float DefaultChangeDressFov = 64f;
    public const float DefaultPitchFaceSize = 0.3f;

    private Vector3 mDefaultPos;
    private Vector3 mMainCamPos;

    public eSceneToCameraType CurCameraType { get; private set; }

    public Vector3 MainCamPos => mMainCamPos;

    private static Camera MainCamera => MonoSingleton<AvatarManager>.instance.mMainCamera;

    /// <summary>
    /// fovOrSize is the field of view (orthographic size for the pitch-face view); 0 keeps the
    /// setup's own. A position or rotation given replaces the setup's.
    /// </summary>
    public void SetCameraType(eSceneToCameraType type, float fovOrSize = 0f, Vector3? position = null,
        Vector3? euler = null)
    {
        CurCameraType = type;
        var camera = MainCamera;
        if (camera == null)
            return;
        switch (type)
        {
            case eSceneToCameraType.CameraToPersonAgeScene:
                CameraPropertySetting.SetMainCameraToPersonAgeScene();
                break;
            case eSceneToCameraType.MainCameraToNoneDialog:
                CameraPropertySetting.SetMainCameraToNoneDialog();
                break;
            case eSceneToCameraType.MainCameraToPitchFace:
                CameraPropertySetting.SetMainCameraToPitchFace(fovOrSize > 0f ? fovOrSize : DefaultPitchFaceSize);
                break;
            case eSceneToCameraType.MainCameraToChangeDress:
                CameraPropertySetting.SetMainCameraToChangeDress(fovOrSize > 0f ? fovOrSize : DefaultChangeDressFov);
                break;
            case eSceneToCameraType.MainCameraToCameraScene:
                CameraPropertySetting.SetMainCameraToFaceChnage();
                break;
        }

        if (position.HasValue)
            camera.transform.localPosition = position.Value;
        if (euler.HasValue)
            camera.transform.localEulerAngles = euler.Value;

        mDefaultPos = camera.transform.localPosition;
        mMainCamPos = mDefaultPos;
    }

    public void SetMainCamPosValue(Vector3 position)
    {
        mMainCamPos = position;
    }

    public void SetMainCamPos(bool isDefault)
    {
        if (isDefault)
            mMainCamPos = mDefaultPos;
        SetMainCamPos(mMainCamPos, true);
    }

    /// <summary>
    /// Moves the camera without changing MainCamPos (a tracked head offsets it frame by frame).
    /// </summary>
    public void SetMainCamPos(Vector3 position, bool isLocal)
    {
        var camera = MainCamera;
        if (camera == null)
            return;
        if (isLocal)
            camera.transform.localPosition = position;
        else
            camera.transform.position = position;
    }

    public void Init()
    {
    }

    public void Start(SceneParam param)
    {
    }

    public void Update()
    {
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
    }

    public void Reset()
    {
    }
}
