/*
 * Holds login and messaging account fields as public strings, all empty by default except uid.
 * QQuserInfo and WeChatuserInfo derive from it and fill them through InitData.
 */
using UnityEngine;
public class BaseUserInfo
{
    public string uid = "MyUID";                       //IM群聊用的，主要是用的机器码
    public string userName = "";
    public string userIcon = "";
    public string access_token = "";
    public string userGender = "";
    public string identifier = "";
    public string userSig = "";
    public string expiresTime = "";
    public string expiresin = "";
    public string openID = "";
    public string tokenSecret = "";
    public string refresh_token = "";
    public string unionID = "";
}
