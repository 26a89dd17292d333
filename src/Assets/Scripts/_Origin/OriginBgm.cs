/*
 * Loads the background music table from its byte file into an array in file order, with a
 * label-to-index dictionary for lookup by name. Each record holds a label and a repeat flag.
 */
using Garrimex;
using System.Collections.Generic;

public class OriginBgm
{
    private static OriginBgm[] list_;
    private static Dictionary<string, int> dic_;

    public string Label { get; private set; }
    public bool Repeat { get; private set; }


    public static OriginBgm GetData(int id)
    {
        return list_[id];
    }

    public static OriginBgm GetData(string label)
    {
        if (!dic_.ContainsKey(label))
            return null;
        return list_[dic_[label]];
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
        BinaryReader reader = Loader.Bytes.Load(Id.Bytes.SNDBGMLIST);
        // Skips the fixed-size header before reading the record count.
        reader.Pos = OriginData.BYTES_HEADER;
        int cnt = reader.GetInt();
        list_ = new OriginBgm[cnt];
        dic_ = new Dictionary<string, int>();
        for (int i = 0; i < cnt; ++i)
        {
            OriginBgm data = new OriginBgm();
            data.Label = reader.GetString();
            // Only a stored value of 1 sets Repeat; 0 or any other value leaves it false.
            data.Repeat = reader.GetInt() == 1;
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
