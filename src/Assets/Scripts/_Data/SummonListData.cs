/*
 * Keeps the current summon lineup: heroes offered for summoning, each with its OriginHero record
 * and an icon animation created when it is added. AddData skips already-summoned entries and
 * repeated labels, and it always restarts the shared update timer, even when the result has no
 * list. Remove and Clear destroy each entry's icon as they drop the entry.
 */
using System.Collections.Generic;
using Garrimex;

public class SummonListData {

    private static List<SummonListData> list_;
    private static Dictionary<string, SummonListData> dic_;
    private static Timer update_time_;

	public SummonListData() {
    }

    public int Id { get; private set; }

    public string Label { get; private set; }

    public OriginHero Origin { get; private set; }

    public bool UseSmileCoin { get; private set; }

    public bool Summoned { get; private set; }

    public int Price
    {
        get
        {
            // The sx_coin flag decides the price: entries flagged 1 cost Origin.Charge, and all
            // others cost Origin.Cost.
            if (UseSmileCoin) return Origin.Charge;
            else return Origin.Cost;
        }
    }
    public string Name
    {
        get { return Origin.Name; }
    }
    public static int UpdateTime
    {
        // Seconds read from the timer that the latest AddData call restarted with result.update.
        get { return update_time_.Second; }
    }


    public SpineController IconSpine { get; private set; }



    public static void AddData(Web.Api.ResultSummonData result)
    {
        if (result.list != null)
        {
            foreach (var data in result.list)
            {
                // Summoned entries are filtered out here, so every stored entry has Summoned set
                // to false.
                bool summoned = (data.summoned == 1);

                //召喚済みもしくはダブり防止
                if (summoned || dic_.ContainsKey(data.label))
                    continue;

                var summon_data = new SummonListData();
                summon_data.Origin = OriginHero.GetData(data.label);
                summon_data.Id = data.id;
                summon_data.Label = data.label;
                summon_data.UseSmileCoin = data.sx_coin == 1u;
                summon_data.Summoned = summoned;
                summon_data.IconSpine = SpineController.Create(summon_data.Origin, Layer.ICON, ID.MOTION.IDLE);

                dic_.Add(data.label, summon_data);
                list_.Add(summon_data);
            }
        }

        update_time_.Begin(result.update);
    }

    public static SummonListData GetData(string label)
    {
        SummonListData data = null;
        dic_.TryGetValue(label, out data);
        return data;
    }

    public static List<SummonListData> GetList()
    {
        return list_;
    }

    public static int Count()
    {
        return list_.Count;
    }


    public static void Remove(SummonListData data)
    {
        // The icon is destroyed and its reference cleared before the entry leaves both
        // collections; Label is read afterwards, which still works because only IconSpine was
        // reset.
        data.IconSpine.Destroy();
        data.IconSpine = null;
        
        list_.Remove(data);
        dic_.Remove(data.Label);
    }

    public static void Clear()
    {
        foreach(var data in list_)
        {
            data.IconSpine.Destroy();
        }

        // Unlike Remove, this leaves each IconSpine reference set after destroying it, then drops
        // every entry from both collections.
        dic_.Clear();
        list_.Clear();
    }

    public static void Init()
    {
        dic_ = new Dictionary<string, SummonListData>();
        list_ = new List<SummonListData>();
    }
    public static void OnDestroy()
    {
        Clear();

        if (dic_ != null)
            dic_ = null;
        if (list_ != null)
            list_ = null;
    }
}
