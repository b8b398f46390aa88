/*
 * Shows a virtual list of audio sample bars under a crop window and keeps its scroll position
 * matched to the left and right drag handles of a MiniCrop. The samples are padded with
 * CropMaxLineCount empty bars on each side. After a handle drag ends or a scroll stops, the list
 * is moved back if its content has slid past a handle. The left position is then turned into a
 * fraction of the real content and raised as a MusicCropLeftDragEnd event. Clear removes the two
 * MiniCrop listeners and drops the list, and the coroutines stop once the list is gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace AvatarProject
{
    public class MusicCrop
    {
        GList samplesList;

        float[] musicSamples;
        float maxMusicSamples;

        public GComponent musicCrop;
        int CropMaxLineCount;
        float samplesListOffset;
        float Crop_BG_X;
        float CropMaxWidth;
        float SamplesListMaxWidth;

        public MiniCrop miniCrop;

        public MusicCrop(GComponent com, MiniCrop _miniCrop)
        {
            musicCrop = com;
            miniCrop = _miniCrop;
            Crop_BG_X = miniCrop.Crop_BG_X;
            CropMaxWidth = miniCrop.CropMaxWidth;
            // Each bar is taken as 10 units wide. Example: Crop_BG_X 40 and CropMaxWidth 560 give
            // 60 padding bars per side and a samplesListOffset of 600.
            CropMaxLineCount = (int)((Crop_BG_X + CropMaxWidth) / 10);

            samplesList = musicCrop.GetChild("samplesList").asList;
            samplesListOffset = CropMaxLineCount * 10f;
            SamplesListMaxWidth = samplesList.width;

            samplesList.itemRenderer += samplesItemRenderer;
            samplesList.SetVirtual();
            samplesList.scrollPane.onScrollEnd.Add(onscrollEnd);
            EventManager.instance.AddListener<MiniCropLeftDragEnd>(onMiniCropLeftDragEnd);
            EventManager.instance.AddListener<MiniCropRightDragEnd>(onMiniCropRightDragEnd);
        }

        void onMiniCropLeftDragEnd(MiniCropLeftDragEnd _val)
        {
            resetMusicCropPos();
        }
        void onMiniCropRightDragEnd(MiniCropRightDragEnd _val)
        {
            resetMusicCropPos();
        }
        void onscrollEnd(EventContext context)
        {
            resetMusicCropPos();
        }

        /// <summary>
        /// startX is where the content starts relative to the crop background, and endX is where
        /// the real samples end. If the start lies right of the left handle, the list scrolls so
        /// that they line up. Example: LeftDrag_X 140 and Crop_BG_X 40 give a handle at 100, so
        /// posX becomes 560 - 100 = 460 and startX becomes 100. If the end falls short of the right
        /// handle, the list scrolls to a target built from the content width, the padding and the
        /// handle. In every case, the event is raised only after the scroll has settled.
        /// </summary>
        void resetMusicCropPos()
        {
            float startX = CropMaxWidth - samplesList.scrollPane.posX;
            float endX = startX + samplesList.scrollPane.contentWidth - samplesListOffset * 2f - Crop_BG_X;

            if (startX > getDragLeft_x())
            {
                Coroutines.Run(MoveTo(CropMaxWidth - getDragLeft_x(), () =>
                {
                    setMusicCropPos();
                }));
                return;
            }

            if (endX < getDragRight_x())
            {
                float targetPosX = samplesList.scrollPane.contentWidth - samplesListOffset - Crop_BG_X - getDragRight_x();
                Coroutines.Run(MoveTo(targetPosX, () =>
                {
                    setMusicCropPos();
                }));
                return;
            }

            setMusicCropPos();
        }

        /// <summary>
        /// The fraction is the scroll past CropMaxWidth over the unpadded content width. Example:
        /// posX 760, CropMaxWidth 560, contentWidth 3200 and offset 600 give 200 / 2000 = 0.1.
        /// </summary>
        void setMusicCropPos()
        {
            float startX = samplesList.scrollPane.posX - CropMaxWidth;
            float contentLen = samplesList.scrollPane.contentWidth - samplesListOffset * 2f;
            float begin = startX / contentLen;

            EventManager.instance.Raise(new MusicCropLeftDragEnd(begin));
        }

        /// <summary>
        /// Moves posX in three equal steps, one per frame, then snaps it to exactly _x so rounding
        /// leaves no drift, and only then runs the callback. Example: going from 400 to 460 moves
        /// 20 per frame.
        /// </summary>
        private IEnumerator MoveTo(float _x, Action _callback)
        {
            yield return new WaitForEndOfFrame();
            int frameCount = 3;
            float frameSpace = (_x - samplesList.scrollPane.posX) / frameCount;

            for (int i = 0; i < frameCount; i++)
            {
                samplesList.scrollPane.posX += frameSpace;
                yield return new WaitForEndOfFrame();
            }
            samplesList.scrollPane.posX = _x;
            _callback();
        }

        public void Show()
        {
            musicCrop.visible = true;
        }

        public void Hide()
        {
            musicCrop.visible = false;
        }

        public void Clear()
        {
            EventManager.instance.RemoveListener<MiniCropLeftDragEnd>(onMiniCropLeftDragEnd);
            EventManager.instance.RemoveListener<MiniCropRightDragEnd>(onMiniCropRightDragEnd);

            samplesList = null;
        }

        float getDragLeft_x()
        {
            return miniCrop.LeftDrag_X - Crop_BG_X;
        }

        float getDragRight_x()
        {
            return miniCrop.RightDrag_X - Crop_BG_X;
        }
     
        /// <summary>
        /// The real samples are copied into the middle of a zero-filled array, so the padding bars
        /// on both ends stay at zero. The maximum of the array is later used to scale every bar.
        /// </summary>
        public void PlayMusic(float[] _samples)
        {
            musicSamples = new float[_samples.Length + CropMaxLineCount * 2];
            Array.Copy(_samples, 0, musicSamples, CropMaxLineCount, _samples.Length);
            maxMusicSamples = Mathf.Max(musicSamples);

            Coroutines.Run(showSamples(musicSamples.Length));
        }

        /// <summary>
        /// Sets numItems while the list is only 10 wide, then widens it over ten frames in steps of
        /// a tenth of SamplesListMaxWidth. After that, it scrolls past the leading padding. It
        /// stops early if Clear has nulled the list between frames.
        /// </summary>
        IEnumerator showSamples(int _count)
        {
            if(samplesList == null)
            {
                yield break;
            }
            int frameCount = 10;

            samplesList.width = 10;
            samplesList.numItems = _count;

            for (int i = 1; i <= frameCount; i++)
            {
                yield return null;
                if(samplesList == null)
                {
                    yield break;
                }
                samplesList.width = (float)i / frameCount * SamplesListMaxWidth; 
            }
            samplesList.scrollPane.posX = samplesListOffset - Crop_BG_X;
        }

        void samplesItemRenderer(int _idx, GObject _item)
        {
            // Height is a percentage of the loudest sample with a floor of 5. For example, 0.02
            // against a maximum of 0.5 gives 4, which is raised to 5. Padding bars are then forced
            // to 0.
            float sampleValue = musicSamples[_idx] / maxMusicSamples * 100;
            if(sampleValue <= 5)
            {
                sampleValue = 5;
            }

            GObject obj = _item.asCom.GetChild("bg");
            if (_idx < CropMaxLineCount || _idx >= musicSamples.Length - CropMaxLineCount)
            {
                sampleValue = 0;
            }

            obj.height = sampleValue;
        }

        /// <summary>
        /// Compares global x positions, so only bars between the left drag handle and the playIndex
        /// marker get the parsed colour, and all others are reset to white. Only the children the
        /// virtual list currently holds are visited.
        /// </summary>
        public void RenderPlayTrace()
        {
            Color color;
            ColorUtility.TryParseHtmlString("#2E4EFC", out color);

            Color defaultColor = Color.white;

            foreach (var obj in samplesList.GetChildren())
            {
                GGraph bg = obj.asCom.GetChild("bg").asGraph;
                if(bg.LocalToGlobal(Vector2.zero).x >= miniCrop.miniCrop_drag_l.LocalToGlobal(Vector2.zero).x && bg.LocalToGlobal(Vector2.zero).x <= miniCrop.playIndex.LocalToGlobal(Vector2.zero).x)
                {
                    bg.color = color;
                }
                else
                {
                    bg.color = defaultColor;
                }
            }
        }
    }

}
