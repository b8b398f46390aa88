/*
 * Like the QQ variant, but also copies the identifier into uid, replacing its default.
 */
using UnityEngine;
public class WeChatuserInfo : BaseUserInfo
{
    public void InitData(string identifier, string userSig)
    {
        uid = identifier;
        this.identifier = identifier;
        this.userSig = userSig;
    }
}
