/*
 * Fills a back panel with up to twelve rich text fields and scrolls each one from the right edge
 * to just past the left edge on an endless linear loop. Each field gets its own random start delay
 * and speed, so the copies of the text drift past out of step.
 */
using UnityEngine;
using System;
using DG.Tweening;
using FairyGUI;

namespace AvatarProject
{
	public class BarrageTextEffect : TextEffectBase
	{
		protected const int MAX_BARRAGE_COUNT = 12;

		protected const float MAX_DURATION = 4;
		protected const float MIN_DURATION = 1.0f;
		protected const float MAX_DELAY_TIME = 4f;

		protected override int mTextObjCount { get { return MAX_BARRAGE_COUNT; } }

		protected override void InitEffectUI(string pkgName, string resName, string frontResName)
		{
			BackObj = UIPackage.CreateObject(pkgName, resName).asCom;
			AddChild(mBackObj, 1);

			for (int i = 0; i < mTextObjCount; ++i)
			{
				// Children are looked up by the names "1" to "12"; any that are missing or are not
				// rich text fields are skipped, so the list can hold fewer than twelve.
				var txtPanel = mBackObj.GetChild((i + 1).ToString())?.asRichTextField;
				if (txtPanel != null)
				{
					mTextFields.Add(txtPanel);
				}
			}
		}

		protected override GTweener CreateEffect(GTextField objTextField)
		{
			if (objTextField == null)
			{
				return null;
			}

			var parentW = mWidth;

			// Example: with mWidth 1080 and a 300-wide field, x goes from 1080 to -300 over 1 to 4
			// seconds, after a 0 to 4 second delay.
			Vector2 endPos = new Vector2(-objTextField.width, objTextField.y);

			float startDelay = UnityEngine.Random.Range(0, MAX_DELAY_TIME);
			float duration = UnityEngine.Random.Range(MIN_DURATION, MAX_DURATION);

			objTextField.x = parentW;

			var tween = objTextField.TweenMoveX(endPos.x, duration);
			tween.SetDelay(startDelay);
			tween.SetEase(EaseType.Linear);
			tween.SetRepeat(-1);

			return tween;
		}
	}
}
