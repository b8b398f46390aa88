using System.Collections.Generic;

namespace CyviRio
{
    /// <summary>
    /// Loading state: on enter collects the load tasks (its own and those of every ILoadRequest
    /// system), waits for all of them, then loads the scene and, once that is done, switches to
    /// mNextState.
    /// </summary>
    public class GameLoadingSys : CGameSystem
    {
        protected EStateType mNextState = EStateType.None;
        protected List<LoadTask> mLoadTasks = new List<LoadTask>();
        private bool mSceneLoading;

        /// <summary>Share of the work done so far, 0..1.</summary>
        public float Progress { get; private set; }

        public override bool SysEnter()
        {
            mSceneLoading = false;
            Progress = 0;
            InitLoadTask();
            return base.SysEnter();
        }

        public virtual void InitLoadTask()
        {
            foreach (var system in GameManager.Instance.GetAllSystems())
            {
                var request = system as ILoadRequest;
                if (request != null)
                {
                    request.InitLoadTask(mLoadTasks);
                }
            }
        }

        public override void SysUpdate()
        {
            if (mSceneLoading)
            {
                return;
            }
            float progress = 0;
            bool allDone = true;
            for (int i = 0; i < mLoadTasks.Count; i++)
            {
                if (mLoadTasks[i].bLoadDone)
                {
                    progress += mLoadTasks[i].percent;
                }
                else
                {
                    allDone = false;
                }
            }
            Progress = progress > 1 ? 1 : progress;
            if (allDone)
            {
                mSceneLoading = true;
                LoadScene();
            }
        }

        /// <summary>Loads the game's scene and calls OnSceneLoadDone when it is ready.</summary>
        protected virtual void LoadScene()
        {
            OnSceneLoadDone();
        }

        protected virtual void OnSceneLoadDone()
        {
            Progress = 1;
            GameManager.SwitchToState(mNextState);
        }

        public override void SysLeave()
        {
            mLoadTasks.Clear();
            base.SysLeave();
        }
    }
}
