/*
 * Wraps a FairyGUI crop bar made of two draggable handles over a background strip, a slider for
 * the record position and a 500-pixel line texture that marks recorded spans. Update, called by
 * the owner each frame, moves a held handle by the pointer's horizontal movement scaled from
 * screen to component width, and copies the slider value to FantasticShowManager.RecordIndex. On
 * release it raises a drag-end event carrying the new 0–1 position for each handle that moved.
 * Clear destroys the texture, so SetRecordSpaceTex cannot be used after it.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    public class MiniCrop
    {
        private GComponent miniCrop;
        public GObject miniCrop_drag_l;
        public GObject miniCrop_drag_r;
        private bool isMiniCrop_drag_l_Touch;
        private bool isMiniCrop_drag_r_Touch;
        private Vector3 miniCrop_drag_l_pos;
        private Vector3 miniCrop_drag_r_pos;
        private UnityEngine.Vector2 drag_down_pos;
        private Texture2D lineTex2D;//record line
        private GLoader lineImg;

        public GSlider recordIndex;
        public GObject musicMode;
        public GObject playIndex;
        public float LeftDrag_X { get { return miniCrop_drag_l.x; } set { miniCrop_drag_l.x = value; } }
        public float RightDrag_X { get { return miniCrop_drag_r.x; } set { miniCrop_drag_r.x = value; } }
        /// <summary>
        /// Handle position as a fraction of the background width: with bg at x 100 and width 400, a
        /// handle at x 300 gives 0.5.
        /// </summary>
        public float LeftVal { get { return (LeftDrag_X - Crop_BG_X) / CropMaxWidth; } }
        public float RightVal { get { return (RightDrag_X - Crop_BG_X) / CropMaxWidth; } }
        public float Crop_BG_X;
        public float CropMaxWidth;
        /// <summary>
        /// Smallest allowed gap between the handles, a fifth of the background width (width / 15 *
        /// 3): width 400 gives 80.
        /// </summary>
        float miniCrop_MIN_SPACE;
        public MiniCrop(GComponent com)
        {
            miniCrop = com;

            musicMode = miniCrop.GetChild("drop_music");
            playIndex = miniCrop.GetChild("playIndex");
            lineImg = miniCrop.GetChild("ProgressBar").asCom.GetChild("place").asLoader;
            recordIndex = miniCrop.GetChild("curIndex").asSlider;
            recordIndex.visible = false;
            miniCrop_drag_l = miniCrop.GetChild("drag_l");
            miniCrop_drag_r = miniCrop.GetChild("drag_r");
            Crop_BG_X = miniCrop.GetChild("bg").x;
            CropMaxWidth = miniCrop.GetChild("bg").width;
            miniCrop_MIN_SPACE = CropMaxWidth / 15f * 3;

            miniCrop_drag_l.onTouchBegin.Add(onMiniDrag_l_TouchBegin);
            miniCrop_drag_r.onTouchBegin.Add(onMiniDrag_r_TouchBegin);
            recordIndex.onChanged.Add(onRecordIndexTouchBegin);
            recordIndex.onGripTouchEnd.Add(onRecordIndexGripTouchEnd);

            // The strip is 500 pixels wide and one high; SetRecordSpaceTex with an empty list
            // starts every pixel clear.
            lineTex2D = new Texture2D(500, 1, TextureFormat.RGBA32, false);
            SetRecordSpaceTex(new List<Vector2Int>());
            lineImg.texture = new NTexture(lineTex2D);

            Show();
        }
        public void Reset()
        {
            LeftDrag_X = Crop_BG_X;
            RightDrag_X = Crop_BG_X + CropMaxWidth;
        }
        public void Clear()
        {
            UnityEngine.Object.Destroy(lineTex2D);
            lineTex2D = null;
            lineImg.texture = null;
        }
        public void Update()
        {
            if (miniCrop.visible)
            {
                dragMove();
            }
            onrecordIndexChanged();
        }
        void onRecordIndexTouchBegin()
        {
            EventManager.instance.Raise(eSimpleEventID.RecorderBeginToMoveRecordIndex);
        }
        void onRecordIndexGripTouchEnd()
        {
            EventManager.instance.Raise(eSimpleEventID.RecorderEndToMoveRecordIndex);
        }

        public void Show()
        {

            LeftDrag_X = Crop_BG_X;
            RightDrag_X = Crop_BG_X + CropMaxWidth;
            miniCrop.visible = true;
        }
        public void Hide()
        {
            miniCrop.visible = false;
        }
        void onrecordIndexChanged()
        {
            AvatarManager.Manager<FantasticShowManager>().RecordIndex = (float)recordIndex.value;
        }

        void onMiniDrag_l_TouchBegin()
        {
            // Keeps the press point and both fractions; dragMove compares against these fractions
            // on release to decide which end events to raise.
            miniCrop_drag_l_pos = UnityEngine.Input.mousePosition;
            isMiniCrop_drag_l_Touch = true;
            drag_down_pos.x = LeftVal;
            drag_down_pos.y = RightVal;
        }
        void onMiniDrag_r_TouchBegin()
        {
            miniCrop_drag_r_pos = UnityEngine.Input.mousePosition;
            isMiniCrop_drag_r_Touch = true;
            drag_down_pos.x = LeftVal;
            drag_down_pos.y = RightVal;
        }

        /// <summary>
        /// On mouse-up both handles stop and an event is raised for each fraction that changed
        /// since the press; the move code below then does nothing because both flags are cleared.
        /// </summary>
        void dragMove()
        {
            if (!isMiniCrop_drag_l_Touch && !isMiniCrop_drag_r_Touch) return;
            if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                isMiniCrop_drag_l_Touch = false;
                isMiniCrop_drag_r_Touch = false;
                if (drag_down_pos.x != LeftVal)
                {
                    EventManager.instance.Raise(new MiniCropLeftDragEnd(LeftVal));
                }
                if (drag_down_pos.y != RightVal)
                {
                    EventManager.instance.Raise(new MiniCropRightDragEnd(RightVal));
                }
            }
            if (isMiniCrop_drag_l_Touch)
            {
                // Pointer movement in screen pixels is scaled to component units: 100 pixels on a
                // 1000-pixel screen with a 500-wide component moves the handle 50. A move that
                // would break the minimum gap or pass the background's left edge is dropped, but
                // the reference point still updates, so the handle does not jump later.
                float res = (UnityEngine.Input.mousePosition - miniCrop_drag_l_pos).x * miniCrop.width / UnityEngine.Screen.width;
                if (RightDrag_X - (LeftDrag_X + res) < miniCrop_MIN_SPACE || (LeftDrag_X + res < Crop_BG_X))
                {
                    miniCrop_drag_l_pos = UnityEngine.Input.mousePosition;
                    return;
                }
                LeftDrag_X += res;
                miniCrop_drag_l_pos = UnityEngine.Input.mousePosition;
            }
            if (isMiniCrop_drag_r_Touch)
            {
                float res = (UnityEngine.Input.mousePosition - miniCrop_drag_r_pos).x * miniCrop.width / UnityEngine.Screen.width;
                // Same scaling as the left handle, bounded by the minimum gap and the background's
                // right edge.
                if (RightDrag_X + res - LeftDrag_X < miniCrop_MIN_SPACE || RightDrag_X + res > Crop_BG_X + CropMaxWidth)
                {
                    miniCrop_drag_r_pos = UnityEngine.Input.mousePosition;
                    return;
                }
                RightDrag_X += res;
                miniCrop_drag_r_pos = UnityEngine.Input.mousePosition;
            }

        }


        /// <summary>
        /// Clears the strip, then colours pixels from x*5 up to but not including y*5 for each pair
        /// with #2E4EFC: (10, 20) colours 50 to 99; Apply uploads the pixels to the GPU.
        /// </summary>
        public void SetRecordSpaceTex( List<UnityEngine.Vector2Int> _lines)
        {
            
            Color[] color = new Color[lineTex2D.width];
            Color rightColor;
            ColorUtility.TryParseHtmlString("#2E4EFC", out rightColor);
            for (int x = 0; x < lineTex2D.width; x++)
            {

                color[x] =Color.clear;

            }
            for (int num = 0; num < _lines.Count; num++)
            {
                int halfInt = _lines[num].x * 5;
                while (halfInt < _lines[num].y * 5)
                {
                    color[halfInt] = rightColor;
                    halfInt++;
                }
            }
            lineTex2D.SetPixels(color);
            lineTex2D.Apply();
        }





    }
}
