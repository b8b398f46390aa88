/*
 * Image picker window with a text input, a list of hot images and a list of search results, each
 * pick reported through the Callback given to the constructor. OnInit builds the content from the
 * ShanMeng package and wires buttons, focus events and virtual list renderers, and OnShown fills
 * the hot list from SMManager. Update, when called by its owner, grows a spacer while the input
 * has focus so the content sits above the on-screen keyboard. Hiding the window, including through
 * its text button, calls OnClickSwitch.
 */
using System;
using FairyGUI;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
namespace AvatarProject
{
    public class ShanMeng_Window : Window
    {

        /// <summary>
        /// OnClickItem receives the animated flag and URL of a tapped image; OnClickSwitch runs on
        /// every hide.
        /// </summary>
        public class Callback
        {
            public System.Action<bool, string> OnClickItem;
            public System.Action OnClickSwitch;
        }

        /// <summary>
        /// Valid only after OnInit has created contentPane.
        /// </summary>
        public float PanelHeight
        {
            get
            {
                return contentPane.height;
            }
        }

        private GList find_List;
        private GList hot_List;
        private GTextInput input_TI;
        private GObject input_group;
        private GGroup mainGroup;
        private GObject speed_GObj;

        /// <summary>
        /// Positions of the search list and input group, captured once at the end of OnInit.
        /// </summary>
        private float findList_Y;
        private float input_group_Y;
        private const float find_BG_H = 220;
        /// <summary>
        /// Subtracted from the padded keyboard height in Update to size the spacer.
        /// </summary>
        private const float hot_BG_H = 740;

        private List<SeekItemData> hotDatas;
        private List<SeekItemData> findDatas;

        private Callback callback;

        public ShanMeng_Window(Callback _callback)
        {
            callback = _callback;
        }

        protected override void OnInit()
        {
            UIPackage.AddPackage("ShanMeng");
            contentPane = UIPackage.CreateObject("ShanMeng", "ShanMeng_Win").asCom;

            // Starts the content at the screen height, below the visible area.
            contentPane.y = Screen.height;

            GComponent root = contentPane;
            root.GetChild("emoji_Btn").onClick.Set(onClick_Emoji_Btn);//emoji按钮
            root.GetChild("text_Btn").onClick.Set(onClick_Switch_Btn);//输入框按钮
            find_List = root.GetChild("find_List").asList;//搜索图片
            hot_List = root.GetChild("hot_List").asList;//热门图片
            input_TI = root.GetChild("input_TI").asTextInput; //输入框，输入想要的梗图
            mainGroup = root.GetChild("mainGroup").asGroup;
            speed_GObj = root.GetChild("speed");
            //绑定事件
            input_TI.onFocusIn.Set(onFocusIn);
            input_TI.onFocusOut.Set(onFocusOut);
            input_group = root.GetChild("input_group");
            find_List.itemRenderer = onFindItemRender;
            hot_List.itemRenderer = onHotItemRender;

            // In virtual mode a renderer runs only for visible rows, indexing hotDatas or
            // findDatas, so each data list is set before numItems.
            find_List.SetVirtual();
            hot_List.SetVirtual();



            findList_Y = find_List.y;
            input_group_Y = input_group.y;
        }

        protected override void OnShown()
        {
            hiedFindList();
            speed_GObj.height = 0;
            find_List.visible = false;
            AvatarManager.Manager<SMManager>().ReqAndInitHotInfo(100, 0);
            hotDatas = AvatarManager.Manager<SMManager>().GetHotInfo(0, 20);
            // Set after hotDatas is replaced so the renderer reads the new list.
            hot_List.numItems = hotDatas.Count;
        }
        /// <summary>
        /// True between onFocusIn and onFocusOut; Update only tracks the keyboard while it is set.
        /// </summary>
        private bool isKeyboard;
        /// <summary>
        /// Last non-negative padded keyboard height.
        /// </summary>
        private float lastHeight;

