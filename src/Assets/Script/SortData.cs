/*
 * Keeps one integer per sort label and sort item in a jagged array sized LABEL.MAX by ITEM.MAX (2
 * by 3), and stores it in PlayerPrefs. Init allocates the array and must run before Load, Save,
 * GetValue or SetValue.
 */
using UnityEngine;

public class SortData
{
    public enum ITEM
    {
        TYPE,
        ORDER,
        ALL,
        MAX
    }

    public enum LABEL
    {
        BRAVE,
        ITEM,
        MAX
    }

    static int[][] sort_value_ = null;
    public static int GetValue(LABEL label, ITEM item)
    {
        // Values outside the checked enum range return 0 instead of indexing the array.
        if (label < 0 || label > LABEL.MAX || item < 0 || item > ITEM.MAX) {
            return 0;
        }
        return sort_value_[(int)label][(int)item];
    }

    public static void SetValue(LABEL label, ITEM item, int value)
    {
        if (label < 0 || label > LABEL.MAX || item < 0 || item > ITEM.MAX)
        {
            return;
        }
        sort_value_[(int)label][(int)item] = value;
    }



    public static void Init()
    {
        sort_value_ = new int[(int)LABEL.MAX][];
        for(var label = 0; label < (int)LABEL.MAX; label++)
        {
            sort_value_[label] = new int[(int)ITEM.MAX];
        }
    }

    public static void OnDestroy( )
    {
        for (var label = 0; label < (int)LABEL.MAX; label++)
        {
            sort_value_[label] = null;
        }
        sort_value_ = null;
    }

    public static void Load()
    {
        for (LABEL label = LABEL.BRAVE; label < LABEL.MAX; label++)
        {
            for(ITEM item = ITEM.TYPE; item < ITEM.MAX; item++)
            {
                // Keys join the enum names with a hyphen, for example BRAVE-TYPE; missing keys
                // load as 0.
                sort_value_[(int)label][(int)item] = PlayerPrefs.GetInt(label + "-" + item, 0);
            }
        }
    }

    public static void Save()
    {
        for (LABEL label = LABEL.BRAVE; label < LABEL.MAX; label++)
        {
            for (ITEM item = ITEM.TYPE; item < ITEM.MAX; item++)
            {
                PlayerPrefs.SetInt(label + "-" + item, sort_value_[(int)label][(int)item]);
            }
        }
    }
}
