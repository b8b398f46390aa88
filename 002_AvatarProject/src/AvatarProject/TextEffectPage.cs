/*
 * Lets the user pick a text effect from a grid and set its text. Item 0 means no effect, and items
 * 1 and 2 are cast to ETextEffectType and built on the page component. mText holds the confirmed
 * text and tempText holds the typed text; ShowPage, OnClickItem and the keyboard callback apply
 * tempText, while ClosePage and Confirm use mText. StartRecord builds a second effect for the
 * current index and moves its components into camera layers, and StopRecord disposes it.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;

namespace AvatarProject
{
    public class TextEffectPage : BasePage
    {
        protected string mText = "测试文本效果";
        protected TextEffectBase mCurrentEffect;
        protected TextEffectBase mVideoTextEffect;

        protected GList mTextEffectListUI;
        protected int  mCurEffectIndex ;
        protected GButton mCleanTextBtn;
        protected GButton mConfirmBtn;
        protected GTextInput mInput;
        protected GComponent mTextInputContainer;
        protected GTextField textMask;
        protected GTextField textForward;

        private string tempText = string.Empty;
        private const int maxEffCount = 2; 
        public override void InitPage(VirtualRecorderCommonPage page, GameObject avatar = null)
        {
            base.InitPage(page, avatar);
            mTextInputContainer = page.curComponent.GetChild("TextInput").asCom;
            mInput = mTextInputContainer.GetChild("InputText").asTextInput;
            mInput.onClick.Add(onInputClick);
            mCleanTextBtn = mTextInputContainer.GetChild("btnClearText").asButton;
            mCleanTextBtn.onClick.Add(OnCleanTextClick);
            mConfirmBtn = mTextInputContainer.GetChild("btnConfirm").asButton;
            mConfirmBtn.onClick.Add(OnInputTextConfirm);
            // mCurEffectIndex starts at 0, so the input is hidden and CreateCurrentTextEffect
            // leaves mCurrentEffect null.
            mTextInputContainer.visible = mCurEffectIndex != 0;
            mInput.text = mText;
            CreateCurrentTextEffect();
        }

        void onInputTextFocusOut(EventContext context)
        {
        }

        void onInputTextFocusIn(EventContext context)
        {
            if (!string.IsNullOrEmpty(tempText))
            {
                mCurrentEffect.SetText(tempText);
            }
        }

        void onInputClick()
        {
            KeyboardInputCallback kc = new KeyboardInputCallback();
            kc.OnInputFinish = onFinishInput;
            CallNative.Instance.startKeyboard(tempText, "确定", "添加文字", 40, kc, 1);
        }
        /// <summary>
        /// The UI updates are queued on MainThreadQueue instead of being run directly inside the
        /// keyboard callback.
        /// </summary>
        void onFinishInput(string input)
        {
            MainThreadQueue.instance.AddTask(() =>
            {
                tempText = input;
                mInput.text = input;
                if (mCurrentEffect != null)
                {
                    mCurrentEffect.SetText(input);
                }
            });
           
        }

        public override void ShowPage()
        {

            // maxEffCount columns and maxEffCount + 1 items give the "none" cell plus one cell per
            // effect.
            m_commonPage.contentList.columnCount = maxEffCount;
            m_commonPage.SetRenderList(RenderTextEffectPage, TextEffectProvider, OnClickItem, maxEffCount + 1);
            m_commonPage.contentList.selectedIndex = mCurEffectIndex;
            tempText = mInput.text;
            if (!string.IsNullOrEmpty(tempText))
            {
                mCurrentEffect?.SetText(tempText);
            }
        }

        public override void ClosePage()
        {
            mCurrentEffect?.SetText(mText);
        }

        private List<Texture2D> _icons;
        /// <summary>
        /// The button name stores the index for OnClickItem to parse. The icons are loaded once on
        /// first use; index 1 uses icon1 at _icons[0].
        /// </summary>
        private void RenderTextEffectPage(int index, GObject item)
        {
            var btn = item.asButton;
            var indexVal = index;
            btn.name = indexVal.ToString();

            var icon = btn.GetChild("Item").asCom.GetChild("icon").asLoader;
            if (indexVal == 0)
            {
                icon.fill = FillType.None;
                icon.url = "ui://VirtualRecorderPackage/none";
                return;
            }
            if (_icons == null)
            {
                _icons = new List<Texture2D>();
                for (int i = 0; i < maxEffCount; i++)
                {
                    var texIcon = Resources.Load<Texture2D>(string.Format("TextEffectImg/icon{0}", (i + 1)));
                    _icons.Add(texIcon);
                }
            }

            icon.fill = FillType.ScaleFree;
            icon.texture = new FairyGUI.NTexture(_icons[index - 1]);
        }

        private string TextEffectProvider(int index)
        {
            return "ui://VirtualRecorderPackage/TextEffectBtn";
        }

        private void OnClickItem(EventContext context)
        {
            // Clicking the current item again does nothing. Example: going from 1 to 2 disposes
            // the old effect, builds effect 2 with mText, then overrides it with tempText.
            int clickIdx = int.Parse(((GButton)context.data).name);
            if (mCurEffectIndex == clickIdx)
            {
                return;
            }
            mCurEffectIndex = clickIdx;

            if (mCurEffectIndex == 0)
            {
                if (mCurrentEffect != null)
                {
                    mCurrentEffect.Dispose();
                    mCurrentEffect = null;
                }
            }
            else
            {
                CreateCurrentTextEffect();
            }
            mCurrentEffect?.SetText(tempText);
            mTextInputContainer.visible = mCurEffectIndex != 0;
        }

        private void CreateCurrentTextEffect()
        {
            if (mCurrentEffect != null)
            {
                mCurrentEffect.Dispose();
                mCurrentEffect = null;
            }
            mCurrentEffect = CreateTextEffect();
        }

        /// <summary>
        /// Width and Height come from the Bg loader and are set before StartEffect, because
        /// CreateEffect reads mWidth and mHeight. The duration of 15 drives the vertical scroll of
        /// the border effect.
        /// </summary>
        private TextEffectBase CreateTextEffect()
        {
            TextEffectBase effect = null;
            if (mCurEffectIndex != 0)
            {
                var bgIcon = m_commonPage.curComponent.GetChild("Bg").asLoader;
                effect = TextEffectCreator.Create((ETextEffectType)mCurEffectIndex, m_commonPage.curComponent);
                effect.Width = bgIcon.width;
                effect.Height = bgIcon.height;
                effect.SetText(mText);
                effect.SetDuration(15);
                effect.StartEffect();
            }

            return effect;
        }

        /// <summary>
        /// Saves the input as the confirmed text, kills the running tweens and starts new ones,
        /// then empties the input box.
        /// </summary>
        private void OnInputTextConfirm(EventContext context)
        {
            if (mCurrentEffect == null)
                return;
            mText = mInput.text;
            mCurrentEffect.SetText(mText);
            mCurrentEffect.StopAll();
            mCurrentEffect.StartEffect();
            mInput.text = string.Empty;
        }

        private void OnInputTextChange(EventContext context)
        {
            if (mCurrentEffect == null)
                return;
            tempText = mInput.text;
            mCurrentEffect.SetText(tempText);
        }

        private void OnCleanTextClick(EventContext context)
        {
            tempText = string.Empty;
            mInput.text = tempText;
            mCurrentEffect.SetText(tempText);
        }

        /// <summary>
        /// Any earlier recording effect is disposed before a new one is built from the current
        /// index. Each component's transform is detached from the UI hierarchy, reset to the origin
        /// at unit scale, and moved with its children into a camera layer: Default for BackObj and
        /// FrontUI for FrontObj. With index 0 nothing is built.
        /// </summary>
        public void StartRecord()
        {
            if (mVideoTextEffect != null)
            {
                mVideoTextEffect.Dispose();
            }

            mVideoTextEffect = CreateTextEffect();
            if (mVideoTextEffect != null)
            {
                mVideoTextEffect.SetText(mText);
                var forwardeObj = mVideoTextEffect.BackObj;

                //特效不能在滤镜的渲染区域内，所以单独使用相机layer渲染
                if (forwardeObj != null)
                {
                    var forwardTf = forwardeObj.displayObject.cachedTransform;
                    if (forwardTf != null)
                    {
                        forwardTf.SetParent(null);
                        forwardTf.localPosition = Vector3.zero;
                        forwardTf.localScale = Vector3.one;
                        forwardTf.SetLayer("Default", true);
                    }
                }

                var frontObj = mVideoTextEffect.FrontObj;
                if (frontObj != null)
                {
                    var backTf = frontObj.displayObject.cachedTransform;
                    if (backTf != null)
                    {
                        backTf.SetParent(null);
                        backTf.localPosition = Vector3.zero;
                        backTf.localScale = Vector3.one;
                        backTf.SetLayer("FrontUI", true);
                    }
                }
            }
        }

        /// <summary>
        /// Also nulls the field, so a later StartRecord does not dispose the effect again.
        /// </summary>
        public void StopRecord()
        {
            if (mVideoTextEffect != null)
            {
                mVideoTextEffect.Dispose();
                mVideoTextEffect = null;
            }
        }
    }
}
