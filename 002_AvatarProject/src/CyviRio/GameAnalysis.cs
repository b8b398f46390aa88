/*
 * Reports analytics events through a static method of an Android Java class. Event objects derived
 * from GameAysData are turned into JSON with LitJson and passed together with a platform number.
 * The helper methods fix that number to UMeng, UMeng_QMNL or QMNL. Each event class sets its own
 * eventId, from 5001 to 5007, in its constructor. The base class stamps the time and the current
 * GameID.
 */
using System;
using UnityEngine;
using AvatarProject;
using LitJson;


namespace CyviRio
{

    public class GameAnalysis
    {
        private const string Event_OnEvent = "onEvent";
        private const string APP_ANALYSIS_INTERFACE = "com.belvilia.unitylib.UnityStatsInterface";

        /// <summary>
        /// 每局的ID 下标从0开始
        /// </summary>
        public static int GameID=0;


        /// <summary>
        /// When no platform is given, UMeng is used.
        /// </summary>
        public static void RecordGameAys(GameAysData data = null,EAnalysisPlatform platform = EAnalysisPlatform.UMeng)
        {
            var sendData = JsonMapper.ToJson(data);
            DebugHelper.Log("OnEvent:" + sendData);
            OnEvent(sendData,platform);
        }


        public static void OnEvent(string data,EAnalysisPlatform platform = EAnalysisPlatform.UMeng)
        {
            // The Java method receives the JSON text and the enum cast to int, so the Java side
            // must use the same numbering as EAnalysisPlatform.
            mJC.CallStatic(Event_OnEvent,data,(int)platform);
        }

        /// <summary>
        /// 友盟的两个上报点
        /// </summary>
        /// <param name="data"></param>
        public static void UMengOnEvent(string data)
        {
            var platform = (int)EAnalysisPlatform.UMeng;
            mJC.CallStatic(Event_OnEvent,data,platform);
        }

        public static void UMeng_BELVILIAOnEvent(string data)
        {
            var platform = (int)EAnalysisPlatform.UMeng_QMNL;
            mJC.CallStatic(Event_OnEvent,data,platform);
        }

        /// <summary>
        /// 自有统计上报点
        /// </summary>
        /// <param name="data"></param>
        public static void BELVILIAOnEvent(string data)
        {
            var platform = (int)EAnalysisPlatform.QMNL;
            mJC.CallStatic(Event_OnEvent,data,platform);
        }

        /// <summary>
        /// This is created once, when the class is first used, and every send method shares it.
        /// AndroidJavaClass only works in an Android player.
        /// </summary>
        private static AndroidJavaClass mJC = new AndroidJavaClass(APP_ANALYSIS_INTERFACE);

    }

    #region 游戏数据事件

    public abstract class  GameAysData
    {
        public string ts;
        public int eventId;
        /// <summary>
        /// The int is copied when the event is built, so changing GameID afterwards does not affect
        /// events already created.
        /// </summary>
        public int gid= GameAnalysis.GameID;
        public GameAysData()
        {
            // The timestamp is taken when the object is built, not when it is sent.
            ts = CommonTools.GetTimeStamp(DateTime.Now).ToString();
        }
    }

    public class Game_Lunch_Event : GameAysData
    {
        /// <summary>
        /// 从哪个页面进入游戏
        /// </summary>
        public string FromPage = string.Empty;

        public Game_Lunch_Event()
        {
            eventId = 5001;
        }
    }

    public class Game_PlayBtnClick_Event : GameAysData
    {
        public int Mode;
        public int Scene;
        public int Map;

        public Game_PlayBtnClick_Event()
        {
            eventId = 5002;

        }
    }
    
    public class Game_MatchBegin_Event : GameAysData
    {

        public Game_MatchBegin_Event()
        {
            eventId = 5003;

        }

    }


    public class Game_MatchOver_Event : GameAysData
    {
        public int PlayerRank;
        /// <summary>
        /// Like Game_Quit_Event and Game_LoadingOver_Event, this sets During itself; no constructor
        /// fills it.
        /// </summary>
        public int During;
        /// <summary>
        /// 0单排，1双排
        /// </summary>
        public int Mode;
        /// <summary>
        /// 1娱乐模式 ，2 遣返模式
        /// </summary>
        public int Scene;
        public int Map;
        /// <summary>
        /// 0正常结束 ，1 中途退出
        /// </summary>
        public int IfQuit=0;
        public Game_MatchOver_Event()
        {
            eventId = 5004;
        }
    }


    public class Game_Quit_Event : GameAysData
    {
        /// <summary>
        /// 这一局游戏时长
        /// </summary>
        public int During;
        /// <summary>
        /// 从哪个页面进入游戏
        /// </summary>
        public string FromPage = string.Empty;
        public Game_Quit_Event()
        {
            eventId = 5005;

        }
    }
    
    public class Game_LoadingBegin_Event : GameAysData
    {
        /// <summary>
        /// 从哪个页面进入游戏
        /// </summary>
        public string FromPage = string.Empty;

        public Game_LoadingBegin_Event()
        {
            eventId = 5006;

        }
    }
    
    public class Game_LoadingOver_Event : GameAysData
    {

        public int During;

        /// <summary>
        /// 从哪个页面进入游戏
        /// </summary>
        public string FromPage = string.Empty;

        public Game_LoadingOver_Event()
        {
            eventId = 5007;
        }
    }

    #endregion
}
