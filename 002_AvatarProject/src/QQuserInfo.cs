/*
 * Stores the messaging identifier and signature, leaving uid at its default.
 */
using UnityEngine;
public class QQuserInfo : BaseUserInfo
{
    public void InitData(string identifier, string userSig)
    {
        this.identifier = identifier;
        this.userSig = userSig;
    }

}
