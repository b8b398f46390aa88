/*
 * Serializable data shapes for item lists: a per-item record, a response wrapper with a status
 * code, message, item list and a flag saying more items remain, a variant whose data is a list of
 * strings, an ID-and-URL pair, and an avatar event carrying a SERVERMATTYPE.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class BackData
{
    //默认背景
    public int def;
    //是否解锁
    public bool has;
    //图标URL
    public string icon;
    public int id;
    //模型名称
    public string key;
    public int level;
    public string name;
    //获取道具方式，1广告，2积分，3超级传送门
    public int obtainType;
    //排序，越小越靠前
    public int order;
    //折扣价格
    public int price;
    //道具类型分类 1 椅子，9 角色
    public string type;
}

[Serializable]
public class BackRES
{
    public int code;
    //道具数据
    public List<BackData> data;
    public string message;
    //是否还有更多道具
    public bool more;

}

[Serializable]
public class BackNewRES
{
    public int code;
    //道具数据
    public List<string> data;
    public string message;
}

public class ItemData
{
    //分类
    public int ID;
    //url
    public string URL;
}

public class BackDataEvent : AvatarEvent
{
    public SERVERMATTYPE sERVERMATTYPE;
}
