/*
 * Static DOTween helper for Lua that uniformly scales a transform to endScale over t seconds and
 * ignores a null transform.
 */
using UnityEngine;
using DG.Tweening;

//提供给lua调用的cs工具集合
public class LuaDoTweenUtils:MonoBehaviour
{
    //------------------DOScale------------------
    /// <summary>
    /// 缩放
    /// </summary>
    public static void DoScale(Transform trans,float endScale,float t)
    {
        if(trans==null)
        {
            return;
        }
        trans.DOScale(endScale,t);
    }
}
