// Stand-in for UnityEngine.Video: the namespace the code imports (no video is decoded).
namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
}
