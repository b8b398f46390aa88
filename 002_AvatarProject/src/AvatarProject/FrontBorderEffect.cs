/*
 * Builds a text effect layered around the parent's "Role" child. A back text goes in at the Role's
 * index, so it sits behind the Role. A front component, holding a mask text and a half-transparent
 * forward text, goes in just above the Role. Text taller than the effect height scrolls up once,
 * and shorter text is centred.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace AvatarProject
{
	public class FrontBorderEffect : TextEffectBase
	{
		private const string FONT_MASK_MATERIAL = "Materials/BMFontMask";
		private const string FONT_FRONT_MATERIAL = "Materials/BMFontFront";

		/// <summary>
		/// Returns -1 when there is no parent, and AddChild then does nothing anyway.
		/// </summary>
		protected int GetRoleIndex()
		{
			if (mParent != null)
			{
				var view = mParent.GetChild("Role");
				return mParent.GetChildIndex(view);
			}
			return -1;
		}

		protected override void InitEffectUI(string pkgName, string resName, string forwardResName)
		{
			// Example: with Role at index 3, the front component is inserted at 4 first, and the
			// back component is then inserted at 3. That pushes Role to 4 and the front component
			// to 5, so the order is back, Role, front.
			int roleIndex = GetRoleIndex();
			if (!string.IsNullOrEmpty(forwardResName))
			{
				FrontObj = UIPackage.CreateObject(pkgName, forwardResName).asCom;
				AddChild(mFrontObj, roleIndex + 1);

				var maskTextField = mFrontObj.GetChild("maskText").asTextField;
				maskTextField.displayObject.material = Resources.Load<Material>(FONT_MASK_MATERIAL);
				mTextFields.Add(maskTextField);

				var forwardeTextField = mFrontObj.GetChild("forwardText").asTextField;
				forwardeTextField.displayObject.material = Resources.Load<Material>(FONT_FRONT_MATERIAL);
				var color = forwardeTextField.color;
				color.a = 0.5f;
				forwardeTextField.color = color;
				mTextFields.Add(forwardeTextField);
			}

			if (!string.IsNullOrEmpty(resName))
			{
				BackObj = UIPackage.CreateObject(pkgName, resName).asCom;
				AddChild(mBackObj, roleIndex);
				var txtPanel = mBackObj.GetChild("BackText").asTextField;
				mTextFields.Add(txtPanel);
			}
		}

		protected override GTweener CreateEffect(GTextField objTextField)
		{
			// Example with mHeight 2160: a 1000-high field is set to y 580. A 3000-high field
			// starts at y 0 and tweens once to -840 over mDuration. A field of exactly equal
			// height keeps its y.
			if(objTextField.height < mHeight)
			{
				objTextField.y = (mHeight - objTextField.height) * 0.5f;
			}
			else if(objTextField.height > mHeight)
			{
				objTextField.y = 0;
				var endPosY = mHeight - objTextField.height;
				var tween = objTextField.TweenMoveY(endPosY, mDuration);
				tween.SetEase(EaseType.Linear);
				tween.SetDelay(0);
				tween.SetRepeat(0);
			}
			return base.CreateEffect(objTextField);
		}
	}
}
