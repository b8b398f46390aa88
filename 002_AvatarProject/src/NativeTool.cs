/*
 * Lets the user pick an image or animated picture through a native picker, decodes and optionally
 * uploads the chosen image, and wraps the native keyboard and the Android microphone permission
 * request. UploadPic stores the result callback and the upload flag in fields, then hands two
 * selector objects to CallNative; when the native side answers, OnUploadPicCallback or
 * OnGetFlashCuteGif reads those fields. Because that state is per instance, a second UploadPic
 * before the first answers replaces the callback and flag used by the first. The result callback
 * receives the OSS URL first and a local file path second, with null in whichever slot does not
 * apply.
 */
using UnityEngine;
using System;
using System.IO;

public class NativeTool
{
    /// <summary>
    /// Set by UploadPic and read later inside the asynchronous texture-load callback, not at call
    /// time.
    /// </summary>
    private bool mIsNeedToOss;

    /// <summary>
    /// First argument is the OSS URL or null, second the local path; OnGetFlashCuteGif puts its
    /// path in the first slot instead.
    /// </summary>
    private Action<string,string> mUploadPicCallback;

    /// <summary>
    /// 到相册里选择一张图
    /// </summary>
    /// <param name="callback">回调：1.Oss链接，2本地缓存</param>
    /// <param name="isNeedToOss">是否需要发送到Oss，这个方法内部一旦选择了图片就会执行callback</param>
    public void UploadPic(Action<string,string> callback,Action onCancel,bool isNeedToOss = true)
    {
        DebugHelper.Log("打开本地相册");
        mIsNeedToOss = isNeedToOss;
        mUploadPicCallback = callback;
        // Paths from this selector go through texture loading and optional compression and upload.
        AvatarProject.NativeAudioSelector textureLoadCallback = new AvatarProject.NativeAudioSelector();
        textureLoadCallback.OnLoadedAudioclip += OnUploadPicCallback;
        textureLoadCallback.OnCancelledAudioClip += onCancel;

        // Paths from this selector go straight to the caller with no upload, whatever isNeedToOss
        // says; both selectors share onCancel, so a cancel from either reaches it.
        AvatarProject.NativeAudioSelector flashCuteLoadCallback = new AvatarProject.NativeAudioSelector();
        flashCuteLoadCallback.OnLoadedAudioclip += OnGetFlashCuteGif;
        flashCuteLoadCallback.OnCancelledAudioClip += onCancel;
        AvatarProject.CallNative.Instance.startEmojiKeyboard(
            flashCuteLoadCallback,
            textureLoadCallback,true,true,false
        );
    }

    private void OnGetFlashCuteGif(string path)
    {
        // An empty path ends here without calling either the result callback or onCancel.
        if (string.IsNullOrEmpty(path))
            return;

        mUploadPicCallback?.Invoke(path,null);
    }

