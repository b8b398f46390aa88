/*
 * Bridges a Java permission-callback interface to C#. When Java calls onPermissionResult, the
 * result code is queued on MainThreadQueue, so OnResultPermission runs during a Unity Update.
 */
using System;
using UnityEngine;

namespace AvatarProject
{
    public class PermissionCallback : AndroidJavaProxy, IPermissionCallback
    {
        public Action<string> OnResultPermission
        {
            get;
            set;
        }
        public PermissionCallback():base("com.belvilia.unitylib.PermissionCallback")
        {
            
        }

        public void onPermissionResult(string resultCode)
        {
            MainThreadQueue.instance.AddTask(() => { OnResultPermission?.Invoke(resultCode);});
        }
    }
}
