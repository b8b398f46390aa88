/*
 * Drives one FairyGUI panel with three lists: a virtual list of item icons, a list of color
 * swatches and a list of sliders. Each Render method stores its data and sets numItems, and
 * FairyGUI then calls the matching item renderer for each row, so the stored arrays must stay in
 * place while rows are drawn. Clicks are passed on through the static dispatcher under the static
 * menuName, and both are set from outside before any click. Slider moves raise a drag event
 * through EventManager. The ListController page is set by RenderColorList and shifted by
 * RenderSliderList.
 */
using UnityEngine;
using FairyGUI;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace AvatarProject
{
    public class ContextList : GComponent
    {
        /// <summary>
        /// RenderColorList sets page 0 when there are no colors, 3 for the face menu and 1
        /// otherwise, and RenderSliderList adds 2 while sliders are shown.
        /// </summary>
        private Controller mListController;
        public GList mColorList;
        public GList mContextList;
        public GList mSliderList;
        private Color[] mColors;
        /// <summary>
        /// For the face menu, ColorItemClick reads this array at the same index as mColors, so it
        /// must be at least as long.
        /// </summary>
        private Color[] mShadowColors;
        /// <summary>
        /// Icons are matched to rows by sprite name against the BackData keys in ContextItemRender.
        /// </summary>
        private Sprite[] mTextures;

        /// <summary>
        /// Shared by every instance and used by both click handlers, so it must be set before any
        /// item is clicked.
        /// </summary>
        public static ItemClickDispatcher dispatcher;
        /// <summary>
        /// Sent with every dispatch, and compared with the name of EMenuType.face to choose the
        /// face layout and the shadow color.
        /// </summary>
        public static string menuName;
        /// <summary>
        /// A single event object is reused for every slider change, and each raise overwrites its
        /// fields.
        /// </summary>
        private PF_DragPointerEvent mEventArg = new PF_DragPointerEvent();
        /// <summary>
        /// Chooses both the BackData list and the current-material entry that the icon rows read.
        /// </summary>
        public SERVERMATTYPE CurMatType;
        /// <summary>
        /// Keys have the form "bone#function" and values are slider positions. It is null while no
        /// sliders are shown, and RenderSliderList uses that to know whether the page has already
        /// been shifted.
        /// </summary>
        private List<KeyValuePair<string, float>> mSliderData;
        private Dictionary<string, BoneHandlePoint> mBoneInfo;

        override public void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            mListController = GetController("ListController");

            mColorList = GetChild("ColorList").asList;
            mContextList = GetChild("ContextList").asList;
            // A virtual list reuses a few row objects for all items, so the renderer must reset
            // every state it sets on a row.
            mContextList.SetVirtual();

            mColorList.itemRenderer = ColorItemRender;
            mContextList.itemRenderer = ContextItemRender;
            // Set replaces any earlier click handler instead of adding another one.
            mContextList.onClickItem.Set(ContextItemClick);
            mColorList.onClickItem.Set(ColorItemClick);

            mSliderList = GetChild("SliderList").asList;
            mSliderList.itemRenderer = SliderItemRender;
        }

        /// <summary>
        /// Replaces the sprites without changing numItems, so rows show them only when they are
        /// redrawn.
        /// </summary>
        public void SetSprites(Sprite[] sprites)
        {
            mTextures = sprites;
        }

        /// <summary>
        /// Fills one icon row. It looks up the BackData entry at index for CurMatType, finds the
        /// sprite whose name equals its key, marks the row selected if it is the current material,
        /// and sets texture, price and level.
        /// </summary>
        private void ContextItemRender(int index, GObject item)
        {
            if (mTextures != null)
            {
                List<BackData> datas = AvatarManager.Manager<BackDataMgr>().GetBackData(CurMatType);
                // numItems comes from the sprite count but rows come from BackData. With 10
                // sprites and 8 entries, rows 8 and 9 are left as they were.
                if (index >= datas.Count)
                {
                    return;
                }
                item.asButton.name = datas[index].key;
                // Cleared first because a reused row may still carry the selection of another
                // item.
                item.asButton.selected = false;
                GLoader loader = item.asButton.GetChild("Content").asCom.GetChild("icon").asLoader;
                for (int i = 0;i < mTextures.Length;i++)
                {
                    if(mTextures[i].name.Equals(datas[index].key))
                    {
                        // A material picked in this session, stored in CurMatDic, takes priority
                        // over the value from GetCurMatKey.
                        if (AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().CurMatDic
                            .ContainsKey(CurMatType))
                        {
                            if (string.Equals(AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>()
                                .CurMatDic[CurMatType], datas[index].key))
                            {
                                item.asButton.selected = true;
                            }
                        }
                        else
                        {
                            if (string.Equals(AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>()
                                .GetCurMatKey(CurMatType), datas[index].key))
                            {
                                item.asButton.selected = true;
                            }
                        }
                        loader.texture = new NTexture(mTextures[i]);
                        ShoppingMgr.Instance.SetGoldNum(item.asButton,datas[index]);
                        ShoppingMgr.Instance.SetItemLevel(item.asButton.GetChild("Content").asCom,datas[index].level);
                        // Stops at the first sprite whose name matches.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Tints both the icon and its selected-state image with the row's color, and clears the
        /// selection on each redraw.
        /// </summary>
        private void ColorItemRender(int index, GObject item)
        {
            if (mColors != null)
            {
                Color col = mColors[index];
                item.asButton.GetChild("icon").asLoader.color = col;
                item.asButton.GetChild("Selected").asLoader.color = col;
                item.asButton.selected = false;
            }
        }

        private void SliderItemRender(int index, GObject item)
        {
            if (mSliderData != null && mBoneInfo != null)
            {
                GSlider sld = item.asSlider;
                // A key "bone#FX" gives the bone name and the function type. If the second part
                // fails to parse, funcType keeps the enum's default value.
                string[] info = mSliderData[index].Key.Split('#');
                string boneName = info[0];
                Enum.TryParse<EHandlePointFuncType>(info[1], out EHandlePointFuncType funcType);
                GetSliderInfo(funcType, mBoneInfo[boneName], out string funcName, out Vector2 extreValue);
                sld.GetChild("name").text = funcName;
                // The slider spans the width of the range, so a range of (-0.5, 1.5) gives max 2.
                sld.max = extreValue.y - extreValue.x;
                float value = mSliderData[index].Value;
                // A stored 0 is treated as unset and placed at the middle, so max 2 starts at 1.
                if (value == 0)
                {
                    value = (float)sld.max / 2;
                }
                sld.value = value;
                sld.changeOnClick = false;
                // Set replaces the handler from the row's previous render, so only the current
                // bone and index are used.
                sld.onChanged.Set((eventContext) => {
                    mEventArg.EventID = eSimpleEventID.PitchFace_DragPoint;
                    mEventArg.Name = boneName;
                    // Writes into the caller's list, which GetCurSliderData returns.
                    mSliderData[index] = new KeyValuePair<string, float>(mSliderData[index].Key, (float)sld.value);
                    // Maps the position into the range. With (-0.5, 1.5), max 2 and value 1, t is
                    // 0.5 and the result is 0.5. Min keeps t at or below 1.
                    float lerpValue = Mathf.Lerp(extreValue.x, extreValue.y, Mathf.Min(((float)sld.value / (float)sld.max), 1f));
                    mEventArg.Delta = GetDeltaValue(funcType, lerpValue);
                    mEventArg.SliderValue = (float)sld.value;
                    EventManager.instance.Raise(mEventArg);
                });
            }
        }
        /// <summary>
        /// Picks the display name and the (min, max) range from the bone's fields for the given
        /// type. Any other type gives an empty name and a zero range, which sets the slider max to
        /// 0.
        /// </summary>
        private void GetSliderInfo(EHandlePointFuncType type, BoneHandlePoint info, out string name, out Vector2 value)
        {
            switch (type)
            {
                case EHandlePointFuncType.FX:
                    name = info.FXFuncName;
                    value = info.FXExtreVal;
                    break;
                case EHandlePointFuncType.FY:
                    name = info.FYFuncName;
                    value = info.FYExtreVal;
                    break;
                case EHandlePointFuncType.SX:
                    name = info.SXFuncName;
                    value = info.SXExtreVal;
                    break;
                case EHandlePointFuncType.SY:
                    name = info.SYFuncName;
                    value = info.SYExtreVal;
                    break;
                default:
                    name = string.Empty;
                    value = Vector2.zero;
                    break;
            }
        }
        /// <summary>
        /// X types carry the value on x and Y types carry it on y.
        /// </summary>
        private Vector2 GetDeltaValue(EHandlePointFuncType type, float value)
        {
            switch(type)
            {
                case EHandlePointFuncType.FX:
                case EHandlePointFuncType.SX:                   
                    return new Vector2(value, 0);
                case EHandlePointFuncType.FY:
                case EHandlePointFuncType.SY:
                    return new Vector2(0, value);
                default:
                    return Vector2.zero;
            }
        }

        private void ContextItemClick(EventContext arg)
        {
            GButton button = arg.data as GButton;
            // The child index is turned into an item index because a virtual list only holds the
            // rows on screen.
            int index = mContextList.ChildIndexToItemIndex(mContextList.GetChildIndex(arg.data as GButton));
            dispatcher.Dispatch(menuName, index, button.name);
            ShoppingMgr.Instance.AddGoods(CurMatType, button.name, button.GetChild("Content").asCom.GetChild("icon").asLoader.texture.mSprite);
            // Records the chosen key so that ContextItemRender marks this item selected on later
            // redraws.
            AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().AddToMatDic(CurMatType, button.name);
        }

        private void ColorItemClick(EventContext arg)
        {
            // The color list is not virtual, so the child index equals the item index into
            // mColors.
            int i = mColorList.GetChildIndex(arg.data as GButton);
            dispatcher.ColorListSelect(menuName, mColors[i]);
            if (menuName.Equals(EMenuType.face.ToString()))
            {
                dispatcher.ShadowColorListSelect(EMenuType.faceshadow.ToString(), mShadowColors[i]);
            }
        }
        /*Control*/
        public bool HasColor
        {
            get
            {
                return mColors != null && mColors.Length != 0;
            }
        }
        /// <summary>
        /// Only changes the page. mColors is kept.
        /// </summary>
        public void CloseColorList()
        {
            if (HasColor)
            {
                mListController.selectedIndex = 0;
            }
        }
        /// <summary>
        /// Example: three colors for the face menu set numItems to 3 and the page to 3. A null or
        /// empty array clears the colors and sets page 0.
        /// </summary>
        public void RenderColorList(string name, Color[] colors)
        {
            if (colors != null && colors.Length != 0)
            {
                mColors = colors;
                mColorList.numItems = colors.Length;
                mListController.selectedIndex = name.Equals(EMenuType.face.ToString()) ? 3 : 1;
            }
            else
            {
                mColors = null;
                mColorList.numItems = 0;
                mListController.selectedIndex = 0;
            }
        }

        /// <summary>
        /// Only stores the colors and redraws nothing; ColorItemClick reads them.
        /// </summary>
        public void ShadowColorList(Color[] colors)
        {
            if (colors != null && colors.Length != 0)
            {
                mShadowColors = colors;
            }
            else
                mShadowColors = null;
        }
        /// <summary>
        /// A null array only empties the list and keeps the old sprites, while an empty array also
        /// drops them.
        /// </summary>
        public void RenderContextList(Sprite[] texs)
        {
            if (texs == null)
            {
                mContextList.numItems = 0;
                return;
            }
            if (texs != null && texs.Length != 0)
            {
                mTextures = texs;
                mContextList.numItems = texs.Length;
            }
            else
            {
                mTextures = null;
                mContextList.numItems = 0;
            }
        }

        /// <summary>
        /// Both inputs must be non-empty, or the slider list is cleared. The list is stored by
        /// reference, not copied.
        /// </summary>
        public void RenderSliderList(Dictionary<string, BoneHandlePoint> boneInfo, List<KeyValuePair<string, float>> listInfo)
        {
            if (listInfo != null && listInfo.Count > 0 && boneInfo != null && boneInfo.Count > 0)
            {
                bool shown = mSliderData != null;
                mBoneInfo = boneInfo;
                mSliderData = listInfo;
                mSliderList.numItems = listInfo.Count;
                // Adds 2 to the page chosen by RenderColorList when the sliders come (a redraw keeps
                // the page), so call it after RenderColorList.
                if (!shown)
                    mListController.selectedIndex += 2;
            }
            else
            {
                // Clearing the sliders takes the page back to the one RenderColorList chose.
                if (mSliderData != null)
                    mListController.selectedIndex -= 2;
                mSliderData = null;
                mSliderList.numItems = 0;
            }
        }

        /// <summary>
        /// Returns the same list that the sliders write into, or null when no sliders are shown.
        /// </summary>
        public List<KeyValuePair<string, float>> GetCurSliderData()
        {
            return mSliderData;
        }
    }
}
