/*
 * Manages the result page. Init finds the result widgets and hides them. ShowGameResult
 * deactivates the player's actor. Rank 1 shows the win effect, turns the actor and returns to
 * GameMain; any other rank shows the lose effect and points the camera at the attacker or at a
 * random actor, and rank 2 switches to GameResult. Each effect is loaded once and then shown again
 * on later results; Close hides both effects and allows the win effect to play again.
 */
using FairyGUI;
using CyviRio;
using UnityEngine;

namespace BumperCar
{
    public class GameResult
    {
        //结果页
        private GGroup resultGroup;//结果页group
        private GGroup failGroup;//失败group
        private GTextField hurtUserText;//打败自己的玩家
        private GTextField rankText;//排名

        private GGraph winGraph;//胜利动画
        private GGraph loseGraph;//失败动画
        private GButton reStartBtn;//再来一局

        private GameObject winEffect;//胜利特效
        private GameObject loseEffect;//失败特效

        /// <summary>
        /// Gates only the win effect: cleared after it plays and set again in Close.
        /// </summary>
        private bool isCanPlayLose = true;
        
        
        public GameResult(GComponent CurrentCom)
        {
            Init(CurrentCom);
        }

        public void Init(GComponent CurrentCom)
        {
            //结果
            resultGroup = CurrentCom.GetChild("group - result").asGroup;
            // Starts hidden; ShowGameResult shows it and Close hides it again.
            resultGroup.visible = false;
            failGroup = CurrentCom.GetChild("group - week").asGroup;
            hurtUserText = CurrentCom.GetChild("text - userName").asTextField;
            hurtUserText.visible = false;
            rankText = CurrentCom.GetChild("text - rank").asTextField;
            rankText.visible = false;
            CurrentCom.GetChild("text - weekOut").visible = false;
            
            winGraph = CurrentCom.GetChild("graph - win").asGraph;
            loseGraph = CurrentCom.GetChild("graph - lose").asGraph;
            
            reStartBtn = CurrentCom.GetChild("btn - replay").asButton;
            // Shown only by the effect code, after its effect is loaded or reactivated.
            reStartBtn.visible = false;
        }

        public void ShowGameResult(GameEndEvent param)
        {
            resultGroup.visible = true;
            // The player's actor is deactivated before the result is chosen.
            GameManager.ActorMgr.self.InActive();
            if (param.rank == 1)
            {
                RenderWinEffect();
                failGroup.visible = false;
                Actor self = GameManager.ActorMgr.self;
                self.CanChangeForward = false;
                // Without an actor transform, the turn, camera move and win animation are skipped,
                // and the state goes straight to GameMain.
                if (self ==null ||self.transform ==null )
                {
                    GameManager.SwitchToState(EStateType.GameMain);
                    return;
                }
                // Turns the actor 180 degrees about the vertical axis.
                self.transform.localRotation = Quaternion.Euler(0,180,0);
                float actorY = self.position.y;
                float actorScaleX = self.transform.localScale.x;
                // The camera tween is set from the actor's height and scale.
                GameManager.CameraMgr.TweenCamNearActor(actorY,actorScaleX,null);
                GameManager.ActorMgr.self.AnimationComponent.PlayNormalAct(E_NormalAct.Win);
                GameManager.SwitchToState(EStateType.GameMain);
            }
            else
            {
                RenderLoseEffect();
                failGroup.visible = true;
                // A missing, dying or dead attacker falls back to a random actor for the camera
                // and killer id.
                if (param.attacker == null)
                {
                    RandomSelectActor();
                } 
                else if (param.attacker.IsDying()||param.attacker.IsDie)
                {
                    RandomSelectActor(); 
                }
                else
                {
                    EventManager.instance.Raise(new CameraTargetChangeEvent()
                    {
                        followTarget = param.attacker.transform
                    });
                    // Records who defeated the player.
                    GameManager.ActorMgr.self.KillerID = param.attacker.Id;
                }
          
                // Only rank 2 switches to the GameResult state; ranks above 2 stay in the current
                // state.
                if (param.rank == 2)
                {
                    GameManager.SwitchToState(EStateType.GameResult);
                }
            }
        }

        /// <summary>
        /// 如果击杀自己的人不存在或已死亡，随机选择一个玩家
        /// </summary>
        private void RandomSelectActor()
        {
            // With no actor available, the camera follow target is set to null.
            Actor killAI = GameManager.ActorMgr.GetRandomActor();
            if (killAI != null)
            {
                EventManager.instance.Raise(new CameraTargetChangeEvent()
                {
                    followTarget = killAI.transform
                });
                GameManager.ActorMgr.self.KillerID = killAI.Id;
            }
            else
            {
                EventManager.instance.Raise(new CameraTargetChangeEvent()
                {
                    followTarget = null
                });
            }
        }

        private void RenderWinEffect()
        {
            if (!isCanPlayLose)
            {
                return;
            }

            // On the first call the effect loads asynchronously and the replay button appears in
            // the callback; later calls reactivate the cached object.
            if (winEffect == null)
            {
                
                string animaName = "WinnerUIAnim";
                GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_Effect, animaName, (res) =>{
                    GameObject go = res.Res as GameObject;
                    // Placed at (-40, 304) and enlarged 250 times before it is wrapped into the
                    // win graph.
                    go.transform.localPosition = new Vector3(-40,304,0);
                    go.name = "winEffect";
                    go.transform.localScale = Vector3.one * 250f;
                    GoWrapper wrapper = new GoWrapper(go);
                    winGraph.SetNativeObject(wrapper);
                    go.SetActive(true);
                    winEffect = go;
                    reStartBtn.visible = true;
                });

            }
            else
            {
                winEffect.SetActive(true);
                reStartBtn.visible = true;
            }

            // Cleared as soon as the load or reactivation starts, so another rank-1 result before
            // Close shows nothing new.
            isCanPlayLose = false;
        }

        private void RenderLoseEffect()
        {
            // Has no gate, unlike the win effect; a cached lose effect is simply shown again.
            if (loseEffect == null)
            {
                string effectPath = "LoserAnima";
                GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_Effect, effectPath, (res) =>
                {
                    GameObject go = res.Res as GameObject;
                    go.transform.localPosition = new Vector3(-40,304,0);
                    go.name = "loseEffect";
                    go.transform.localScale = Vector3.one * 250f;
                    GoWrapper wrapper = new GoWrapper(go);
                    loseGraph.SetNativeObject(wrapper);
                    go.SetActive(true);
                    loseEffect = go;
                    reStartBtn.visible = true;
                });

            }
            else
            {
                loseEffect.SetActive(true);
                reStartBtn.visible = true;
            }
        }

        public void Close()
        {
            resultGroup.visible = false;
            winEffect?.SetActive(false);
            loseEffect?.SetActive(false);
            // Lets the next rank-1 result play the win effect again.
            isCanPlayLose = true;
            reStartBtn.visible = false;
        }

        public void Clear()
        {
          
        }
    }
}
