/*
 * Base for a scene that stores its open parameter, its scene name and a parent scene name, with
 * virtual Open and Reset hooks that only log here.
 */
using AvatarProject;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using static AvatarProject.SceneData;

public class VirtualScene
{
    protected SceneParam _param;
	public SceneParam Param { get { return _param; } set { _param = value; } }
    private SceneData.ESceneName mSceneName;
	public ESceneName SceneName { get { return mSceneName; } set { mSceneName = value; } }

    /// <summary>
    /// Defaults to None until a parent is assigned.
    /// </summary>
    private SceneData.ESceneName mParentSceneName = SceneData.ESceneName.None;
    public ESceneName ParentSceneName { get => mParentSceneName; set => mParentSceneName = value; }

    public virtual void Open(SceneParam sceneParam = null)
	{
		// Called without an argument, this clears any earlier parameter to null.
		_param = sceneParam;
        DebugHelper.Log("virtual open");
    }

    public virtual void Reset()
    {
        DebugHelper.Log("VirtualScene Reset");
    }
}
