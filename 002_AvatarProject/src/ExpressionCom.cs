/*
 * Unity component that, once SetExpState(true) is set, updates the local avatar's expression and
 * then other players' each LateUpdate, only while webcam authorization is granted.
 */
using UnityEngine;

public class ExpressionCom : MonoBehaviour
{
    /// <summary>
    /// 自己 
    /// </summary>
    MyAvatarExpression mMyAvatarExpression ;
    /// <summary>
    /// 其他玩家 
    /// </summary>
    OtherPlayerAvatarExpression otherPlayerAvatarExpression;
    bool OpenExp;
    public void SetExpState(bool isBool)
    {
        OpenExp = isBool;
    }
    // Start is called before the first frame update
    void Start()
    {
        mMyAvatarExpression = new MyAvatarExpression();
        otherPlayerAvatarExpression = new OtherPlayerAvatarExpression();
    }

    void LateUpdate()
    {
        if (OpenExp)
        {
            // Rechecked every frame; without webcam permission the toggle alone does nothing.
            if (Application.HasUserAuthorization(UserAuthorization.WebCam))
            {

                mMyAvatarExpression.MyAvatarExp();
                otherPlayerAvatarExpression.OtherExp();
            }
        }

    }
}
