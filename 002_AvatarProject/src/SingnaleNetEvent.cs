using UnityEngine;
/// <summary>
/// Like NetEvent but also carries the room and user ids, so a receiver knows the channel and
/// sender.
/// </summary>
[System.Serializable]
public class SingnaleNetEvent : AvatarEvent
{
    public string data;//预留参数
    public int ID;//指向消息的ID
    public string ChannelID;//房间腾讯云ID
    public string Account;//个人腾讯云ID
}
