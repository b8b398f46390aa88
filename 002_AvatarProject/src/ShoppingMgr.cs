using System;
using System.Collections.Generic;
using AvatarProject;
using FairyGUI;
using LitJson;
using UnityEngine;

/// <summary>
/// The gold check of the dress-up and face-pinch screens. Items tried on that are locked and have a
/// price go in a cart (one per material type); saving with a non-empty cart opens the cart panel,
/// which lets the save through only when the gold balance covers the cost, and otherwise offers the
/// host's recharge (ShoppingCarUI). The balance is read from the server's account.
/// </summary>
public class ShoppingMgr
{
    public const string AccountPath = "/urge/account";

    private class Goods
    {
        public SERVERMATTYPE type;
        public string name;
        public Sprite icon;
        public BackData data;
    }

    private static ShoppingMgr mInstance;

    public static ShoppingMgr Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new ShoppingMgr();
            return mInstance;
        }
    }

    private readonly List<Goods> mGoods = new List<Goods>();
    private ShoppingCarUI mCarUI;

    /// <summary>
    /// The gold balance, as last read from the account.
    /// </summary>
    public int Golds { get; set; }

    public int GoodsCount => mGoods.Count;

    /// <summary>
    /// Reads the balance from the account and hands it to onGolds.
    /// </summary>
    public void SetGolds(Action<int> onGolds)
    {
        HttpClient.instance.ReqPostHttp(AccountPath, new Dictionary<string, string>(), (data) =>
        {
            try
            {
                var json = JsonMapper.ToObject(data);
                if (json["code"].ToString() == "200")
                    Golds = int.Parse(json["data"]["deposit"].ToString());
            }
            catch (Exception e)
            {
                DebugHelper.LogWarning("ShoppingMgr.SetGolds: " + e.Message);
            }
            onGolds?.Invoke(Golds);
        });
    }

    /// <summary>
    /// Shows an item's price ("goldNum") on its list entry; the "goldCtr" controller shows it (1)
    /// only for a locked item that costs gold.
    /// </summary>
    public void SetGoldNum(GComponent item, BackData data)
    {
        if (item == null || data == null)
            return;
        bool isForSale = !data.has && data.price > 0;
        var gold = item.GetChild("goldNum");
        if (gold != null)
            gold.text = data.price.ToString();
        var ctr = item.GetController("goldCtr");
        if (ctr != null)
            ctr.selectedIndex = isForSale ? 1 : 0;
    }

    /// <summary>
    /// Shows an item's rarity level through the entry's "level" controller.
    /// </summary>
    public void SetItemLevel(GComponent item, int level)
    {
        if (item == null)
            return;
        var ctr = item.GetController("level");
        if (ctr != null && ctr.pageCount > 0)
            ctr.selectedIndex = Mathf.Clamp(level, 0, ctr.pageCount - 1);
    }

    /// <summary>
    /// An item was tried on: a locked one with a price replaces the cart's item of that type; an
    /// owned or free one takes the type out of the cart.
    /// </summary>
    public void AddGoods(SERVERMATTYPE type, string name, Sprite icon)
    {
        mGoods.RemoveAll(g => g.type == type);
        var list = AvatarManager.Manager<BackDataMgr>()?.GetBackData(type);
        if (list == null)
            return;
        var data = list.Find(d => d != null && d.key == name);
        if (data == null || data.has || data.price <= 0)
            return;
        mGoods.Add(new Goods {type = type, name = name, icon = icon, data = data});
    }

    public int Cost()
    {
        int cost = 0;
        foreach (var goods in mGoods)
            cost += goods.data.price;
        return cost;
    }

    /// <summary>
    /// Saving: with nothing to pay the save runs at once; otherwise the cart panel opens and the
    /// save runs from there when the balance covers the cost.
    /// </summary>
    public void Show(Action onSave)
    {
        if (Cost() <= 0)
        {
            onSave?.Invoke();
            return;
        }
        mCarUI = new ShoppingCarUI(onSave);
        var list = mCarUI.itemList;
        if (list != null)
        {
            list.numItems = mGoods.Count;
            for (int i = 0; i < mGoods.Count && i < list.numChildren; i++)
            {
                var item = list.GetChildAt(i).asCom;
                if (item == null)
                    continue;
                var icon = item.GetChild("icon");
                if (icon != null && icon.asLoader != null && mGoods[i].icon != null)
                    icon.asLoader.texture = new NTexture(mGoods[i].icon);
                SetGoldNum(item, mGoods[i].data);
            }
        }
        mCarUI.SetState(Golds >= Cost());
    }

    /// <summary>
    /// Pays for the cart from the balance: the items become owned and the cart empties, then done
    /// runs. Without enough gold nothing is paid.
    /// </summary>
    public void Buy(Action done)
    {
        int cost = Cost();
        if (cost > Golds)
        {
            DebugHelper.LogWarning("ShoppingMgr.Buy: not enough gold");
            return;
        }
        Golds -= cost;
        foreach (var goods in mGoods)
            goods.data.has = true;
        mGoods.Clear();
        done?.Invoke();
    }

    /// <summary>
    /// Empties the cart and closes its panel.
    /// </summary>
    public void Dispose()
    {
        mGoods.Clear();
        if (mCarUI != null && mCarUI.CurrentCom != null)
            mCarUI.CurrentCom.Dispose();
        mCarUI = null;
    }
}
