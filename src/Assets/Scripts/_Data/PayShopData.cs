/*
 * Registers purchasable paid products by label and reads their price, name and text from the
 * matching ShopData entry instead of storing them. AddData keeps the first record for each label
 * and ignores later ones. Init must run first to create the collections.
 */
using Web;
using System.Collections.Generic;

public class PayShopData {

    private static Dictionary<string, PayShopData> dic_;
    private static List<PayShopData> list_;

	public PayShopData() {
    }

    public int Id { get; private set; }

    public string Label { get; private set; }

    public string ProductID { get; private set; }

    /// <summary>
    /// Resolved on every read through ShopData.GetData(Label), so ShopData must hold an entry with
    /// the same label before Price, Name or Text is used.
    /// </summary>
    public int Price
    {
        get { return ShopData.GetData(Label).Cost; }
    }
    public string Name
    {
        get { return ShopData.GetData(Label).Name; }
    }
    public string Text
    {
        get { return ShopData.GetData(Label).Text; }
    }

    public static void AddData(Api.ResultPayShopData[] list)
    {
        foreach (var data in list)
        {
            var pay_shop_data = new PayShopData();

            pay_shop_data.Id = data.id;
            pay_shop_data.Label = data.label;
            pay_shop_data.ProductID = data.product_id;

            if (!dic_.ContainsKey(pay_shop_data.Label))
            {
                dic_.Add(pay_shop_data.Label, pay_shop_data);
                list_.Add(pay_shop_data);
            }
        }
    }

    public static PayShopData GetData(string label)
    {
        PayShopData data = null;
        dic_.TryGetValue(label, out data);
        return data;
    }

    public static List<PayShopData> GetList()
    {
        return list_;
    }

    public static void Init()
    {
        dic_ = new Dictionary<string, PayShopData>();
        list_ = new List<PayShopData>();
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
