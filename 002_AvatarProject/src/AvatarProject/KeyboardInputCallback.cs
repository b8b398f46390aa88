/*
 * Passed to CallNative.startKeyboard; when Java reports the finished text, onInputFinish queues it
 * so that OnInputFinish runs on the Unity main thread.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    public class KeyboardInputCallback : AndroidJavaProxy, IInputCallback
    {
        public Action<string> OnInputFinish { get; set; }

        public KeyboardInputCallback() : base("com.belvilia.unitylib.InputCallback")
        {
        }

        public void onInputFinish(string inputString)
        {
            MainThreadQueue.instance.AddTask(() => { OnInputFinish?.Invoke(inputString); });
        }
    }
}