    /// <summary>
    /// 原生回传图片path
    /// </summary>
    /// <param name="localUrl"></param>
    private void OnUploadPicCallback(string localUrl)
    {
        // An empty path is dropped silently, so the caller never hears back for this pick.
        if (string.IsNullOrEmpty(localUrl))
            return;

        HttpClient.instance.DownloadTexture2D(localUrl, (tex) =>
        {
            if (tex == null)
            {
                // Undecodable image: the caller still gets the original path in the second slot,
                // with no URL.
                mUploadPicCallback?.Invoke(null,localUrl);
                return;
            }

            if (mIsNeedToOss)
            {
                // Object name is uid followed by DateTime.Now as text, hashed with MD5Code; for
                // example uid 1001 at a given second produces one hash, so two uploads by the same
                // user within the same second of clock text get the same name.
                string rand = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
                rand = string.Format("{0}{1}", rand, DateTime.Now);
                rand = AvatarProject.MD5Code.GetMD5HashFromData(System.Text.Encoding.Default.GetBytes(rand));
                var suffix = ".png";

                // GIFs keep their original file; JPG and PNG files are swapped for a downsampled
                // temporary JPG, while any other extension uploads the original under a .png name.
                if (localUrl.EndsWith(".gif"))
                    suffix = ".gif";
                else if (localUrl.EndsWith(".jpg") || localUrl.EndsWith(".jpeg"))
                {
                    suffix = ".jpg";
                    localUrl = CompressTexture(tex);
                }
                else if (localUrl.EndsWith(".png"))
                    localUrl = CompressTexture(tex);

                    // Uploads under the VoiceChat folder; on success the caller gets the URL plus
                    // the path actually uploaded, which may be the temporary file.
                    AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image,
                    "VoiceChat",
                    rand + suffix,
                    localUrl,
                    (success, url) =>
                    {
                        if (success)
                        {
                            DebugHelper.Log("Push VoiceChatImg to Oss Succes" + url);
                            mUploadPicCallback?.Invoke(url,localUrl);
                        }
                        else
                        {
                            // On upload failure the result callback is never invoked.
                            DebugHelper.LogError("Push VoiceChatImg  to Oss Failed");

                        }
                    }
                    );
            }
            else
            {
                mUploadPicCallback?.Invoke(null,localUrl);
            }
        });
    }

    /// <summary>
    /// Shrinks the texture with DownSampleTexture to 512, writes it as JPG and returns the file
    /// path. The caller must not use tex afterwards because it is destroyed here.
    /// </summary>
    private string CompressTexture(Texture2D tex)
    {
        var smallTex = AvatarProject.AvatarTexture.DownSampleTexture(tex, 512);
        var jpgBytes = smallTex.EncodeToJPG();
        // Every call writes the same file name, so each compression overwrites the previous
        // temporary upload file.
        string tempSavePath = Application.persistentDataPath + "/uploadTemp.jpg";
        File.WriteAllBytes(tempSavePath, jpgBytes);

        UnityEngine.GameObject.Destroy(tex);
        UnityEngine.GameObject.Destroy(smallTex);

        tex = null;
        return tempSavePath;
    }

    /// <summary>
    /// 游戏客户端调用原生键盘接口
    /// </summary>
    /// <param name="initString">初始文字</param>
    /// <param name="confirmName">回车键名字</param>
    /// <param name="hint">提示文字</param>
    /// <param name="length">字数限制</param>
    /// <param name="finishCallback">完成回调</param>
    public void StartKeyboard(string initString,string confirmName,string hint,int length, int layoutType, Action<string> finishCallback)
    {
        DebugHelper.Log("调用键盘");
        // The finish callback is attached to a fresh helper object, so each call has its own
        // completion target.
        AvatarProject.KeyboardInputCallback keyboardInputCallback = new AvatarProject.KeyboardInputCallback();
        keyboardInputCallback.OnInputFinish = finishCallback;
        AvatarProject.CallNative.Instance.startKeyboard(initString, confirmName, hint, length, keyboardInputCallback, layoutType);
    }

    /// <summary>
    /// 请求麦克风权限，获得结果 string格式为 "0" 为权限通过 "1" 为权限拒绝 "2" 为用户手动拒绝
    /// </summary>
    /// <param name="action"></param>
    public void requestMicroPermission(Action<string> action)
    {
        // When the permission is already granted, the action runs synchronously with "0" and no
        // native call is made; otherwise the native request reports the result later.
        var permision = UnityEngine.Android.Permission.HasUserAuthorizedPermission("android.permission.RECORD_AUDIO");
        if (permision)
        {
            action?.Invoke("0");
        }
        else
        {
            AvatarProject.PermissionCallback micrphoneCallback = new AvatarProject.PermissionCallback();
            micrphoneCallback.OnResultPermission += action;
            AvatarProject.CallNative.Instance.requestPermission("android.permission.RECORD_AUDIO", micrphoneCallback);
        }
    }

}
