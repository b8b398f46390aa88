/*
 * Shows the about panel; its close button runs OnBack, which returns to the settings page.
 */
using UnityEngine;
using FairyGUI;

namespace AvatarProject
{
public class AppAboutSetting : ISettingItem
{
    protected override void InitUI(GComponent com)
    {
        com.GetChild("aboutshutdown").onClick.Add(() => 
        {
            OnBack();
        });
    }

    protected override void OnBack()
    {
        BackToSettingPage();
    }


}
}
