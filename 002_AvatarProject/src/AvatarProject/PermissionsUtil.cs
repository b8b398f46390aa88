using System;

namespace AvatarProject
{
    /// <summary>
    /// Asks the host for an Android permission. The answer is a state: 0 granted, 1 refused,
    /// 2 refused for good (only the system settings can grant it, OnStartSystem opens them).
    /// </summary>
    public static class PermissionsUtil
    {
        public static void RequestPermission(string permission, Action<int> onState)
        {
            var callback = new PermissionCallback();
            callback.OnResultPermission = (resultCode) =>
            {
                int state;
                if (!int.TryParse(resultCode, out state))
                {
                    state = 1;
                }
                onState?.Invoke(state);
            };
            CallNative.Instance.requestPermission(permission, callback);
        }

        /// <summary>Opens the system settings of this app.</summary>
        public static void OnStartSystem()
        {
            CallNative.Instance.Navigate(CallNative.DEST_SETTING);
        }
    }
}
