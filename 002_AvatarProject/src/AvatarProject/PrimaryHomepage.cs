/*
 * Drives the first-login profile pages: nickname, then birthday, then gender. mCurrentIndex counts
 * the step. The Next button validates the current step through EditInfoCheckHandler, whose
 * messages land in mError, and ChangePage advances the shared page controller only when mError is
 * empty. Choosing a gender posts name, birthday and gender together, and OnFirstLoginEndHandle
 * receives the server reply.
 */
using AvatarProject;
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

namespace AvatarProject
{
public class PrimaryHomepage
{
    private GComponent mCurrentCom;
    private Controller mPageShowCtrl;
    private GButton mNextBtn;

    private GTextInput mNicknameInput;
    private GTextInput mYearInput;
    private GTextInput mMonthInput;
    private GTextInput mDayInput;
    private GTextField mErrorTxt;

    private UserInfo mUserInfo;

    private string mError;
    private int mCurrentIndex;

    /// <summary>
    /// Called with the server reply data after the profile post succeeds; when it is null, nothing
    /// is notified.
    /// </summary>
    public Action<S2CCommonData> OnFirstLoginEndHandle;

    public PrimaryHomepage(GComponent currentCom,UserInfo info)
    {
        mError = string.Empty;
        mUserInfo = info;
        mCurrentCom = currentCom;
    }

    public void Init() 
    {

        mNextBtn = mCurrentCom.GetChild("NextBtn").asButton;
        mPageShowCtrl = mCurrentCom.GetController("PageShowController");
        mNicknameInput = mCurrentCom.GetChild("NicknameInput").asTextInput;
        mYearInput = mCurrentCom.GetChild("YearInput").asTextInput;
        mMonthInput = mCurrentCom.GetChild("MonthInput").asTextInput;
        mDayInput = mCurrentCom.GetChild("DayInput").asTextInput;
        mErrorTxt = mCurrentCom.GetChild("ErrorTxt").asTextField;
        if(mUserInfo.name != null)
        {
            mNicknameInput.text = mUserInfo.name;
        }

        // Expects eight digits in yyyymmdd form: 19990305 fills "1999", "03" and "05". A positive
        // value with fewer digits makes Substring throw ArgumentOutOfRangeException.
        if(mUserInfo.birth > 0)
        {

            string tmpBirth = mUserInfo.birth.ToString();
            mYearInput.text = tmpBirth.Substring(0,4);
            mMonthInput.text = tmpBirth.Substring(4,2);
            mDayInput.text = tmpBirth.Substring(6,2);
        }

        // onClick.Set replaces any earlier handler, so calling Init again does not stack
        // listeners.
        mCurrentCom.GetChild("FemaleBtn").onClick.Set(OnFemaleClick);
        mCurrentCom.GetChild("MaleBtn").onClick.Set(OnMaleBtnClick);
        mNextBtn.onClick.Set(OnClickNext);
        mCurrentCom.GetChild("BackBtn").onClick.Set(OnClickBack);
        AvatarManager.Manager<InputAdaptManager>().SetInputAndMoveCom(mNicknameInput, mNextBtn);
        AvatarManager.Manager<InputAdaptManager>().SetInputAndMoveCom(mYearInput, mNextBtn);
        AvatarManager.Manager<InputAdaptManager>().SetInputAndMoveCom(mMonthInput, mNextBtn);
        AvatarManager.Manager<InputAdaptManager>().SetInputAndMoveCom(mDayInput, mNextBtn);
    }

    private void OnFemaleClick(EventContext context)
    {
        PostData(2);
    }

    private void OnMaleBtnClick(EventContext context)
    {
        PostData(1);
    }

    private bool CheckYear()
    {
        return EditInfoCheckHandler.CheckYear(mYearInput.text,SetError,()=> 
        {
            mYearInput.text = string.Empty;
        });
         
    }

    private bool CheckMonth()
    {
        return EditInfoCheckHandler.CheckMonth(mMonthInput.text, SetError, () =>
        {
            mMonthInput.text = "0" + mMonthInput.text;
        });
    }

