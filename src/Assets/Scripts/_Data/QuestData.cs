/*
 * Holds the player's quests as loaded at login: a dictionary by label, a list of all quests, and a
 * separate list of quests that are enabled but not yet cleared. AddData derives the enable,
 * waiting and cleared flags from the server's state number and activates a cleared quest's effect
 * right away. EnableQuest rebuilds the open list from the full list, while ClearQuest removes a
 * single quest from it, so GetList reflects both. Each quest's timer is restarted by BeginQuest
 * and UpdateTime.
 */
using System.Collections.Generic;
using Web;

public class QuestData {

    //--Static

    private enum ApiResultQuestState
    {
        DISABLE = 0,    //有効でない
        ENABLE,         //有効になっている
        WAITING,        //完了待ち
        CLEARED         //クリア済
    }

    private static Dictionary<string, QuestData> dic_;
    private static List<QuestData> list_;
    /// <summary>
    /// Holds the quests with IsEnable set and IsCleared unset; GetList returns this list, not
    /// list_.
    /// </summary>
    private static List<QuestData> list_enable_;


    //--Member

    private Timer timer_;

    public OriginQuest Origin { get; private set; }

    public int Id { get; private set; }

    public string Label { get; private set; }

    public bool IsEnable { get; private set; }

    public bool IsCleared { get; private set; }

    public bool IsWaiting { get; private set; }

    public QuestEffect.Base Effect
    {
        get { return Origin.QuestTask; }
    }
    public int Param { get; private set; }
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
        get
        {
            int time = timer_.Second;
            // Subtracts the scaled quest time, rounded to the nearest second, and clamps the
            // result at zero. With Second 100, QuestCompleteRate 0.5 and Origin.Time 45,
            // 0.5*45+0.5 = 23 after truncation, giving 77.
            time -= (int)(CommonData.QuestCompleteRate * Origin.Time + 0.5f);
            if (time < 0) time = 0;
            return time;
        }
    }
    public int Cost
    {
        get { return Origin.Cost; }
    }




    public static void AddData(ApiLogin.ResultQuestData[] result_quest_data_list)
    {
        foreach (var result_quest_data in result_quest_data_list)
        {
            //ダブり防止
            if (dic_.ContainsKey(result_quest_data.label))
                continue;

            var data = new QuestData();

            data.Origin = OriginQuest.GetData(result_quest_data.label);

            data.Id = result_quest_data.id;
            data.Label = result_quest_data.label;
            // ENABLE is 1, so WAITING (2) and CLEARED (3) also count as enabled; a state of 2
            // gives a quest that is enabled and waiting and goes into the open list.
            data.IsEnable = result_quest_data.state >= (int)ApiResultQuestState.ENABLE;
            data.IsWaiting = result_quest_data.state == (int)ApiResultQuestState.WAITING;
            data.IsCleared = result_quest_data.state == (int)ApiResultQuestState.CLEARED;
            data.timer_.Begin(result_quest_data.time);

            //クリアしているならエフェクトありなら適用
            if(data.Effect != null && data.IsCleared)
            {
                // Quests already cleared get their effect switched on at load, matching what
                // ClearQuest does when a quest is cleared later.
                data.Effect.SetActive();
            }

            dic_.Add(data.Label, data);
            list_.Add(data);

            //開放中リストの登録
            if (data.IsEnable && !data.IsCleared)
                list_enable_.Add(data);
        }
    }

    public static void EnableQuest(string label)
    {
        QuestData data = null;
        dic_.TryGetValue(label, out data);
        data.IsEnable = true;

        // The list is rebuilt from list_ instead of appended to, so a quest enabled twice is never
        // listed twice and the order follows list_.
        list_enable_.Clear();
        foreach(var quest in list_)
        {
            if (quest.IsEnable && !quest.IsCleared)
                list_enable_.Add(quest);
        }
    }

    public static void WaitingQuest(string label)
    {
        QuestData data = null;
        dic_.TryGetValue(label, out data);
        data.IsWaiting = true;
    }


    public static QuestData GetData(string label)
    {
        QuestData data = null;
        dic_.TryGetValue(label, out data);
        return data;
    }

    public static List<QuestData> GetList()
    {
        return list_enable_;
    }


    public void UpdateTime(int time)
    {
        timer_.Begin(time);
    }

    public void BeginQuest(int time)
    {
        timer_.Begin(time);
        IsWaiting = true;
    }

    public void ClearQuest()
    {
        IsCleared = true;
        IsWaiting = false;
        if(Effect != null)
        {
            Effect.SetActive();
        }

        // A cleared quest leaves the open list but stays in dic_ and list_, so GetData still finds
        // it.
        list_enable_.Remove(this);
    }


    public void UpdateParam(int count)
    {
        Param = count;
    }

    public static void Init()
    {
        dic_ = new Dictionary<string, QuestData>();
        list_ = new List<QuestData>();
        list_enable_ = new List<QuestData>();
    }
    public static void OnDestroy()
    {
        if (dic_ != null)
            dic_.Clear();
        dic_ = null;
        if (list_ != null)
            list_.Clear();
        list_ = null;
        if (list_enable_ != null)
            list_enable_.Clear();
        list_enable_ = null;
    }
}
