/// <summary>
/// Moves between the native camera, the virtual recorder scene and the moment publish scene.
/// OpenCamera gives the native gallery three callbacks: ToVirtualRecorder switches to the recorder
/// scene through a TimerManager framer, publishCallback opens the publish scene with the returned
/// paths, and camCloseCallback does nothing. ToPublish closes the current panel without its
/// callback and then reuses publishCallback.
/// </summary>
public class PublishVideoHandle
{

    public static void OpenCamera()
    {
        NativeGallery.OpenCamera(ToVirtualRecorder, publishCallback, camCloseCallback, NativeGallery.EOpenType.Both, false);
    }
    /// <summary>
    /// 打开模拟拍摄
    /// </summary>
    public static void ToVirtualRecorder(int openType)
    {
        // The open type arrives as an int and is cast back to the enum inside the timer callback,
        // so the scene switch waits for the framer.
        AvatarManager.Manager<TimerManager>().AddFramer(30, 1, (int seq) => { OnTimerUpToVirtualRecorder(seq, (NativeGallery.EOpenType)openType); });
    }

    private static void OnTimerUpToVirtualRecorder(int seq, NativeGallery.EOpenType openType)
    {
        AvatarProject.VirtualRecorder.VirtualRecorderParam param = new AvatarProject.VirtualRecorder.VirtualRecorderParam();
        param.OpenType = openType;
        //切换场景
        AvatarManager.Manager<AvatarProject.SceneManager>().SwitchScene(AvatarProject.SceneData.ESceneName.VirtualRecorder, param);
    }

    static void camCloseCallback()
    {

    }

    /// <summary>
    /// 跳到发布视频，从模拟拍摄发布
    /// </summary>
    /// <param name="paths"></param>
    public static void ToPublish(AlbumResBean[] paths)
    {
        AvatarManager.Manager<AvatarProject.SceneManager>().CloseCurPanel(null);//公共发布页面关闭不走回掉
        publishCallback(paths);
    }


    /// <summary>
    /// 相机返回后跳到发布页面
    /// </summary>
    /// <param name="_paths">相机返回路径</param>
    private static void publishCallback(AlbumResBean[] _paths)
    {
        // Null or empty path arrays leave the current scene unchanged.
        if (_paths != null && _paths.Length > 0)
        {
            AvatarManager.Manager<AvatarProject.SceneManager>().SwitchScene(AvatarProject.SceneData.ESceneName.MomentPublishScene, new AvatarProject.MomentPublishScene.MomentPublishParam { Paths = _paths });
        }

    }
}
