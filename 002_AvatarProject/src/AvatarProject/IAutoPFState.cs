/*
 * Base for the steps of the auto face flow. Init stores the bridge and calls LoadScene, which
 * needs Bridge.Scene. LoadScene then finds and hides the group named by GetPath and finishes with
 * OnInitEnd. An empty path loads no group and leaves Scene null.
 */
using System;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    public abstract class IAutoPFState
    {
        /// <summary>
        /// This stays null for states whose GetPath returns an empty string.
        /// </summary>
        protected GGroup Scene;
        protected AutoPitchFaceBridge Bridge;

        public abstract void Exit();
        public abstract void Enter();
        public abstract void Dispose();

        /// <summary>
        /// 获取预制体路径【路径为空时不会再加载,为自动捏脸】
        /// </summary>
        protected abstract string GetPath();
        protected abstract void OnInitEnd();

        /// <summary>
        /// The default does nothing on back; subclasses that override it register it themselves.
        /// </summary>
        public virtual void OnBack()
        {
        }

        /// <summary>
        /// 初始化Scene
        /// </summary>
        public virtual void Init(AutoPitchFaceBridge bridge)
        {
            Bridge = bridge;
            LoadScene();
        }

        protected virtual void LoadScene()
        {
            if (Bridge.Scene == null)
            {
                throw new NullReferenceException("自动捏脸场景为空！");
            }

            // A scene that is already loaded skips the lookup, but OnInitEnd still runs.
            if (Scene != null)
            {
                OnInitEnd();
                return;
            }

            // With an empty path, as in ManualPFState, there is no lookup and no error log, only
            // OnInitEnd.
            if (GetPath() != string.Empty)
            {
                Scene = Bridge.Scene.GetChild(GetPath()).asGroup;
                Scene.visible = false;
            }

            // A null Scene after a lookup is only logged; OnInitEnd still runs.
            if (GetPath() != string.Empty && Scene == null)
            {
                DebugHelper.LogError(GetPath() + " 加载失败");
            }
            OnInitEnd();
        }
    }
}
