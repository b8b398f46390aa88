/*
 * Builds a full-screen shopping cart panel from the DressUI package, layered 100 above the current
 * scene's panel, and shows the cost reported by ShoppingMgr. SetState switches between a buy
 * button and a no-money warning with its tip. Buying runs the optional save action and then
 * ShoppingMgr's purchase. The no-money path opens the native recharge view, and on a zero result
 * it refreshes the gold shown in whichever dress-change or face-change panel is open.
 */
using AvatarProject;
using FairyGUI;
using UnityEngine;

public class ShoppingCarUI
{
    public GComponent CurrentCom { get; private set; }

    public GList itemList;
    GTextField goldText;
    private GButton noMoney;
    private GTextField noMoneyTip;
    private GButton btnImSB;

    private System.Action saveAction = null;

    public ShoppingCarUI(System.Action action = null)
    {
        saveAction = action;
        UIPackage.AddPackage("DressUI");
        CurrentCom = UIPackage.CreateObject("DressUI", "ShoppingCar").asCom;
        GRoot.inst.AddChild(CurrentCom);
        CurrentCom.MakeFullScreen(true);
        CurrentCom.Center();
        // A current scene must exist at construction, because its panel's sorting order is read
        // here.
        CurrentCom.sortingOrder = AvatarManager.Manager<SceneManager>().GetCurScene().CurrentCom.sortingOrder + 100;
        InitPanel();
    }

    void InitPanel()
    {
        itemList = CurrentCom.GetChild("itemList").asList;
        goldText = CurrentCom.GetChild("goldNum").asTextField;

        // Set replaces any earlier handler; both the close button and the mask dispose the panel.
        CurrentCom.GetChild("btnClose").asButton.onClick.Set(OnClose);
        CurrentCom.GetChild("mask").onClick.Set(OnClose);

        noMoney = CurrentCom.GetChild("NoMoneyWarning").asButton;
        noMoney.onClick.Set(OnPay);

        noMoneyTip = CurrentCom.GetChild("NoMoneyTip").asTextField;


        btnImSB = CurrentCom.GetChild("SBWarning").asButton;
        btnImSB.onClick.Set(OnSave);

        goldText.text = ShoppingMgr.Instance.Cost().ToString();
    }

    public void SetState(bool canBuy)
    {
        // When canBuy is true, only the save button shows; when false, only the warning and tip
        // show.
        noMoney.visible = !canBuy;
        noMoneyTip.visible = !canBuy;
        btnImSB.visible = canBuy;
    }

    private void OnSave(EventContext context)
    {
        saveAction?.Invoke();

        ShoppingMgr.Instance.Buy(ShoppingMgr.Instance.Dispose);
    }

    private void OnPay(EventContext context)
    {
        // Dropping the save action means the pay path never triggers it.
        if (saveAction != null)
            saveAction = null;

        AndroidPayCallback callback = new AndroidPayCallback();
        callback.onFinish = PayCallback;

        CallNative.Instance.showRechargeView(3, callback);
        // The panel is disposed right after the recharge view opens; PayCallback reaches only
        // scene panels.
        CurrentCom.Dispose();
    }

    private void PayCallback(int state)
    {
        // Zero is treated as success; any other state is only logged.
        if (state == 0)
        {
            DebugHelper.Log("支付成功！");
            SceneManager scene = AvatarManager.Manager<SceneManager>();
            if (scene != null && scene.CurrentOpenType == SceneData.ESceneName.AvatarChangeDress && scene.GetPanel<AvatarChangeDress>() != null)
                scene.GetPanel<AvatarChangeDress>().UpdateGold();
            if (scene != null && scene.CurrentOpenType == SceneData.ESceneName.FaceChangeScene && scene.GetPanel<FaceChangeScene>() != null)
                scene.GetPanel<FaceChangeScene>().UpdateGold();
        }
        else
        {
            DebugHelper.Log("支付失败！");
        }
    }

    public void OnClose(EventContext context)
    {
        CurrentCom.Dispose();
    }
}
