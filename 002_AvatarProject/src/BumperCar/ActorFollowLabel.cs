/*
 * Keeps one FairyGUI "HeadBar" component per actor id under a shared root and labels it with the
 * id. BindHeadBar shows a bar, reusing one from the hidden pool if there is one. HideBar hides a
 * bar and moves it back into the pool. Update projects the actor's world position through the
 * cached main camera and places the bar at a fixed offset from that point.
 */
using BumperCar;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

namespace BumperCar
{
    //保持头顶文本
    public class ActorFollowLabel : System.IDisposable
    {
        /// <summary>
        /// A bar lives in at most one of these two maps at a time, and a hidden bar is kept for
        /// reuse instead of being destroyed.
        /// </summary>
        private Dictionary<int, GComponent> activeBars = new Dictionary<int, GComponent>();
        private Dictionary<int, GComponent> deadBars = new Dictionary<int, GComponent>();

        /// <summary>
        /// A fixed offset in UI units, added to the projected point.
        /// </summary>
        private Vector2 delta = new Vector2(-184, -333);
        private Camera mCamera;

        /// <summary>
        /// Every bar is added under this root, so disposing it takes the bars with it.
        /// </summary>
        GComponent root;
        public ActorFollowLabel()
        {
            mCamera = Camera.main;
            root = new GComponent();
            root.SetSize(100, 100);
            GRoot.inst.AddChild(root);
            UIPackage.AddPackage("GamePackage");
        }

        public void BindAllActor()
        {
            Dictionary<int, Actor> actorDic = CyviRio.GameManager.ActorMgr.GetAllActors();

            foreach (var kv in actorDic)
            {
                BindHeadBar(kv.Value);
            }
        }

        /// <summary>
        /// Calling it for an id that already has an active bar changes nothing.
        /// </summary>
        public void BindHeadBar(Actor actor)
        {
            int id = actor.Id;
            if (deadBars.ContainsKey(id))
            {
                GComponent bar = deadBars[id];
                // A bar returned from deadBars is made visible again here.
                bar.visible = true;
                activeBars.Add(id, bar);
                SetLabelContent(bar, actor.Id.ToString());
                deadBars.Remove(id);
            }
            else if (!activeBars.ContainsKey(id))
            {
                // New bars start hidden and are shown once bound.
                GComponent newBar = CreatLabelCom(actor.Id.ToString());
                newBar.visible = true;
                activeBars.Add(id, newBar);
            }
        }

        public void HideBar(Actor actor)
        {
            int id = actor.Id;
            if (activeBars.ContainsKey(id))
            {
                GComponent bar = activeBars[id];
                bar.visible = false;
                if (!deadBars.ContainsKey(id))
                {
                    deadBars.Add(id, bar);
                }
                activeBars.Remove(id);
            }
        }

        public void Update(Actor actor)
        {
            // Actors without an active bar are skipped.
            if (!activeBars.ContainsKey(actor.Id))
                return;
            GComponent bar = activeBars[actor.Id];
            Vector3 pos = mCamera.WorldToScreenPoint(actor.position);
            // Unity screen points have their origin at the bottom-left, so y is flipped to a
            // top-left origin before conversion to GRoot local space.
            pos.y = Screen.height - pos.y;
            Vector2 v2 = GRoot.inst.GlobalToLocal(pos);
            bar.SetXY(v2.x + delta.x, v2.y + delta.y);
        }

        public void Dispose()
        {
            root.Dispose();
            activeBars.Clear();
            deadBars.Clear();
        }

        GComponent CreatLabelCom(string name)
        {
            GComponent label = UIPackage.CreateObject("GamePackage", "HeadBar").asCom;
            root.AddChild(label);
            label.GetChild("text - name").asTextField.text = name;
            label.visible = false;
            return label;
        }


        void SetLabelContent(GComponent com, string name)
        {
            com.GetChild("text - name").asTextField.text = name;
        }
    }
}
