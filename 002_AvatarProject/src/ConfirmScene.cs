/*
 * Lazily creates a single confirmation panel from the TipsPanel package, adds it to the UI root
 * centred at sorting order 1000, and wires its two buttons once. Show fills in the text and stores
 * the two callbacks; each button hides the panel and runs its stored callback.
 */
using FairyGUI;
using UnityEngine;

public class ConfirmScene
{
    private static ConfirmScene ins;

    public static ConfirmScene Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new ConfirmScene();
            }
            return ins;
        }
    }

    private int sortingOrder = 1000;
    private GComponent confrimPanel;
    private GButton cancelBtn;
    private GButton funcBtn;

    private System.Action cancelbtnFunc;
    private System.Action funcbtnFunc;

    private ConfirmScene()
    {
        UIPackage.AddPackage("TipsPanel");
        confrimPanel = UIPackage.CreateObject("TipsPanel", "ConfirmPanel").asCom;
        GRoot.inst.AddChild(confrimPanel);
        confrimPanel.Center();
        confrimPanel.sortingOrder = sortingOrder;

        cancelBtn = confrimPanel.GetChild("cancel_btn").asButton;
        cancelBtn.onClick.Add(OnCancelbtnClick);

        funcBtn = confrimPanel.GetChild("func_btn").asButton;
        funcBtn.onClick.Add(OnFuncbtnClick);
    }

    /// <summary>
    /// The panel is hidden before the callback runs, so a cancel callback that calls Show leaves
    /// the panel visible.
    /// </summary>
    private void OnCancelbtnClick(EventContext context)
    {
        DebugHelper.Log("onCancelbtnClick");
        this.confrimPanel.visible = false;
        if (cancelbtnFunc != null)
        {
            cancelbtnFunc();
        }
    }

    /// <summary>
    /// Here the callback runs before the panel is hidden, so if it calls Show again the panel still
    /// ends up hidden.
    /// </summary>
    private void OnFuncbtnClick(EventContext context)
    {
        DebugHelper.Log("OnFuncbtnClick");
        if (funcbtnFunc != null)
        {
            funcbtnFunc();
        }
        this.confrimPanel.visible = false;
    }

    /// <summary>
    /// Null or empty strings leave the previous content and button titles in place, but both
    /// callbacks are replaced on every call, so omitting cancelbtnAct clears any earlier cancel
    /// callback.
    /// </summary>
    public void Show(string content, System.Action funcbtnAct, string funcStr = null, string cancelStr = null, System.Action cancelbtnAct = null)
    {
        if (!string.IsNullOrEmpty(content))
        {
            confrimPanel.GetChild("content_txt").text = content;
        }
        if (!string.IsNullOrEmpty(funcStr))
        {
            this.funcBtn.title = funcStr;
        }
        if (!string.IsNullOrEmpty(cancelStr))
        {
            this.cancelBtn.title = cancelStr;
        }
        if (!confrimPanel.visible)
        {
            confrimPanel.visible = true;
        }
        funcbtnFunc = funcbtnAct;
        cancelbtnFunc = cancelbtnAct;
    }
}
