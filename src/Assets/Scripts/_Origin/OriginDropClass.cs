/*
 * Loads the drop class table from its byte file into an array in file order and maps each label to
 * the index of its first record. Lookups by index, label and id all read these two static fields,
 * so Init must run first.
 */
using Garrimex;
using System.Collections.Generic;

public class OriginDropClass
{
    private static OriginDropClass[] list_;
    private static Dictionary<string, int> dic_;

    public string Label { get; private set; }
    public string Name { get; private set; }


    public static OriginDropClass GetData(int id)
    {
        // Indexes the array directly with no bounds check, so an id outside 0 to Count-1 throws
        // IndexOutOfRangeException.
        return list_[id];
    }

    public static OriginDropClass GetData(string label)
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
        BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATDROPCLASSLIST);
        reader.Pos = OriginData.BYTES_HEADER;
        // The count sizes the array, so each of the cnt records fills exactly one slot.
        int cnt = reader.GetInt();
        list_ = new OriginDropClass[cnt];
        dic_ = new Dictionary<string, int>();
        for (int i = 0; i < cnt; ++i)
        {
            OriginDropClass data = new OriginDropClass();
            data.Label = reader.GetString();
            data.Name = reader.GetString();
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
