/*
 * Suspends a Unity coroutine until the given animation component's object is active and reports
 * idle, throwing once the component or its object is null or destroyed.
 */
using UnityEngine;

namespace AvatarProject
{
    public class WaitForAvatarIdle : CustomYieldInstruction
    {

        AnimComponent anim;

        public WaitForAvatarIdle(AnimComponent animCom)
        {
            anim = animCom;
        }

        public override bool keepWaiting
        {
            get
            {
                if (anim == null || anim.gameObject == null)
                {
                    throw new System.NullReferenceException("传入的参数为空，或者参数已经删除");
                }

                DebugHelper.Log($"<color=red>Shot Screen Wait State gameobject:{anim.gameObject.activeSelf} idle:{anim.IsIdle}</color>");
                // An inactive object keeps the wait going regardless of IsIdle, so waiting resumes
                // only after reactivation.
                if (!anim.gameObject.activeSelf)
                {
                    return true;
                }

                return !anim.IsIdle;
            }
        }
    }
}
