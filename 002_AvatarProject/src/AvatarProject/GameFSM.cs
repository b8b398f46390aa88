

/*
 * Lazily created single instance. On construction it registers one machine with the FSMManager
 * under this class's full name, holding the five game states. StartFSM then enters the first of
 * them, the login state.
 */
namespace AvatarProject
{
    public class GameFSM
    {
        private static GameFSM mInstance;


        public static GameFSM Instance()
        {
            if (mInstance == null)
            {
                mInstance = new GameFSM();
            }
            return mInstance;
        }


        /// <summary>
        /// Array order matters: index 0 is the state StartFSM enters.
        /// </summary>
        private FSMState[] mStates = new FSMState[]
        {
            //登录界面
            new LoginState(),
            //加载个性化头像
            new PersonBgState(),
            // 魔力试衣镜
            new FantasticShowState(),
            //进入 Home 首页
            new HomePageState(),

            // 捏化身
            new CreateAvatarSceneState(),
        };

        private FSMSystem mFsm = null;

        /// <summary>
        /// The machine's name is this class's full name, so the manager can also find it with
        /// GetFSM&lt;GameFSM&gt;().
        /// </summary>
        public GameFSM()
        {
            if (mFsm != null)
            {
                return;
            }
            //推荐这么写 直接根据该脚本名称来创造有限状态机服务
            mFsm = AvatarManager.Manager<FSMManager>().CreateFSM(GetType().FullName, mStates);
        }

        public void StartFSM()
        {
            if (mStates.Length == 0)
            {
                return;
            }
            mFsm.Start(mStates[0]);
        }

        public FSMSystem FSM
        {
            get { return mFsm; }
        }


    }
}
