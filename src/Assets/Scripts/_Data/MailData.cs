/*
 * Keeps the player's mail in memory as two static collections: a dictionary keyed by the mail id's
 * string form for lookup, and a list that keeps arrival order for display. Init must run before
 * AddData or DummyData, because both write straight into those collections; OnDestroy empties them
 * and sets them to null. AddData copies each server record once and fills reward details only for
 * reward-type mail. UpdateData later changes a mail's state in place through the private SetState,
 * and GetUnreadList and UnreadMail both scan the list for STATE_UNREAD.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Web;
using IdAtlas = Id.Atlas;
public class MailData
{
    //状態
    public const int STATE_NOT_RECEIVED = 0;//未受信
    public const int STATE_UNREAD = 1;      //未開封
    public const int STATE_READ = 2;        //開封済
    public const int STATE_GET_REWARD = 3;  //報酬受取済

    //種類
    public const int TYPE_REWARD = 2;

    //報酬の種類
    public const int REWARD_TYPE_SX_COIN_FREE = 0;
    public const int REWARD_TYPE_SX_COIN_PAY = 1;
    public const int REWARD_TYPE_MONEY = 2;
    public const int REWARD_TYPE_POPULAR = 3;


    public int ID { get; private set; }
    public int Type { get; private set; }
    public int State { get; private set; }
    public string Title { get; private set; }
    public string Text { get; private set; }
    public DateTime Time { get; private set; }
    public int Limit { get; private set; }

    /// <summary>
    /// This is a field rather than a property, so callers can assign the struct's members in place,
    /// as AddData and DummyData do; as a property those member assignments would not compile.
    /// </summary>
    public RewardData Reward;

    public MailData() { Reward = new RewardData(); }

    //配列に格納
    private static Dictionary<string, MailData> dic_;
    private static List<MailData> list_;


    //データを配列に登録する
    public static void AddData(Web.ApiGetMailList.ResultMailListData[] result_mail_data_list)
    {
        // A mail whose id is already registered is skipped, so the first copy of an id wins and
        // later copies change nothing.
        foreach (var data in result_mail_data_list)
        {
            //ダブり防止
            if (dic_.ContainsKey(data.id.ToString()))
                continue;

            var mail_data = new MailData();

            mail_data.ID = data.id;
            mail_data.Type = data.mail_type;
            mail_data.State = data.state;
            mail_data.Title = data.title;
            mail_data.Text = data.text;
            mail_data.Time = Util.CustomDateTime.StringToDate(data.received_at);
            mail_data.Limit = data.limit;

            //報酬あり
            //メールの種類で判定
            if(data.mail_type == TYPE_REWARD)
            {
                // Only TYPE_REWARD mail gets reward fields; every other type keeps the default
                // RewardData from the constructor, with a null Label and zero Type, Param and
                // Icon.
                mail_data.Reward = new RewardData();
                mail_data.Reward.Label = data.reward;

                mail_data.Reward.Icon = OriginIcon.GetData(data.reward_icon).Atlas;
                mail_data.Reward.Param = data.reward_num;
                mail_data.Reward.Type = data.reward_type;
            }

            // Both collections are added to together, so GetData and GetList always see the same
            // set of mail.
            dic_.Add(data.id.ToString(), mail_data);
            list_.Add(mail_data);
        }
    }

    //配列を更新する
    public static void UpdateData(int id, int state)
    {
        MailData data = null;
        dic_.TryGetValue(id.ToString(), out data);

        data.SetState(state);
    }

    //指定したメールデータを取得する
    public static MailData GetData(string label)
    {
        MailData data = null;
        // Returns null when the key is absent; the key is the id's string form, so mail 15 is
        // found under "15".
        dic_.TryGetValue(label, out data);
        return data;
    }

    //登録されているすべてのデータを取得する
    public static List<MailData> GetList()
    {
        // Returns the stored list itself, so any change a caller makes to it changes the
        // registered mail.
        return list_;
    }

    //未読のリストを返す
    public static List<MailData> GetUnreadList()
    {
        var unread_list = new List<MailData>();
        // After OnDestroy the list is null and this returns null rather than an empty list, while
        // UnreadMail returns 0 in the same case.
        if (list_ == null) return null;
        if (list_.Count < 0) return null;

        foreach(var mail in list_)
        {
            var state = mail.State;

            if (state == STATE_UNREAD)
                unread_list.Add(mail);
        }

        return unread_list;
    }

    //未読メールの数を返す
    public static int UnreadMail()
    {
        int unread_num = 0;
        if (list_ == null) return unread_num;
        if (list_.Count < 0) return unread_num;

        foreach (var mail in list_)
        {
            var state = mail.State;

            if (state == STATE_UNREAD)
                unread_num++;
        }

        return unread_num;

    }

    public static void Init()
    {
        dic_ = new Dictionary<string, MailData>();
        list_ = new List<MailData>();
    }

    //データ消去
    public static void OnDestroy()
    {
        if(dic_ != null)
        {
            dic_.Clear();
            dic_ = null;
        }
        if (list_ != null)
        {
            list_.Clear();
            list_ = null;
        }
    }


    //--ダミー
    public static void DummyData()
    {
        // Type and State stay at zero, so the dummy counts as STATE_NOT_RECEIVED and is not
        // unread; it is added under key "0" with no duplicate check, so a second call makes
        // Dictionary.Add throw.
        var data = new MailData();
        data.ID = 0;
        data.Title = "タイトル";
        data.Text="あああああああああああああああ";
        data.Time = DateTime.Now;
        data.Limit = 30;
        data.Reward.Icon = IdAtlas.ICON_IC_SXCOIN;
        data.Reward.Param = 1;

        dic_.Add(data.ID.ToString(), data);
        list_.Add(data);

    }

    //ステータスの更新
    void SetState(int state)
    {
        // Only UpdateData reaches this, since both this method and State's setter are private.
        State = state;
    }


    //報酬データ
    public struct RewardData
    {
        public string Label;//報酬の種類
        public int Type;    //報酬の種類(共通パラメータ）
        public int Param;   //報酬の詳細
        public IdAtlas Icon;     //バナー
    }
}
