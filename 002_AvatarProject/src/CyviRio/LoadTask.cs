namespace CyviRio
{
    /// <summary>
    /// One piece of loading work: its share of the progress bar and whether it has finished.
    /// </summary>
    public class LoadTask
    {
        public float percent;
        public string resName;
        public bool bLoadDone;
        public GameRes res;

        /// <summary>Callback for GameResourcesManager.LoadResAsync; a failed load also ends the task.</summary>
        public void OnLoadDone(GameRes gameRes)
        {
            res = gameRes;
            if (gameRes == null || gameRes.Res == null)
            {
                DebugHelper.LogWarning("load task " + resName + " got no resource");
            }
            bLoadDone = true;
        }
    }
}
