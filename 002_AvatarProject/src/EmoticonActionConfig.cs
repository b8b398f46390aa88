/*
 * Serializable settings for one emoticon action. They hold asset names and default position,
 * rotation and scale for the avatar, a text model and an extra model, plus the camera background
 * colour, a gif asset path and default texts.
 */
using System;
using UnityEngine;

[Serializable]
public class EmoticonActionConfig
{
    public string FBXName;
    public string BSName;

    [Tooltip("模型初始位置")]
    public Vector3 DefaultAvatarPosition;
    public Vector3 DefaultAvatarRotation;
    public Vector3 DefaultAvatarScale;
    public string TextFBXName;
    public Vector3 DefaultTextPosition;
    public Vector3 DefaultTextRotation;
    public Vector3 DefaultTextScale;
    [Tooltip("场景其它模型")]
    public string AddFBXName;
    public Vector3 DefaultAddPosition;
    public Vector3 DefaultAddRotation;
    public Vector3 DefaultAddScale;

    [Tooltip("相机底色")]
    public Color camColor;

    public string gifAbPath;

    [Tooltip("默认文字,最多4个")]
    public string[] DefaultText = new string[4];
}
