/*
 * Declares plain data holders: CustomInfo groups integer arrays for dress, pose and face, and
 * GroupMemberInfo holds one group member's fields.
 */
using UnityEngine;
using LitJson;
using Google.Protobuf;
using Google.Protobuf.Collections;


public class CustomInfo
{
    public int[] Dress;
    public int[] Pose;
    public int[] Face;

    
}
public class GroupMemberInfo
{
    public string user;
    public int role; //成员身份 0:成员
    public string nameCard; //昵称
    public int joinTime; //入会时间
    public int silenceSeconds; //禁言时间
    public int tinyId;
    public int msgFlag; //是否接收消息
    public int msgSeq; //消息序列
}
