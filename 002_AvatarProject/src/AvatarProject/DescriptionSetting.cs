/*
 * Edits the profile description: the input starts from mData.desc, the save button copies the
 * typed text back into mData.desc and calls SaveDataToServer, and the close button returns to the
 * settings page.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

namespace AvatarProject
{
public class DescriptionSetting : InputFieldSetting
{
    private GTextInput mDescTxt;
    private GTextField mLenCountTxt;
    private GButton btn;

    protected override void InitUIElement(GComponent com)
    {
        mDescTxt = com.GetChild("Descinput").asTextInput;
        mDescTxt.text = mData.desc;
       
        com.GetChild("personalBtn").onClick.Add(() =>
        {
            mData.desc = mDescTxt.text;
            SaveDataToServer();
        });

        com.GetChild("personshutdown").onClick.Add(() =>
        {
            OnBack();
        });
    }

    private void OnInputText(EventContext context)
    {
        mDescTxt.text = Math.Max(30 - mDescTxt.text.Length, 0).ToString();
    }

    protected override void OnBack()
    {
        BackToSettingPage();
    }
    
}
}
