/*
 * Static validators for profile fields, shared by the birthday setting and the first-login page.
 * Each one reports a message through the caller's error callback and passes an empty string when
 * the field is valid, so callers can clear an earlier message. Some call back to rewrite the
 * caller's input. The date checks return a bool, while the name check finishes asynchronously
 * through a server request.
 */
using System;
using UnityEngine;


namespace AvatarProject
{
public class EditInfoCheckHandler
{

    private const string SPACEATHEAD = "开头不能有空格";
    private const string NAMEEMPTY = "昵称不能为空";
    private const string WRONGYEAR = "请输入正确的年份";
    private const string WRONGMON = "请输入正确的月份";
    private const string WRONGDAY = "请输入正确的日期";



    /// <summary>
    /// For an empty name or one starting with a space, the error is reported and OnSuccess still
    /// runs, so callers judge the result by the error text. PrimaryHomepage passes ChangePage,
    /// which moves on only when the error is empty. On a server failure, only two specific server
    /// messages are forwarded before OnFailed runs.
    /// </summary>
    public static void CheckName(string name, Action<string> errorAction, Action OnSuccess, Action OnFailed)
    {
        string nickname = name;

        if (nickname.Equals(string.Empty))
        {
            errorAction?.Invoke(NAMEEMPTY);
            OnSuccess?.Invoke();
            return;
        }
        if (RegexHandler.IsStartWithSpace(nickname))
        {
            errorAction?.Invoke(SPACEATHEAD);
            OnSuccess?.Invoke();
            return;
        }
        NicknameCheckRequest request = new NicknameCheckRequest() { nickname = nickname };
        request.OnSuccess += (S2CBaseData data) =>
        {
            DebugHelper.Log("检测名称>>>>>>>>>>>>>" + data.message);
            errorAction?.Invoke(string.Empty);
            OnSuccess?.Invoke();
        };
        request.OnFailed += (S2CBaseData data) =>
        {
            if (data.message.Equals("用户名已存在"))
            {
                errorAction?.Invoke(data.message);
            }
            else if (data.message.Equals("名称包含敏感词"))
            {
                errorAction?.Invoke(data.message);
            }
            OnFailed?.Invoke();
        };
        request.Request();
    }
    /// <summary>
    /// Accepts exactly four characters that parse to a year from 1900 to the current year; "0999"
    /// has four characters but fails the range. A four-character value that does not parse also
    /// triggers OnInputWrongFormat, which callers use to clear the input.
    /// </summary>
    public static bool CheckYear(string input, Action<string> errAction, Action OnInputWrongFormat)
    {
        if (input.Length != 4)
        {
            errAction?.Invoke(WRONGYEAR);
            return false;
        }
        int num = 0;
        if (int.TryParse(input, out num))
        {
            if (num < 1900 || num > DateTime.Now.Year)
            {
                errAction?.Invoke(WRONGYEAR);
                return false;
            }
        }
        else
        {
            OnInputWrongFormat?.Invoke();
            errAction?.Invoke(WRONGYEAR);
            return false;
        }
        return true;
        
    }

    /// <summary>
    /// Accepts one or two characters that parse to 1..12. A single character triggers
    /// OnInputWrongFormat, which callers use to prefix "0" to their field, while the check still
    /// parses the original string: "3" passes as 3 and the caller's field becomes "03".
    /// </summary>
    public static bool CheckMonth(string input, Action<string> errAction, Action OnInputWrongFormat)
    {
        if (input.Length > 2 || input.Length < 1)
        {
            errAction(WRONGMON);
            return false;
        }
        else if (input.Length == 1)
        {
            OnInputWrongFormat?.Invoke();

        }
        int num = 0;
        if (int.TryParse(input, out num))
        {
            errAction?.Invoke((num > 12 || num < 1) ? WRONGMON : string.Empty);
            return num <= 12 && num >= 1;
        }
        else
        {
            input = string.Empty;
            errAction?.Invoke(WRONGMON);
        }
        return false;

       
    }

    /// <summary>
    /// Follows the same rules as CheckMonth with the range 1..31, which is not checked against the
    /// month. setInputAction pads a single digit and resetInputAction clears a value that does not
    /// parse.
    /// </summary>
    public static bool CheckDay(string input, Action<string> errAction, Action setInputAction, Action resetInputAction)
    {
        if (input.Length > 2 || input.Length < 1)
        {
            errAction(WRONGDAY);
            return false;
        }
        else if (input.Length == 1)
        {
            setInputAction?.Invoke();
        }

        int num = 0;
        if (int.TryParse(input, out num))
        {
            errAction(num > 31 || num < 1 ? WRONGDAY : string.Empty);
            return num <= 31 && num >= 1;
        }
        else
        {
            resetInputAction?.Invoke();
            errAction(WRONGDAY);
        }
        return false;
    }


    /// <summary>
    /// The three strings are joined as given, so month and day must already be two digits.
    /// RegexHandler.IsDateTime decides validity; on failure the message names the month and day,
    /// and onSuccess runs only for a valid date.
    /// </summary>
    public static void CheckData(string year, string month, string day, Action<string> errAction, Action onSuccess = null)
    {
        string date = year + month + day;
        if (!RegexHandler.IsDateTime(date))
        {


            
            DebugHelper.Log(date);
            errAction?.Invoke(month + "月不包含" + day + "号");
        }
        else 
        {
            onSuccess?.Invoke();
        }
    }
}
}
