/*
 * Static helpers that read Unity's Application.internetReachability and either pass it to a
 * callback or compare it with one reachability value.
 */
#region Using Directives

using System;
using UnityEngine;

#endregion

namespace AvatarProject
{
    /// <summary>
    /// 网络状态检测工具
    /// </summary>
    public class NetWorkCheck
    {
        /// <summary>
        /// Invokes the callback synchronously with the current value; a null callback is ignored.
        /// </summary>
        public static void CheckNetworkStatus(Action<NetworkReachability> callback)
        {
            callback?.Invoke(Application.internetReachability);
        }

        /// <summary> 检测是否为WIFI环境 </summary>
        public static bool CheckIsWiFiEnviroment()
        {
            // Each check reads the property fresh, so results can change between calls.
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary> 检测是否为流量环境 </summary>
        public static bool CheckIsMoblieDataEnviroment()
        {
            return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
        }

        /// <summary> 检测是否为没有网络 </summary>
        public static bool CheckIsOfflineEnviroment()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }
    }
}
