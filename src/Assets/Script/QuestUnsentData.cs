/*
 * Accumulates quest progress locally, keyed by quest label, until a server result arrives.
 * UpdateQuestCount adds one to every enabled, waiting quest whose count type matches; UpdateCount
 * adds to a single label; GetList hands out the pending entries. Result applies the server's
 * counts to each quest and then drops all pending entries. Init must run first, because the
 * counting methods use the dictionary directly.
 */
using System.Collections.Generic;

/// <summary>
/// クエスト進捗を書き込んだ際に保存
/// </summary>
public static class QuestUnsentData
{
    public class QuestCountData
    {
        public string quest;
        public int count;
    }

    private enum ResultState {
        NO_QUEST_COUNT,
        QUEST_COUNT,
    }

    private static Dictionary<string, QuestCountData> quest_dic_;

    /// <summary>
    /// 進捗変更時処理
    /// </summary>
    /// <param name="type"></param>
    public static void UpdateQuestCount(string type)
    {
        List<QuestData> quest_list = QuestData.GetList();
        foreach( QuestData quest in quest_list )
        {
            if ( quest.Origin.CountType != type )
            {
                continue;
            }
            if ( !quest.IsEnable || !quest.IsWaiting )
            {
                continue;
            }
            UpdateCount(quest.Label);
        }
    }

    public static void UpdateCount( string label, int add = 1 )
    {
        // The first update for a label creates its entry, and later ones add to the same count, so
        // two calls with add 1 leave count 2.
        if ( !quest_dic_.ContainsKey(label) )
        {
            quest_dic_[label] = new QuestCountData();
        }
        quest_dic_[label].quest = label;
        quest_dic_[label].count += add;
    }

    /// <summary>
    /// QuestCountData記録分取得
    /// </summary>
    /// <returns></returns>
    public static List<QuestCountData> GetList()
    {
        if (quest_dic_ == null)
        {
            return new List<QuestCountData>();
        }
        // Returns a new list holding the current entry objects. Before Init, it returns an empty
        // list.
        return new List<QuestCountData>(quest_dic_.Values);
    }


    /// <summary>
    /// 未送信データ送信結果
    /// </summary>
    /// <param name="result"></param>
    public static void Result(Web.Api.ResultQuestCountData[] result)
    {
        if (result != null)
        {
            foreach (var res in result)
            {
                QuestData quest = QuestData.GetData(res.label);
                quest.UpdateParam( res.count );
            }
        }
        // Pending counts are cleared even when result is null, so anything recorded before this
        // call is discarded either way.
        quest_dic_.Clear();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        quest_dic_ = new Dictionary<string, QuestCountData>();
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public static void OnDestroy()
    {
        if (quest_dic_ != null)
        {
            quest_dic_.Clear();
            quest_dic_ = null;
        }
    }
}
