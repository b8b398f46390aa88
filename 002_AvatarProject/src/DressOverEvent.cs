/*
 * AvatarEvent subtype whose only added data is the avatar GameObject.
 */
using UnityEngine;

//用于衣服穿戴完成用的event
public class DressOverEvent : AvatarEvent
{
    public UnityEngine.GameObject AvatarObj;
}
