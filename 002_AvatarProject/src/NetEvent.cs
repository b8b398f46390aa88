/*
 * Serializable base for ID-tagged events; each subclass sets ID in its constructor.
 */
using UnityEngine;
[System.Serializable]
public class NetEvent: AvatarEvent
{
    public string data;//预留参数
    public int ID;//指向消息的ID
}
