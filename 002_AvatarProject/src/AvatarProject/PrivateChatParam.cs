/*
 * Extends SceneParam with one UserInfo field, so a scene can receive a user.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AvatarProject
{
    public class PrivateChatParam : SceneParam
    {
        public UserInfo baseUserInfo;
    }
}