    private bool CheckDay() 
    {
        return EditInfoCheckHandler.CheckDay(mDayInput.text, SetError, () =>
        {
            mDayInput.text = "0" + mDayInput.text;
        }, () =>
        {
            mDayInput.text = string.Empty;
        });
    }

    private void CheckDate() 
    {
        if(CheckYear() && CheckMonth() && CheckDay())
        {
            EditInfoCheckHandler.CheckData(mYearInput.text, mMonthInput.text, mDayInput.text,SetError);
        }
 
    }

    private void SetError(string err)
    {
        mError = err;
    }

    private void CheckNickname() 
    {
        EditInfoCheckHandler.CheckName(mNicknameInput.text, SetError, ChangePage, ShowError);
    }

    /// <summary>
    /// Step 0 checks the nickname asynchronously, and ChangePage runs from its callback. Later
    /// steps are clamped to 1, the date is checked synchronously and ChangePage follows directly,
    /// so a failed date check leaves mError set and the page stays.
    /// </summary>
    private void OnClickNext(EventContext context)
    {
        if(mCurrentIndex == 0)
        {
            CheckNickname();
        }  
        else if(mCurrentIndex >= 1)
        {
            mCurrentIndex = 1;
            CheckDate();
            ChangePage();
        }
    }

    /// <summary>
    /// ShowError runs first so a pending message is displayed. GetPanelName reads mCurrentIndex
    /// before the increment: step 0 opens VirtualHomeDataPageName with index 1, and step 1 opens
    /// VirtualHomeDataPageAge with index 2.
    /// </summary>
    private void ChangePage() 
    {
        ShowError();
        if (mError.Equals(string.Empty))
        {
            ResetError();
            AvatarManager.Manager<SceneManager>().SwitchVirtualScene<HomeDataPage>(GetPanelName(mCurrentIndex),
                new HomeDataPageParam() { ctrl = mPageShowCtrl, index = ++mCurrentIndex }, null);
        }
    }

    /// <summary>
    /// ChangePage only calls this with 0 or 1, since OnClickNext clamps later steps to 1.
    /// </summary>
    private SceneData.ESceneName GetPanelName(int index)
    {
        switch (index)
        {
            case 0:
                return SceneData.ESceneName.VirtualHomeDataPageName;
            case 1:
                return SceneData.ESceneName.VirtualHomeDataPageAge;
            case 2:
                return SceneData.ESceneName.VirtualHomeDataPageSex;
        }
        return SceneData.ESceneName.None;
    }

    private void OnClickBack()
    {

        AvatarManager.Manager<SceneManager>().CloseCurPanel();
    }


    /// <summary>
    /// The birthday is sent as the joined input text, e.g. "1999" + "03" + "05". Gender is 1 from
    /// the male button and 2 from the female one, and mUserInfo.gender changes only after the
    /// request succeeds.
    /// </summary>
    private void PostData(int gender)
    { 
        C2SPersonInfoSettingRequest request = new C2SPersonInfoSettingRequest();
        request.birth = mYearInput.text + mMonthInput.text + mDayInput.text;
        request.gender = gender;
        request.name = mNicknameInput.text;
        request.OnSuccess += (HomepageNetData data) => 
        {
            mUserInfo.gender = gender;
            OnFirstLoginEndHandle?.Invoke(data.data);
        };
        request.Request();
    }

    private void ResetError()
    {
        mErrorTxt.visible = false;
        mError = string.Empty;
    }

    /// <summary>
    /// Only shows a non-empty message. Hiding the text is left to ResetError, which ChangePage
    /// calls when moving on.
    /// </summary>
    private void ShowError()
    {
        if (!mError.Equals(string.Empty))
        {
            mErrorTxt.text = mError;
            mErrorTxt.visible = true;
            DebugHelper.LogError("--->ERROR:{0} " + mError);
        }
    }



    public void Dispose()
    {

    }
}
}
