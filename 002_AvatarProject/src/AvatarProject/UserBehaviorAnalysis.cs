/*
 * Builds analytics events and sends them as JSON to a static Java method. AnalysisUserBehaviour
 * fills a UserAnalysisData with page names that SurePage gives for the sending scene and the
 * previous one. It serializes the data with LitJson and calls onEvent with the platform number.
 * PreviousScene advances only on InOutScene events, and NativeMsgManager also sets it on each
 * scene switch.
 */
using System;
using LitJson;
using UnityEngine;

namespace AvatarProject

{
    /// <summary>
    /// 要传的data
    /// </summary>
    [Serializable]
    public class UserAnalysisData
    {
        
        public int eventId;  //必传 主要通过这个判断 
        public string type = string.Empty;   //必传
        public string fromPage = string.Empty;  //必传		   场景表  跳转过来 的场景
        public string sourcePage = string.Empty; // 场景表
        public string mode = string.Empty;   //对照表    
        public string entrance = string.Empty;   //"入口进到页面者不为空，否则为空"
        public string value = string.Empty;   //可传可不传 根据自动字段决定
        public string saveData = string.Empty;   //可传可不传 根据自动字段决定
      
        public long inTime;   //单独传有对应时分秒的字段 不然必传
        public long outTime;   //单独传有对应时分秒的字段 不然必传
        public int memeId;       //模板id;
        public int boxId;        //boxId;
        public int PrizeId;      //清单抽中的奖品 ;
        public int BgId;         //背景ID
    }

    public class UserBehaviorAnalysis
    {
        /// <summary>
        /// Created together with the singleton, so the Java class is looked up once and reused for
        /// every event.
        /// </summary>
        AndroidJavaClass mJC = new AndroidJavaClass("com.belvilia.unitylib.UnityStatsInterface");

        private UserBehaviorAnalysis()
        {
        }

        static UserBehaviorAnalysis()
        {
            Instance = new UserBehaviorAnalysis();
        }

        public static UserBehaviorAnalysis Instance { get; private set; }
        //记录上一个场景的EventId
        public int PreviousScene { get; set; }

        public int CovertEnumToInt(SceneData.ESceneName sceneName)
        {
            return (int)sceneName;
        }

        /// <summary>
        /// 埋点
        /// </summary>
        /// <param name="analysisType">埋点类型</param>
        /// <param name="eventSender">发送埋点的场景ID</param>
        /// <param name="data">埋点数据</param>
        /// <param name="platform">平台</param>
        public void AnalysisUserBehaviour(EAnalysisType analysisType, int eventSender, UserAnalysisData data=null,EAnalysisPlatform platform = EAnalysisPlatform.UMeng)
        {
            //EventId 场景库的场景表
            string fromPage = SurePage(eventSender);
            string sourcePage = SurePage(PreviousScene);
            // A null data gets a new object with only the four routed fields set. A passed object
            // is changed in place, so the caller sees the new values.
            if (data == null)
            {
                data = new UserAnalysisData()
                {
                    eventId = (int) analysisType,
                    fromPage = fromPage,
                    sourcePage = sourcePage,
                    entrance = sourcePage,
                };
            }
            else
            {
                data.fromPage = fromPage;
                data.sourcePage = sourcePage;
                data.entrance = sourcePage;
                data.eventId = (int) analysisType;
            }
            string jsonData = JsonMapper.ToJson(data);
            DebugHelper.Log("OnEvent:" + jsonData);

            mJC.CallStatic("onEvent", jsonData, (int)platform);

            //当界面为首页时，发生进出首页的事件，更新PreviousScene
            if (analysisType == EAnalysisType.InOutScene)
            {
                PreviousScene = eventSender;
            }
        }


        /// <summary>
        /// Ids above 1000 map to the NativeSceneName enum name, and others to "unity" plus the
        /// ESceneName name. Enum ToString gives the digits for undefined values, so id 5000 with no
        /// member yields "5000". An id of exactly 1000 falls in the "unity" branch.
        /// </summary>
        string SurePage(int pageId)
        {
            string sceneName = "";
            if (pageId>1000)
            {
                if (((SceneData.NativeSceneName)pageId).ToString() != null)
                {
                    sceneName = ((SceneData.NativeSceneName)pageId).ToString();
                }
            }
            else
            {
                sceneName ="unity"+ ((SceneData.ESceneName)pageId).ToString();
            }
            return sceneName;
        }

    }
}
