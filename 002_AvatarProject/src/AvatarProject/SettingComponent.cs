using System;
using FairyGUI;

namespace AvatarProject
{
    /// <summary>
    /// A page of the settings screen, built on its component with the profile being edited.
    /// </summary>
    public abstract class ISettingItem
    {
        protected GComponent mCom;
        protected S2CCommonData mData;

        /// <summary>Set by SettingComponent: goes back to the settings list.</summary>
        public Action OnBackToSettingPage;

        public void Init(GComponent com, S2CCommonData data)
        {
            mCom = com;
            mData = data;
            InitUI(com);
        }

        protected abstract void InitUI(GComponent com);

        protected virtual void OnBack()
        {
            BackToSettingPage();
        }

        protected void BackToSettingPage()
        {
            OnBackToSettingPage?.Invoke();
        }
    }

    /// <summary>
    /// A settings page that edits profile fields: errors of the input go to its "error" text, and
    /// SaveDataToServer sends the profile (C2SPersonInfoSettingRequest) and goes back once the
    /// server took it.
    /// </summary>
    public abstract class InputFieldSetting : ISettingItem
    {
        private GTextField mErrorTxt;
        private string mError;

        protected override void InitUI(GComponent com)
        {
            var error = com.GetChild("error");
            mErrorTxt = error == null ? null : error.asTextField;
            ResetError();
            InitUIElement(com);
        }

        protected abstract void InitUIElement(GComponent com);

        protected void SetError(string error)
        {
            mError = error;
        }

        protected void ShowError()
        {
            if (mErrorTxt != null)
            {
                mErrorTxt.text = mError ?? "";
                mErrorTxt.visible = true;
            }
        }

        protected void ResetError()
        {
            mError = null;
            if (mErrorTxt != null)
            {
                mErrorTxt.text = "";
                mErrorTxt.visible = false;
            }
        }

        protected void SaveDataToServer()
        {
            var request = new C2SPersonInfoSettingRequest();
            request.name = mData.name;
            request.gender = mData.gender;
            request.birth = mData.birth.ToString();
            request.desc = mData.desc ?? "";
            request.province = mData.province ?? "";
            request.city = mData.city ?? "";
            request.OnSuccess = (res) =>
            {
                if (res.data != null)
                {
                    mData.CopyFrom(res.data);
                }
                BackToSettingPage();
            };
            request.OnFailed = (res) =>
            {
                SetError(res == null ? "保存失败" : res.message);
                ShowError();
            };
            request.Request();
        }
    }

    /// <summary>
    /// The settings screen's content: a list of entries (about, birthday, description) that open
    /// their page (controller "page": 0 list, 1 about, 2 birthday, 3 description); closing it ends
    /// the settings with the edited profile.
    /// </summary>
    public class SettingComponent
    {
        public event Action<S2CCommonData> OnSettingEnd;

        private GComponent mCom;
        private S2CCommonData mData;
        private Controller mPage;

        public SettingComponent(GComponent com, S2CCommonData data)
        {
            mCom = com;
            mData = data;
            mPage = com.GetController("page");
            BindPage("aboutBtn", "AboutPage", 1, new AppAboutSetting());
            BindPage("birthdayBtn", "BirthdayPage", 2, new BirthdaySetting());
            BindPage("descBtn", "DescriptionPage", 3, new DescriptionSetting());
            var close = com.GetChild("closeBtn");
            if (close != null)
            {
                close.onClick.Add(() => OnSettingEnd?.Invoke(mData));
            }
        }

        private void BindPage(string buttonName, string pageName, int pageIndex, ISettingItem item)
        {
            var button = mCom.GetChild(buttonName);
            var page = mCom.GetChild(pageName);
            if (button == null || page == null)
            {
                return;
            }
            item.OnBackToSettingPage = () => SelectPage(0);
            bool inited = false;
            button.onClick.Add(() =>
            {
                if (!inited)
                {
                    inited = true;
                    item.Init(page.asCom, mData);
                }
                SelectPage(pageIndex);
            });
        }

        private void SelectPage(int index)
        {
            if (mPage != null)
            {
                mPage.selectedIndex = index;
            }
        }
    }
}
