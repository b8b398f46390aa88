using FairyGUI;

namespace AvatarProject
{
    /// <summary>
    /// Opens one page of the first-login page set: the controller shows page index.
    /// </summary>
    public class HomeDataPageParam : SceneParam
    {
        public Controller ctrl;
        public int index;
    }

    /// <summary>
    /// A virtual screen per step of the first-login pages (name, age, sex): opening it shows the
    /// page after the step, closing it (back) shows the step's page again.
    /// </summary>
    public class HomeDataPage : VirtualScene
    {
        private HomeDataPageParam mPageParam;

        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);
            var param = sceneParam as HomeDataPageParam;
            if (param != null)
            {
                mPageParam = param;
            }
            ShowPage(mPageParam == null ? -1 : mPageParam.index);
        }

        public override void Reset()
        {
            base.Reset();
            ShowPage(mPageParam == null ? -1 : mPageParam.index - 1);
        }

        private void ShowPage(int index)
        {
            if (mPageParam != null && mPageParam.ctrl != null && index >= 0 && index < mPageParam.ctrl.pageCount)
            {
                mPageParam.ctrl.selectedIndex = index;
            }
        }
    }
}
