/*
 * Keeps one texture decoration per menu type, keyed by the enum's integer value, and creates each
 * decoration lazily through a type switch the first time data is set or initialized for that type.
 * Subclasses supply the parameterless ApplyTextureConfig, which the public overload runs only
 * after storing a non-null avatar. Decorations can also be swapped in directly, applied one at a
 * time with a progress callback, or gathered into a list of their json data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AvatarProject
{
    public abstract class TextureConfig
    {
        /// <summary>
        /// Invoked after each decoration is applied in InitTextureProgressHandler; may be left
        /// null.
        /// </summary>
        public Action SetTexProgressHandler;
        public GameObject Avatar { get; set; }
        public const string DefaultFaceColor = "#FFFFFF";
        public const string DefaultFaceShadowColor = "#E0B39D";
        public const string DefaultLipstickColor = "#F39896";
        public const string DefaultBlushColor = "#FEAFC2";
        public const string DefaultEyeshadowColor = "#E08F98";
        public const string DefaultEyebrowColor = "#000000";
        public const string DefaultEyelashColor = "#000000";

        // The dic to save the texture infos
        // type(int select refer to the EMenuType) - the decoration
        protected Dictionary<int, TextureDecoration> mDecorationDic = new Dictionary<int, TextureDecoration>();

        // The method inherited class need to rewrite
        protected abstract void ApplyTextureConfig();

        public TextureConfig(GameObject avatar)
        {
            Avatar = avatar;
        }

        public TextureConfig()
        {

        }

        // Set the texture info by undo button clicked
        public void SetTextureDecoration(EMenuType type, TextureInfoJsonData data)
        {
            // The enum's integer value is the dictionary key, so AddOrReleaceDecoration and
            // InitTextureProgressHandler reach the same entry only when callers pass (int)type.
            int key = (int)type;
            if (!mDecorationDic.ContainsKey(key))
            {
                TextureDecoration decoration = CreateDecoration(type);
                // CreateDecoration returns null for unsupported types; nothing is stored then, the
                // check below fails, and the data is dropped after the warning.
                if (decoration != null)
                {
                    mDecorationDic[key] = decoration;
                }
            }
            // A separate check rather than an else, so a decoration created just above also
            // receives the data in this same call.
            if (mDecorationDic.ContainsKey(key))
            {
                mDecorationDic[key].SetTextureInfo(data);
            }
        }

		// Initialize the info by session data
		public void InitTextureDecoration(EMenuType type, TextureInfoJsonData data)
        {
			int key = (int)type;
			if (!mDecorationDic.ContainsKey(key))
			{
				// Same lazy creation as SetTextureDecoration; only the final call differs,
				// InitTextureInfo instead of SetTextureInfo.
				TextureDecoration decoration = CreateDecoration(type);
				if (decoration != null)
				{
					mDecorationDic[key] = decoration;
				}
			}
			if (mDecorationDic.ContainsKey(key))
			{
				mDecorationDic[key].InitTextureInfo(data);
			}
		}

        // Apply the saved texture info to the specified avatar gameobject
        public void ApplyTextureConfig(GameObject avatar)
        {
            // A null avatar keeps the previous Avatar and skips the subclass apply.
            if (avatar == null)
            {
                DebugHelper.LogWarning("The gameObject you want to apply texture info is null");
                return;
            }
            Avatar = avatar;
            ApplyTextureConfig();
        }

		// When change the face type, instantiate another texture decoration to replace the old one
		public void AddOrReleaceDecoration(int type, TextureDecoration td)
		{
			// The indexer inserts or overwrites, so any decoration already under this key is
			// simply replaced.
			mDecorationDic[type] = td;
		}

		// After instantiated the avatar, call the function to apply the textures
		public void InitTextureProgressHandler(int type, AvatarTextureInfo info)
		{
			// A decoration must already be stored under this key, otherwise the indexer throws
			// KeyNotFoundException; the handler then fires once per call.
			mDecorationDic[type].ApplyTextureInfo();
			SetTexProgressHandler?.Invoke();
		}

		// Get the json string to represent the texture info
		public TextureInfoDataList GetJsonDataList()
        {
            TextureInfoDataList list = new TextureInfoDataList();
            // Adds one entry per stored decoration, in dictionary enumeration order.
            foreach (var item in mDecorationDic)
            {
                list.textureDatas.Add(item.Value.TextureInfo.JsonData);
            }
            return list;
        }


        // Create the decoration object according to the param menu type
        private TextureDecoration CreateDecoration(EMenuType type)
        {
            // Every decoration is built with this config passed in as its owner.
            TextureDecoration td = null;
            switch (type)
            {
                case EMenuType.bgcolor:
                    td = new BgDecoration(this);
                    break;
                case EMenuType.blush:
                    td = new BlushDecoration(this);
                    break;
                case EMenuType.eyebrow:
                    td = new EyebrowDecoration(this);
                    break;
                case EMenuType.eyelash:
                    td = new EyelashDecoration(this);
                    break;
                case EMenuType.eyelid:
                    td = new EyelidDecoration(this);
                    break;
                case EMenuType.eyeshadow:
                    td = new EyeshadowDecoration(this);
                    break;
                case EMenuType.face:
                    td = new FaceDecoration(this);
                    break;
                case EMenuType.faceshadow:
                    td = new FaceshadowDecoration(this);
                    break;
                case EMenuType.hair:
                    td = new HairDecoration(this);
                    break;
                case EMenuType.lentigo:
                    td = new LentigoDecoration(this);
                    break;
                case EMenuType.lipstick:
                    td = new LipstickDecoration(this);
                    break;
                case EMenuType.pupil:
                    td = new PupilDecoration(this);
                    break;
                // Any menu type without a case above ends here, and null is returned.
                default:
                    DebugHelper.LogWarning(String.Format("{0} is not a avariable type of decoration", type));
                    break;
            }
            return td;
        }
    }
}
