using System;
using AvatarProject;

namespace BumperCar
{
    /// <summary>
    /// The game's prompt: shows the text in the app's confirm dialog. With a Single choice both
    /// buttons lead to the one answer; with Multiple, cancel only closes the dialog.
    /// </summary>
    public static class HintTool
    {
        public static void Show(Action onConfirm, EChoiceType choiceType, string content)
        {
            if (choiceType == EChoiceType.Single)
            {
                ConfirmScene.Ins.Show(content, onConfirm, "确定", "确定", onConfirm);
            }
            else
            {
                ConfirmScene.Ins.Show(content, onConfirm, "确定", "取消", null);
            }
        }
    }
}
