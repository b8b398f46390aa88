/*
 * Keeps one FairyGUI "HeadBar" per actor id under a shared root and labels it with the actor's
 * name. Bars move between an active map and a hidden reuse pool through BindHeadBar and HideBar,
 * and Actor.Active and Actor.Release call these. Update places each active bar at a fixed offset
 * from the screen projection of the actor's labelPoint, and it skips actors whose isUpdateLabel is
 * false.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

namespace BumperCar
{
    //保持头顶文本
    public class ActorLabelMgr : System.IDisposable
    {
        /// <summary>
        /// A fixed offset in UI units, added to the projected label point.
        /// </summary>
        private Vector2 delta = new Vector2(-184, -100);

        private Dictionary<int, GComponent> activeBars = new Dictionary<int, GComponent>();
        private Dictionary<int, GComponent> deadBars = new Dictionary<int, GComponent>();

        GComponent root;
        public ActorLabelMgr()
        {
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
        /// A reused bar is relabelled with the actor's current name. A new bar is created visible,
        /// and a repeat call for an active id changes nothing.
        /// </summary>
        public void BindHeadBar(Actor actor)
        {
            int id = actor.Id;
            if (deadBars.ContainsKey(id))
            {
                GComponent bar = deadBars[id];
                bar.visible = true;
                activeBars.Add(id, bar);
                SetLabelContent(bar, actor.name);
                deadBars.Remove(id);
            }
            else if (!activeBars.ContainsKey(id))
            {
                activeBars.Add(id,CreatLabelCom(actor.name));
            }
        }

        /// <summary>
        /// The bar stays under root, hidden, so a later BindHeadBar for the same id can restore it.
        /// </summary>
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
            if (!activeBars.ContainsKey(actor.Id) || !actor.isUpdateLabel)
                return;

            GComponent bar = activeBars[actor.Id];
            // Actor.Active binds only actors that have a labelPoint, and this read depends on
            // that. The y flip converts Unity's bottom-left screen origin to the top-left origin
            // that GlobalToLocal expects.
            Vector3 pos = Camera.main.WorldToScreenPoint(actor.labelPoint.position);
            pos.y = Screen.height - pos.y;
            Vector2 v2 = GRoot.inst.GlobalToLocal(pos);

            bar.SetXY(v2.x + delta.x, v2.y + delta.y);
        }

        GComponent CreatLabelCom(string name)
        {
            GComponent label = UIPackage.CreateObject("GamePackage", "HeadBar").asCom;
            root.AddChild(label);
            label.GetChild("text - name").asTextField.text = name;
            return label;
        }

        void SetLabelContent(GComponent com, string name)
        {
            com.GetChild("text - name").asTextField.text = name;
        }

        /// <summary>
        /// Disposing root removes every bar created under it, and the maps are then cleared.
        /// </summary>
        public void Dispose()
        {
            root.Dispose();
            activeBars.Clear();
            deadBars.Clear();
        }
    }
}
