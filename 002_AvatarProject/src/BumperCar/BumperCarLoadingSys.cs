/*
 * Runs the bumper-car loading stage, which moves on to the main panel once it is done. LoadScene
 * asks the config manager for a random level and then switches to that scene, with OnSceneLoadDone
 * as the callback. InitLoadTask queues an async load of the local player's model and posts a
 * request for random users. Each returned user gets its own model load task, and its name is
 * cached by uid. A failed or rejected response shows a single-choice hint whose action runs the
 * ExitGame teardown.
 */
using System.Collections;
using System.Collections.Generic;
using AvatarProject;
using LitJson;
using UnityEngine;

namespace BumperCar
{
    public class BumperCarLoadingSys : CyviRio.GameLoadingSys
    {
        public override void SysInitial()
        {
            base.SysInitial();
            mNextState = CyviRio.EStateType.MainPanel;
        }
        protected override void LoadScene()
        {            
           CyviRio.GameManager.GetGameSystem<GameConfigManager>().RandomSelectLevel((SceneName)=>
            {
                CyviRio.GameManager.GetGameSystem<CyviRio.GameSceneManager>().ChangeScene(SceneName, OnSceneLoadDone);
            });
        }

        public override void InitLoadTask()
        {
            // The list is cleared before the base adds its tasks, so tasks left over from an
            // earlier run are dropped but the base's tasks are kept.
            mLoadTasks.Clear();
            
            base.InitLoadTask();
           
            //自己模型
            string resName = AvatarManager.instance.UserInfo.uid.ToString();
            var resMgr = CyviRio.GameManager.GetGameSystem<CyviRio.GameResourcesManager>();
            var task1 = new CyviRio.LoadTask();
            task1.percent = 0.2f;
            task1.resName = resName;
            resMgr.LoadResAsync(CyviRio.EGameResType.E_Player, resName, task1.OnLoadDone);
            mLoadTasks.Add(task1);
            

            //服务器数据
            var task2 = new CyviRio.LoadTask();
            // This task gets no percent or resource. It is only marked done after a successful
            // response has added the per-user tasks, so loading cannot count as finished before
            // those tasks exist.
            mLoadTasks.Add(task2);
            
            Dictionary<string,string> value = new Dictionary<string, string>();
            value["count"] = "11";
            HttpClient.instance.ReqPostHttp("/user/batch/random", value, userInfos =>
            {
                if (string.IsNullOrEmpty(userInfos))
                {
                    HintTool.Show(ExitGame, EChoiceType.Single, "网络异常,请退出重进");
                    return;
                }
                
                JsonData date =  JsonMapper.ToObject(userInfos);
                // The request succeeds only when code is "200" and data holds at least one entry.
                // An empty user list goes to the same exit hint as a network failure.
                if (date["code"].ToString() == "200" && date["data"].Count > 0)
                {
                    for (int i = 0; i < date["data"].Count; i++)
                    {
                        var uid = date["data"][i]["uid"].ToString();
                        var name = date["data"][i]["name"].ToString();
                        var task = new CyviRio.LoadTask();
                        task.percent = 0.08f;
                        task.resName = uid;
                        resMgr.LoadResAsync(CyviRio.EGameResType.E_Player, uid, task.OnLoadDone);
                        mLoadTasks.Add(task);
                        
                        CyviRio.GameManager.GameConfigMgr.CacheUserData(uid,name);
                    }
                    task2.bLoadDone = true;
                }
                else
                {
                    HintTool.Show(ExitGame, EChoiceType.Single, "网络异常,请退出重进");
                }
            });
        }
        
        private void ExitGame()
        {
            Coroutines.Run(ClearScene());
        }

        /// <summary>
        /// Shows the loading view and quits the game. It then clears to black both before and after
        /// loading the "Empty" scene, and hands control back to the native side.
        /// </summary>
        IEnumerator ClearScene()
        {
            AvatarManager.Manager<LoadingManager>().Show(1, 5000);
            CyviRio.GameManager.Instance.QuitGame();
            GL.Clear(false, true, Color.black);
            var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Empty");
            yield return async;
            GL.Clear(false, true, Color.black);
            NativeMsgManager.Instance.BackToNative();

        }
    }
}
