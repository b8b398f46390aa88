/*
 * Shows one message in a FairyGUI window. The text is stored at once but written into the field
 * only in OnShown, which runs after the show animation. The window scales in from zero, and on
 * hide it scales to zero, calls OnCloseHandler, hides and restores its scale.
 */
using System;
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace AvatarProject
{
    public class PFMessageWindow : Window
    {
        private string mMessage;
        private GTextField mMsgTxt;

        public Action OnCloseHandler;
        public Action OnShowHandler;
        public PFMessageWindow(string msg)
        {
            SetMessage(msg);
            // Draws the window above windows with a lower sortingOrder.
            sortingOrder = 100;
        }

        protected override void OnInit()
        {
            // The "Windows" package is added before the component is created from it.
            UIPackage.AddPackage("Windows");
            contentPane = UIPackage.CreateObject("Windows", "MessageComponent").asCom;
            mMsgTxt = contentPane.GetChild("MessageTxt").asTextField;
        }

        public void SetMessage(string msg)
        {
            mMessage = msg;
        }

        protected override void OnShown()
        {
            mMsgTxt.text = mMessage;
            OnShowHandler?.Invoke();
        }

        /// <summary>
        /// From makes the tween run from zero up to the current scale. OnShown runs at the end, so
        /// the text and OnShowHandler come after the animation.
        /// </summary>
        protected override void DoShowAnimation()
        {          
            DOTween.To(()=>
                {
                    return scale;
                }, (s)=> {
                    scale = s;
                }, Vector2.zero, 0.3f).OnComplete(()=> {
                    OnShown();
                }).From();          
        }

        protected override void DoHideAnimation()
        {
            DOTween.To(() =>
            {
                return scale;
            }, (s) =>
            {
                scale = s;
            }, Vector2.zero, 0.3f).OnComplete(() => {
                OnCloseHandler?.Invoke();
                HideImmediately();
                // Resets the scale so the next show grows back to full size instead of staying at
                // zero.
                scale = Vector2.one;
            });
        }
    }
}
