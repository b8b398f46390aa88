/*
 * Tracks one GPU animation per GameObject and forwards speed, clip and character-type changes to
 * it. ShowGPUAnimation builds an animation for a list of objects, keys it by the list's first
 * object, and replaces any existing animation for that object. Update must be driven each frame to
 * advance every tracked animation, and Reset releases them all.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.GPUAnimation;

public class GPUAnimationManager : IManager
{
    private struct sGPUAnimation
    {
        public GameObject go;
        public int index;
        public GPUAnimation animation;
    }

    /// <summary>
    /// Lookups use Find, which returns a default struct with a null animation when no entry
    /// matches; each method treats that null as meaning the object is not tracked.
    /// </summary>
    private List<sGPUAnimation> mGPUAnimations = new List<sGPUAnimation>();
    private int mIndex = 0;

    public void ShowGPUAnimation(GameObject go, AnimationClip clip, float speed = 1.0f)
    {

        // Wraps the single object and clip in one-element collections for the coroutine overload.
        var list = new List<GameObject>();
        list.Add(go);
        AnimationClip[] clips = new AnimationClip[1];
        clips[0] = clip;
        Coroutines.Run(ShowGPUAnimation(list, clips, speed));
    }

    public IEnumerator ShowGPUAnimation(List<GameObject> gos, AnimationClip[] clips, float speed = 1.0f)
    {
        if (gos.Count == 0)
            yield break;

        sGPUAnimation _struct;
        _struct = mGPUAnimations.Find(sanimation => sanimation.go == gos[0]);
        if (_struct.animation != null)
        {
            RemoveGPUAniamtion(_struct.go);
            // An existing entry is uninitialised and removed, and one frame passes before the new
            // animation is created.
            yield return null;
        }

        GPUAnimation anim = new GPUAnimation();
        anim.Init(gos, clips, 30f, 1);
        // Speed is changed only when it differs from the default of 1.
        if (speed != 1.0f)
            anim.ChangeAllSpeed(speed);

        _struct = new sGPUAnimation();
        // The pre-increment makes indices start at 1.
        _struct.index = ++mIndex;
        _struct.go = gos[0];
        _struct.animation = anim;
        mGPUAnimations.Add(_struct);
    }

    public void RemoveGPUAniamtion(GameObject go)
    {

        sGPUAnimation _struct;
        _struct = mGPUAnimations.Find(sanimation => sanimation.go == go);
        if (_struct.animation != null)
        {
            _struct.animation.UnInit();
        }

        // Contains compares struct fields, so when nothing was found the default struct matches no
        // entry and nothing is removed.
        if (mGPUAnimations.Contains(_struct))
        {
            mGPUAnimations.Remove(_struct);
        }
    }

    public void ChangeSpeed(GameObject go, float speed)
    {

        sGPUAnimation _struct;
        _struct = mGPUAnimations.Find(sanimation => sanimation.go == go);
        if (_struct.animation != null)
        {
            _struct.animation.ChangeAllSpeed(speed);
        }
    }

    public void ChangeAnimation(GameObject go, int animationIndex)
    {

        sGPUAnimation _struct;
        _struct = mGPUAnimations.Find(sanimation => sanimation.go == go);
        if (_struct.animation != null)
        {
            _struct.animation.ChangeAnimation(go, animationIndex);
        }
    }

    public void SetAnimationType(GameObject go, ECharacterType type)
    {

        sGPUAnimation _struct;
        _struct = mGPUAnimations.Find(sanimation => sanimation.go == go);
        if (_struct.animation != null)
        {
            _struct.animation.MECharacterType = type;
        }
    }

    public void Clear()
    {
    }

    public void Init()
    {
    }

    public void LatedUpdate()
    {
    }

    public void Reset()
    {
        foreach (sGPUAnimation _struct in mGPUAnimations)
        {
            _struct.animation.UnInit();
        }
        mGPUAnimations.Clear();
    }

    public void Update()
    {
        foreach (sGPUAnimation _struct in mGPUAnimations)
        {
            _struct.animation.UpdateAnimation();
        }
    }
}
