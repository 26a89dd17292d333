/*
 * Loads the battle background list from its byte file: after the fixed header come a record count
 * and then each record's label, name and atlas id. Records are kept in file order in an array,
 * with a dictionary mapping each label to its first index.
 */
using Garrimex;
using System.Collections.Generic;

public class OriginBgBattle
{
    private static OriginBgBattle[] list_;
    private static Dictionary<string, int> dic_;

    public string Label { get; private set; }
    public string Name { get; private set; }
    public int AtlasID { get; private set; }


    public static OriginBgBattle GetData(int id)
    {
        return list_[id];
    }

    public static OriginBgBattle GetData(string label)
    {
        if (!dic_.ContainsKey(label))
            return null;
        return list_[dic_[label]];
    }

    public static OriginBgBattle[] GetList()
    {
        // Returns the internal array itself, not a copy, so writing into it changes what every
        // lookup sees.
        return list_;
    }

    public static int Count
    {
        get { return list_.Length; }
    }
    public static int GetId(string label)
    {
        if (!dic_.ContainsKey(label))
            return -1;
        return dic_[label];
    }

    public static void Init()
    {
        BinaryReader reader = Loader.Bytes.Load(Id.Bytes.RESBGBATTLELIST);
        reader.Pos = OriginData.BYTES_HEADER;
        int cnt = reader.GetInt();
        list_ = new OriginBgBattle[cnt];
        dic_ = new Dictionary<string, int>();
        for (int i = 0; i < cnt; ++i)
        {
            OriginBgBattle data = new OriginBgBattle();
            data.Label = reader.GetString();
            data.Name = reader.GetString();
            // Fields must be read in the file's layout order; the atlas id follows the two strings
            // of each record.
            data.AtlasID = reader.GetInt();
            list_[i] = data;
            if (dic_.ContainsKey(data.Label))
                continue;
            dic_.Add(data.Label, i);
        }
    }
    public static void OnDestroy()
    {
        list_ = null;
        if (dic_ != null)
            dic_.Clear();
        dic_ = null;
    }
}
