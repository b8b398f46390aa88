/*
 * Hosts the first-login page full-screen and creates a PrimaryHomepage for the current user on the
 * first Open after construction or after Clear. When the homepage reports that login has ended, a
 * user with no face data goes to AutoPitchFaceScene, whose back action closes the current panel,
 * and any other user goes to MainScene. Clear disposes the homepage and sets isDestroy back to
 * true so the next Open builds a fresh one.
 */
namespace AvatarProject
{
    [SceneHandler(SceneData.ESceneName.CreateAvatarScene, "PrimaryPage", "PrimaryPage", (SceneData.SceneMode)9)]
    public class CreateAvatarScene : BaseScene
    {

        private PrimaryHomepage homepage;

        private bool isDestroy = true;

        public override void Open(SceneParam param)
        {
            base.Open(param);

            CurrentCom.MakeFullScreen(true);

            // Later Opens before a Clear keep the existing homepage and its handler.
            if (!isDestroy)
            {
                return;
            }

            isDestroy = false;

            homepage = new PrimaryHomepage(CurrentCom, AvatarManager.instance.UserInfo);
            homepage.OnFirstLoginEndHandle += (data) =>
            {
                if (string.IsNullOrEmpty(data.face))
                {
                    AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.AutoPitchFaceScene, new AutoPitchFaceScene.AutoPFSceneParam() { OnBack = () => AvatarManager.Manager<SceneManager>().CloseCurPanel(null) }, null, null);
                }
                else
                {
                    AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.MainScene);
                }
            };
            homepage.Init();
        }

        public override void Reset()
        {
            base.Reset();
        }

        public override void Clear()
        {
            base.Clear();

            homepage.Dispose();
            homepage = null;
            isDestroy = true;
        }
    }
}