        /// <summary>
        /// 刷新窗体高度
        /// </summary>
        public void Update()
        {
            if (isKeyboard)
            {
                float keyboardHeight = AvatarManager.Manager<SingnaleManager>().GetKeyboardHeight();
                if (keyboardHeight >= 0)
                {
                    // A negative reading means none this frame and leaves the spacer alone.
                    // Example: a reading of 600 gives 950 and a spacer of 950 - 740 = 210;
                    // readings of 500 then 200 give 850 then 550, which releases focus.
                    keyboardHeight += 350;
                    float speedH = keyboardHeight - hot_BG_H;
                    speed_GObj.height = speedH;
                }

                // A drop from above 800 to below 600 is treated as the keyboard having been
                // closed, and focus is released. A frame with no reading changes neither.
                if (lastHeight > 800 && keyboardHeight >= 0 && keyboardHeight < 600)
                {
                    input_TI.onFocusOut.Call();
                }
                if (keyboardHeight >= 0) lastHeight = keyboardHeight;
            }
            FGUIHelper.ResetHeight(mainGroup, contentPane, 0);
        }

        protected override void OnHide()
        {
            // Runs on every hide, including the one triggered by onClick_Switch_Btn.
            callback.OnClickSwitch();
        }

        private void onFocusIn()
        {
            isKeyboard = true;
        }

        private void onFocusOut()
        {
            isKeyboard = false;
            // Collapsing the spacer drops the content back once the keyboard is gone.
            speed_GObj.height = 0;
        }



        private void showFindList()
        {
            find_List.visible = true;
        }

        private void hiedFindList()
        {
            DebugHelper.LogWarning("hiedFindList");
            find_List.visible = false;
        }

        private void onClick_Emoji_Btn()//点击表情按钮
        {
            // An empty input does nothing; otherwise results are requested, the find list is shown
            // only when results came back, and the input is cleared.
            if (string.IsNullOrEmpty(input_TI.text))
            {
                return;
            }
            AvatarManager.Manager<SMManager>().ReqAndInitSeekInfo(input_TI.text, 100, 0);
            findDatas = AvatarManager.Manager<SMManager>().GetSMSeekInfo(0, 20);
            find_List.numItems = findDatas.Count;
            if (findDatas.Count > 0)
            {
                showFindList();
            }
            else
            {
                hiedFindList();
            }
            input_TI.text = "";
        }

        private void onClick_Switch_Btn()
        {
            GRoot.inst.HidePopup(this);
        }

        private void onHotItemRender(int _idx, GObject _itemBtn)
        {
            // An item counts as animated when its thumb has a non-empty webp value, yet the URL
            // always comes from the gif field, e.g. "p/a.jpg" becomes "p/a.gif".
            bool isGif = !string.IsNullOrEmpty(hotDatas[_idx].thumb.webp);
            // Replaces the file extension, and only that, with ".gif".
            string gifUrl = Path.ChangeExtension(hotDatas[_idx].thumb.gif, ".gif");
            AvatarManager.Manager<PictureManager>().SetPictureFromUrl(gifUrl, _itemBtn.asCom.GetChild("bg").asLoader, true, isGif: isGif);
            // Set replaces the handler, so a recycled row in the virtual list reports only the
            // item it now shows.
            _itemBtn.onClick.Set(() =>
            {
                callback.OnClickItem(isGif, gifUrl);
            });
        }

        /// <summary>
        /// Same rendering as the hot list, applied to the search results in findDatas.
        /// </summary>
        private void onFindItemRender(int _idx, GObject _itemBtn)
        {
            bool isGif = !string.IsNullOrEmpty(findDatas[_idx].thumb.webp);

            string gifUrl = Path.ChangeExtension(findDatas[_idx].thumb.gif, ".gif");
            AvatarManager.Manager<PictureManager>().SetPictureFromUrl(gifUrl, _itemBtn.asCom.GetChild("bg").asLoader, true, isGif: isGif);

            _itemBtn.onClick.Set(() =>
            {
                callback.OnClickItem(isGif, gifUrl);
            });
        }

    }
}
