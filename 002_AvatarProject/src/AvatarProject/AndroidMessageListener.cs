/*
 * Receives calls from the Java side through an AndroidJavaProxy that CallNative.RegisteInterface
 * registers, and forwards them to NativeMsgManager. Most methods wrap the forward in
 * MainThreadQueue.AddTask, because Java invokes proxy methods on the thread it calls from, while
 * Unity objects belong to the main thread. The two self-info methods first check
 * IsRefreshNativeUserInfo, the flag CallNative.RefreshUserInfo sets, and drop one notification
 * while clearing it. Method names and parameter types must match the Java interface, since Java
 * calls these methods by name.
 */
using UnityEngine;

namespace AvatarProject
{


    public class AndroidMessageListener : AndroidJavaProxy, IMessageCallback
    {
        public AndroidMessageListener() : base("com.belvilia.unitylib.UnityInterface")
        {

        }
        //目标加载状态
        public void fileLoadState(int state)
        {
            // Arguments such as state are captured by the lambda and reach NativeMsgManager only
            // when the queue runs the task, not during this call.
            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.fileLoadState(state);
            });
        }
        public void onBackPressed()
        {
            // Passing a method group binds it now, so NativeMsgManager.Instance is read at enqueue
            // time rather than when the task runs.
            MainThreadQueue.instance.AddTask(NativeMsgManager.Instance.onBackPressed);
        }
        public void mzSelfInfoChanged(string userInfo)
        {
            // The flag is tested and cleared here on the calling thread, not in the queue. After
            // one RefreshUserInfo, the first notification to reach either self-info method is
            // swallowed and later ones pass.
            if (CallNative.Instance.IsRefreshNativeUserInfo == true)
            {
                CallNative.Instance.IsRefreshNativeUserInfo = false;
                return;
            }
            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.mzSelfInfoChanged(userInfo);
            });


        }

        public void handleVersionCode(int versionCode, string versionName)
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.handleVersionCode(versionCode, versionName);
            });
        }
        public void selfInfoChanged(string userInfo)
        {
            if (CallNative.Instance.IsRefreshNativeUserInfo == true)
            {
                CallNative.Instance.IsRefreshNativeUserInfo = false;
                return;
            }

            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.selfInfoChanged(userInfo);
            });
        }

        public void switchScene(string jsonData)
        {
            // The log is written immediately on the calling thread, while the scene switch itself
            // waits for the queue.
            DebugHelper.Log("AndroidMessagaeListener: " + jsonData);
            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.switchScene(jsonData);
            });
        }
        public void testScene()
        {

        }

        public void setLogLevel(int level)
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.SetLogLevel(level);
            });
        }

        public void onFinishUnity()
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                Application.Quit();
            });
        }
        public void onBackFromMZGallery()
        {
            MainThreadQueue.instance.AddTask(NativeMsgManager.Instance.OnBackFromMzGallery);
        }

        public void StartAudioMixing(string filePath, bool loopback, bool replace, int cycle, int playTime = 0)
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.StartAudioMixing(filePath, loopback, replace, cycle, playTime);
            });
        }
        public void StopAudioMixing()
        {
            MainThreadQueue.instance.AddTask(NativeMsgManager.Instance.StopAudioMixing);

        }
        public void PauseAudioMixing()
        {
            MainThreadQueue.instance.AddTask(NativeMsgManager.Instance.PauseAudioMixing);

        }
        public void ResumeAudioMixing()
        {
            MainThreadQueue.instance.AddTask(NativeMsgManager.Instance.ResumeAudioMixing);

        }
        public void AdjustAudioMixingVolume(int volume)
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                NativeMsgManager.Instance.AdjustAudioMixingVolume(volume);
            });
        }
    }
}
