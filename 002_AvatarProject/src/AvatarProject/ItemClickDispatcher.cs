/*
 * Routes list clicks, keyed by menu name, to change callbacks. BindType wraps the public callbacks
 * in four handler objects and maps each EMenuType name to one of them by its numeric value.
 * Handlers copy the delegate at bind time, so the callbacks must be assigned before BindType, and
 * BindType can run only once because adding a name twice throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarProject
{
    public class ItemClickDispatcher
    {
        public Action<EPFDressUpType, int, string> OnClickChangeDress;
        public Action<EPFChangeTexType, int, string> OnClickChangeTexture;
        public Action<EPFModuleDataType, int, string> OnClickChangePitch;
        public Action<string> OnClickChangeBgColor;
        public Action<EMenuType, Color> OnClickChangeMenuColor;
        public Action<EMenuType, Color> OnClickChangeMenuShadowColor;
        private Dictionary<string, IChangeHandler> mItemChange = new Dictionary<string, IChangeHandler>();
        private Dictionary<string, int> mMenuType = new Dictionary<string, int>();
        private Dictionary<string, int> mModuleDataType = new Dictionary<string, int>();

        public void BindType()
        {
            ChangeDressHandler dressVHandler = new ChangeDressHandler();
            dressVHandler.OnChangeHandler = OnClickChangeDress;

            ChangeFaceHandler faceVHandler = new ChangeFaceHandler();
            faceVHandler.OnChangeHandler = OnClickChangePitch;

            ChangeTextureHandler textureVHandler = new ChangeTextureHandler();
            textureVHandler.OnChangeHandler = OnClickChangeTexture;

            ChangeBgColorHandler bgVhandler = new ChangeBgColorHandler();
            bgVhandler.OnChangeHandler = OnClickChangeBgColor;

            foreach (EModuleDataType type in Enum.GetValues(typeof(EModuleDataType)))
            {
                mModuleDataType.Add(type.ToString(), (int)type);
            }
            foreach (EMenuType type in Enum.GetValues(typeof(EMenuType)))
            {
                mMenuType.Add(type.ToString(), (int)type);
                IChangeHandler handler = null;
                // Menu values 0 to 3 go to the face handler, 4 to 19 to texture, 20 to 32 to
                // dress, and 33 and up to the background. For example, 25 selects the dress
                // handler.
                if((int)type < 4)
                {
                    handler = faceVHandler;
                }
                else if((int)type < 20)
                {
                    handler = textureVHandler;
                }
                else if((int)type < 33)
                {
                    handler = dressVHandler;
                }
                else
                {
                    handler = bgVhandler;
                }
                mItemChange.Add(type.ToString(), handler);
            }
        }

        /// <summary>
        /// True only for names in EModuleDataType whose value is below face. Face itself and later
        /// values return false, and unknown names return false with type none.
        /// </summary>
        public bool IsModuleDataType(string menuName, out EModuleDataType type)
        {
            type = EModuleDataType.none;
            if(mModuleDataType.ContainsKey(menuName))
            {
                if (mModuleDataType[menuName] >= (int)EModuleDataType.face)
                {
                    return false;
                }
                type = (EModuleDataType)mModuleDataType[menuName];
                return true;
            }
            return false;
        }

        /// <summary>
        /// An unknown menuName throws when looked up. The handler receives the menu's numeric
        /// value, the row index and the item name.
        /// </summary>
        public void Dispatch(string menuName, int index, string itemName)
        {
            IChangeHandler handler = mItemChange[menuName];
            DebugHelper.Log("handler not null");
            handler.OnChange(mMenuType[menuName], index, itemName);
        }

        /// <summary>
        /// Casts the stored value back to EMenuType, and does nothing if no callback is set.
        /// </summary>
        public void ColorListSelect(string menuName, Color col)
        {
            OnClickChangeMenuColor?.Invoke((EMenuType)mMenuType[menuName], col);
        }

        public void ShadowColorListSelect(string menuName, Color col)
        {
            OnClickChangeMenuShadowColor?.Invoke((EMenuType)mMenuType[menuName], col);
        }
    }
}
