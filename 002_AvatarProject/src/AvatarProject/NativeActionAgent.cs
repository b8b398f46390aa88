/*
 * Holds four optional string callbacks for permission, text input, GIF and image-load results;
 * nothing here assigns or invokes them, so each is null until set.
 */
using System;

namespace AvatarProject
{
    public class NativeActionAgent
    {
        /// <summary>
        /// 请求权限时的回调
        /// </summary>
        public Action<string> onRequestPermission;
        
        /// <summary>
        /// 输入框输入完成回调
        /// </summary>
        public Action<string> onInputFinish;
       
        
        /// <summary>
        /// Gif回调
        /// </summary>
        public Action<string> gifCallBack;
        
        public Action<string> loadImageCallBack;
    }
}
