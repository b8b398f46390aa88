/*
 * Shows a shared overlay panel with a back button and an optional title, and attaches it under
 * whichever component the caller supplies. Start binds the back button once; each click closes the
 * current panel through SceneManager. Each Open reads a CommonParam, sets or hides the title,
 * moves the overlay under param.parent, places the button at a corner or at a custom point, then
 * rebinds the button's FairyGUI relations so it stays on the chosen edge when the overlay resizes.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace AvatarProject
{
    /// <summary>
    /// Open casts its argument to this type and reads the title, parent and button placement from
    /// it, so every Open of this scene needs one with a non-null parent.
    /// </summary>
    public class CommonParam : SceneParam
    {
        public GComponent parent;
        public CommonScene.BtnPosType btnPosType;
        /// <summary>
        /// Read only for BtnPosType.Custom, as the button's x and y inside the overlay.
        /// </summary>
        public Vector2 btnPos;
        public string tilteStr;
    }

    [SceneHandler(SceneData.ESceneName.CommonScene, "TipsPanel", "CommonPanel", SceneData.SceneMode.DontUseSceneStack | SceneData.SceneMode.DontUseCommoneScene | SceneData.SceneMode.DontUseLoading)]
    public class CommonScene : BaseScene
    {
        GObject backBtn;

        GTextField tilte;

        public enum BtnPosType
        {
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight,
            Custom
        }

        /// <summary>
        /// Margins from the screen edges for the corner placements: 30 horizontally and 120
        /// vertically.
        /// </summary>
        const float posXValue = 30;
        const float posYValue = 120;

        public override void Start(SceneParam param)
        {
            CurrentCom.MakeFullScreen(true);

            backBtn = CurrentCom.GetChild("back_btn");
            tilte = CurrentCom.GetChild("title").asTextField;

            // Touch is turned off before the close starts so a second click cannot trigger another
            // close meanwhile; the close callback turns it back on.
            backBtn.onClick.Set(() => { backBtn.touchable = false; AvatarManager.Manager<SceneManager>().SetBackClickOff(); AvatarManager.Manager<SceneManager>().CloseCurPanel(() => { backBtn.touchable = true; }); });

            base.Start(param);
        }

        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);

            var param = sceneParam as CommonParam;

            UpdateTitle(param.tilteStr);

            SetParent(param.parent);

            switch (param.btnPosType)
            {
                case BtnPosType.TopLeft:
                    backBtn.SetXY(posXValue, posYValue);
                    break;
                case BtnPosType.TopRight:
                    // Corner positions are measured from GRoot's size, not the parent's. With a
                    // root 1080 wide and a button 100 wide, TopRight gives x = 1080 - 100 - 30 =
                    // 950 and y = 120.
                    backBtn.SetXY(GRoot.inst.width - backBtn.width - posXValue, posYValue);
                    break;
                case BtnPosType.BottomLeft:
                    backBtn.SetXY(posXValue, GRoot.inst.height - backBtn.height - posYValue);
                    break;
                case BtnPosType.BottomRight:
                    backBtn.SetXY(GRoot.inst.width - backBtn.width - posXValue, GRoot.inst.height - backBtn.height - posYValue);
                    break;
                case BtnPosType.Custom:
                    backBtn.SetXY(param.btnPos.x, param.btnPos.y);
                    break;
                default:
                    break;
            }

            // Runs after SetXY, so the relations start from the placement just made.
            SetBtnRelation(param.btnPosType);
        }

        public override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// 设置对应Panel的父节点
        /// </summary>
        /// <param name="parent"></param>
        public void SetParent(GComponent parent)
        {
            // Open calls this every time, so the overlay moves to whichever parent the latest
            // caller passed.
            parent.AddChild(CurrentCom);
        }

        void UpdateTitle(string str)
        {
            // A null or empty title hides the field instead of showing it blank.
            if (string.IsNullOrEmpty(str))
            {
                tilte.visible = false;
                return;
            }

            tilte.visible = true;
            tilte.text = str;
        }

        void SetBtnRelation(BtnPosType btnPosType)
        {
            var backRelations = backBtn.relations;

            // Cleared first because Open runs this on every open; otherwise relations from earlier
            // placements would stay and act alongside the new pair.
            backRelations.ClearAll();

            // These centre defaults remain only for Custom, which has no case below, so a
            // custom-placed button keeps its offset from the overlay's centre.
            RelationType vType = RelationType.Center_Center;
            RelationType hType = RelationType.Middle_Middle;

            switch (btnPosType)
            {
                case BtnPosType.TopLeft:
                    vType = RelationType.Top_Top;
                    hType = RelationType.Left_Left;
                    break;
                case BtnPosType.TopRight:
                    vType = RelationType.Top_Top;
                    hType = RelationType.Right_Right;
                    break;
                case BtnPosType.BottomLeft:
                    vType = RelationType.Bottom_Bottom;
                    hType = RelationType.Left_Left;
                    break;
                case BtnPosType.BottomRight:
                    vType = RelationType.Bottom_Bottom;
                    hType = RelationType.Right_Right;
                    break;
                default:
                    break;
            }

            backRelations.Add(CurrentCom, vType);
            backRelations.Add(CurrentCom, hType);
        }
    }
}
