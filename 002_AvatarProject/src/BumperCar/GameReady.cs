using System;
using System.Collections;
using FairyGUI;
using UnityEngine;

namespace BumperCar
{
    /// <summary>
    /// The matching cover shown when a match starts: "group - matching" with a countdown in
    /// "text - countDown". LoadDone's callback runs when the countdown ends (the cars start then).
    /// </summary>
    public class GameReady
    {
        /// <summary>Seconds of the countdown; longer than the camera's opening move.</summary>
        public const int COUNT_DOWN = 3;

        private GGroup matchingGroup;
        private GTextField countDownText;
        private IEnumerator mCountDown;
        private Action mOnDone;
        private bool mCounting;

        public GameReady(GComponent CurrentCom)
        {
            matchingGroup = CurrentCom.GetChild("group - matching").asGroup;
            countDownText = CurrentCom.GetChild("text - countDown").asTextField;
            matchingGroup.visible = false;
        }

        public void ShowMatching()
        {
            Clear();
            matchingGroup.visible = true;
            mCounting = true;
            mCountDown = CountDown();
            Coroutines.Run(mCountDown);
        }

        /// <summary>Calls back when the countdown is over (at once if it already is).</summary>
        public void LoadDone(Action onDone)
        {
            if (mCounting)
            {
                mOnDone = onDone;
            }
            else
            {
                onDone?.Invoke();
            }
        }

        private IEnumerator CountDown()
        {
            for (int i = COUNT_DOWN; i > 0; i--)
            {
                countDownText.text = i.ToString();
                yield return new WaitForSeconds(1f);
            }
            matchingGroup.visible = false;
            mCounting = false;
            mCountDown = null;
            var onDone = mOnDone;
            mOnDone = null;
            onDone?.Invoke();
        }

        public void Clear()
        {
            if (mCountDown != null)
            {
                Coroutines.Stop(mCountDown);
                mCountDown = null;
            }
            mCounting = false;
            mOnDone = null;
            matchingGroup.visible = false;
        }
    }
}
