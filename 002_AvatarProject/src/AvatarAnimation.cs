using UnityEngine;

/// <summary>
/// AvatarCreater's switch for an avatar's Animator and AnimComponent. While IsNeedPlayAnim is
/// false (a screen holds the animation off until its idle pose is set), requests to turn them on
/// are ignored; turning them off always goes through.
/// </summary>
public class AvatarAnimation
{
    public bool IsNeedPlayAnim = true;

    public void SetAnimatorEnabled(GameObject avatar, bool isEnable)
    {
        if (avatar == null)
            return;
        var animator = avatar.GetComponent<Animator>();
        if (animator == null)
            return;
        animator.enabled = isEnable && IsNeedPlayAnim;
    }

    public void SetAnimComponentEnabled(GameObject avatar, bool isEnable)
    {
        if (avatar == null)
            return;
        var anim = avatar.GetComponent<AnimComponent>();
        if (anim == null)
            return;
        anim.enabled = isEnable && IsNeedPlayAnim;
    }
}
