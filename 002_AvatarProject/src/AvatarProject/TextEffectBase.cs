/*
 * Base for text effects placed into a parent component. Init stores the parent and lets the
 * subclass build its back and front components and collect their text fields. SetText and SetFont
 * apply to every collected field. StartEffect asks the subclass for a tween per field, and StopAll
 * kills the tweens on those fields. Dispose empties the list and disposes both components. The
 * size is 1080 by 2160 until Width and Height are set, and mDuration stays -1 until SetDuration is
 * called.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;

namespace AvatarProject
{
	public abstract class TextEffectBase
	{
		public const string BACK_TEXT_EFFECT_NAME = "BackTextEffect";
		public const string FRONT_TEXT_EFFECT_NAME = "FrontTextEffect";

		protected GComponent mParent;
		protected GComponent mBackObj;
		protected GComponent mFrontObj;
		/// <summary>
		/// The setter also names the component's GameObject, so the value must not be null.
		/// </summary>
		public GComponent BackObj
		{
			get { return mBackObj; }
			set
			{
				mBackObj = value;
				mBackObj.gameObjectName = BACK_TEXT_EFFECT_NAME;
			}
		}

		public GComponent FrontObj
		{
			get { return mFrontObj; }
			set
			{
				mFrontObj = value;
				mFrontObj.gameObjectName = FRONT_TEXT_EFFECT_NAME;
			}
		}

		protected virtual int mTextObjCount { get { return 0; } }

		public float Height
		{
			set { mHeight = value; }
		}

		//宽度使用时不设置为，取1080
		public float Width
		{
			set { mWidth = value; }
		}

		protected float mDuration = -1;
		protected float mWidth = 1080;
		protected float mHeight = 2160;

		protected List<GTextField> mTextFields = new List<GTextField>();

		/// <summary>
		/// Does nothing without a parent. -1 appends, and any other index is clamped to
		/// 0..numChildren, so -2 inserts at 0 and an index past the end appends.
		/// </summary>
		protected void AddChild(GObject child, int childIndex = -1)
		{
			if (mParent != null)
			{
				if (childIndex != -1)
				{
					childIndex = UnityEngine.Mathf.Clamp(childIndex, 0, mParent.numChildren);
					mParent.AddChildAt(child, childIndex);
					return;
				}
				mParent.AddChild(child);
			}
		}

		public void Init(string pkgName, string resName, string frontResName, GComponent parentCom)
		{
			mParent = parentCom;
			InitEffectUI(pkgName, resName, frontResName);
		}

		protected virtual void InitEffectUI(string pkgName, string resName, string frontResName)
		{

		}

		public void SetDuration(float _duration)
		{
			mDuration = _duration;
		}

		/// <summary>
		/// The returned tweens are not kept; StopAll finds them again through their target fields.
		/// </summary>
		public void StartEffect()
		{
			for (int i = 0, count = mTextFields.Count; i < count; ++i)
			{
				CreateEffect(mTextFields[i]);
			}
		}

		public void StopAll()
		{
			for (int i = 0, count = mTextFields.Count; i < count; ++i)
			{
				GTween.Kill(mTextFields[i]);
			}
		}

		/// <summary>
		/// Clearing the field list first means later SetText, SetFont and StartEffect calls act on
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			mTextFields.Clear();
			if (mBackObj != null)
			{
				mBackObj.Dispose();
				mBackObj = null;
			}

			if (mFrontObj != null)
			{
				mFrontObj.Dispose();
				mFrontObj = null;
			}
		}

		protected virtual GTweener CreateEffect(GTextField objTextField)
		{
			return null;
		}

		public void SetText(string strText)
		{
			for (int i = 0, count = mTextFields.Count; i < count; ++i)
			{
				mTextFields[i].text = strText;
			}

			OnTextChange();
		}

		public void SetFont(string fontName)
		{
			for (int i = 0, count = mTextFields.Count; i < count; ++i)
			{
				// The format is written back through the property so the field applies the changed
				// font.
				var textFormat = mTextFields[i].textFormat;
				textFormat.font = fontName;
				mTextFields[i].textFormat = textFormat;
			}
		}

		virtual protected void OnTextChange()
		{
		}
	}
}
