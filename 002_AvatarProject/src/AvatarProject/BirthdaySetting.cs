/*
 * Edits the birthday kept in mData.birth as a yyyymmdd integer. InitUIElement splits the stored
 * value into the three inputs and wires the buttons. Saving runs the year, month and day checks
 * from EditInfoCheckHandler, which report through SetError. A date is written back and sent with
 * SaveDataToServer only when it also passes CheckData.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
public class BirthdaySetting : InputFieldSetting
{
    private GTextInput mYearInput;
    private GTextInput mMonthInput;
    private GTextInput mDayInput;

    protected override void InitUIElement(GComponent com)
    {
        mYearInput = com.GetChild("YearInput").asTextInput;
        mMonthInput = com.GetChild("MonthInput").asTextInput;
        mDayInput = com.GetChild("DayInput").asTextInput;

        com.GetChild("brithshutdown").onClick.Add(() =>
        {
            OnBack();
            ResetError();
        });

        // A value of zero or less means no birthday is set, so the inputs stay empty. Example:
        // 19990305 gives year 1999, month (19990305 - 19990000) / 100 = 3 and day 5, shown without
        // leading zeros.
        if (mData.birth > 0) 
        { 
            int real_year = (mData.birth / 10000);
            int real_month = (mData.birth - real_year * 10000) / 100;
            int real_day = mData.birth % 100;
            mYearInput.text = real_year.ToString();
            mMonthInput.text = real_month.ToString();
            mDayInput.text = real_day.ToString();
        }
        com.GetChild("SavebrithBtn").onClick.Add(() =>
        {
            CheckDate();
        });
    }
    private bool CheckYear()
    {
        return EditInfoCheckHandler.CheckYear(mYearInput.text, SetError, () =>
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
        // The && order matters here. CheckMonth and CheckDay pad a single digit with "0" before
        // the texts are joined, so year 1999, month 3 and day 5 become 19990305 rather than
        // 199935.
        if (CheckYear() && CheckMonth() && CheckDay())
        {
            EditInfoCheckHandler.CheckData(mYearInput.text, mMonthInput.text, mDayInput.text, SetError, () => 
            {
                mData.birth = int.Parse(mYearInput.text + mMonthInput.text + mDayInput.text);
                SaveDataToServer();
                ResetError();
            });
        }
        else 
        {
            ShowError();
        }
       

    }

    protected override void OnBack()
    {
        BackToSettingPage();
    }


}
}
