/*
 * Receives the payment result code from Java and queues onFinish with it onto the Unity main
 * thread; onFinish is read when the task runs, not when Java calls.
 */
using UnityEngine;

namespace AvatarProject
{
    public class AndroidPayCallback : AndroidJavaProxy,IPayCallBack
    {
        public System.Action<int> onFinish; 

        public AndroidPayCallback() : base("com.belvilia.pati.ui.unity.pay.PayCallBack")
        {
        }
        public void onResult(int state)
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                onFinish?.Invoke(state);
            });
        }

    }
}
