/*
 * Holds the shop's items loaded from the server, each backed by an OriginShop record that supplies
 * every fixed value; only the remaining purchase count, Limit, comes from the server. Items can be
 * listed per tab or filtered to those also registered in PayShopData. CheckBuy decides whether the
 * player can buy an item now.
 */
using System.Collections.Generic;

public class ShopData {

    private static Dictionary<string, ShopData> dic_;
    private static List<ShopData> list_;



    public OriginShop Origin { get; private set; }

    public int Tab
    {
        get { return Origin.Tab; }
    }
    public string Label
    {
        get { return Origin.Label; }
    }
    public ID.COST_TYPE CostType
    {
        get { return Origin.CostType; }
    }
    public int Cost
    {
        get { return Origin.Cost; }
    }
    public int Limit { get; private set; }
    public int LimitMax
    {
        get { return Origin.Limit; }
    }
    public ShopEffect.Base Effect
    {
        get { return Origin.BuyTask; }
    }
    public string Name
    {
        get { return Origin.Name; }
    }
    public string Text
    {
        get { return Origin.Text; }
    }
    public int LeftTime
    {
        get { return Effect.Second; }
    }



    public static void AddData(Web.Api.ResultShopData[] list)
    {
        foreach (var data in list)
        {
            var shop_data = new ShopData();
            shop_data.Origin = OriginShop.GetData(data.label);
            shop_data.Limit = data.limit;

            // There is no duplicate check here: a label already present makes Dictionary.Add
            // throw, and the entry is added to list_ only after that call succeeds.
            dic_.Add(shop_data.Label, shop_data);
            list_.Add(shop_data);
        }
    }

    public static ShopData GetData(string label)
    {
        ShopData data = null;
        dic_.TryGetValue(label, out data);
        return data;
    }

    public static List<ShopData> GetList(int tab)
    {
        var list = new List<ShopData>();

        foreach(var data in list_)
        {
            if (tab == data.Tab)
                list.Add(data);
        }

        return list;
    }

    //課金商品の取得
    public static List<ShopData> GetPayList()
    {
        var list = new List<ShopData>();

        foreach(var data in list_)
        {
            // An item counts as a paid product when PayShopData has an entry under the same label.
            if (PayShopData.GetData(data.Label) != null)
                list.Add(data);
        }

        return list;
    }

    //購入可能か判定
    public bool CheckBuy()
    {
        //残り個数が0で購入回数制限がある
        if (LimitMax > 0 && Limit <= 0) return false;

        //購入可能時間が設定されている
        if (Effect != null && Effect.Active) return false;

        //料金判定
        switch (CostType)
        {
            // Each case compares the balance of its own currency against Cost; a cost type outside
            // these three passes with no balance check.
            case ID.COST_TYPE.MONEY:
                if (CommonData.Money < Cost) return false;
                break;
            case ID.COST_TYPE.SXCOIN:
                if (CommonData.SmileCoin < Cost) return false;
                break;
            case ID.COST_TYPE.SXCOIN_PAY:
                if (CommonData.SmileCoinPay < Cost) return false;
                break;
        }

        //所持ユニット数判定
        if (IsProductUnit())
        {
            // Capacity is full once the owned count has reached the maximum, so with HeroMax 50
            // and 50 heroes the purchase is refused. The weapon count from WeaponData.GetList
            // includes both confirmed weapons and newly dropped ones.
            if (CommonData.HeroMax <= HeroData.GetList().Count) return false;
        }
        else if (IsProductWeapon())
        {
            if (CommonData.WeaponMax <= WeaponData.GetList().Count) return false;
        }

        // Reached only after the limit, active buy effect, currency and capacity checks all pass;
        // a LimitMax of 0 means no purchase limit, because the first check applies only when
        // LimitMax is above 0.
        return true;
    }
    public bool IsProductUnit()
    {
        // Hero shop modes A and B count as units; CheckBuy tests this before IsProductWeapon, and
        // an item that matches neither skips the capacity check.
        return Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_A ||
            Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_B;
    }
    public bool IsProductWeapon()
    {
        return Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_A ||
            Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_B;
    }

    public static void Init()
    {
        dic_ = new Dictionary<string, ShopData>();
        list_ = new List<ShopData>();
    }
    public static void OnDestroy()
    {
        if (dic_ != null)
            dic_.Clear();
        dic_ = null;
        if (list_ != null)
            list_.Clear();
        list_ = null;
    }
}
