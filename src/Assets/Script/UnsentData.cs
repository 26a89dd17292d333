/*
 * Buffers game results not yet sent to the server: items and money dropped per floor, and the
 * latest state of each hero. DropItem, DropMoney and UpdateHero fill two dictionaries and raise
 * new_drop_. MakeSendJson turns the buffers, plus the current floor, skill crest count and a date
 * string, into one JSON string. ChangeFloor saves that JSON to an encoded file while data is
 * pending. Reading Json returns the JSON, empties the buffers and deletes the file if it is
 * flagged as written.
 */
using System.Collections.Generic;
using UnityEngine;
using Web;
using static Web.Api;

// 未送信データ
public static class UnsentData
{

    public class FloorDropData
    {
        public int floor;
        public List<string> drops = new List<string>();
        public List<int> drop_local_ids = new List<int>();
        public int money;
    }

    public class SendData
    {
        public string[] floor_datas;
        public string[] hero_datas;
        public int floor;
        public int skill;
        public string msec;
    }

    [SerializeField]
    public class SendFloorDropData
    {
        public int floor;
        public string[] drops;
        public int[] drop_local_ids;
        public int money;
    }

    [SerializeField]
    public class HeroUnsentData
    {
        public int id;
        public int hp;
        public int escape;
        public int sort;
    }

    private enum ResultState
    {
        NO_DROP,
        DROP,
    }

    private static string filename_;
    private static Dictionary<int, FloorDropData> floor_dic_ = new Dictionary<int, FloorDropData>();
    private static Dictionary<int, HeroUnsentData> hero_dic_ = new Dictionary<int, HeroUnsentData>();
    private static bool new_drop_ = false;
    private static bool json_file_ = false;

    /// <summary>
    /// True when anything has been recorded since the last read of Json; it follows the flag, not
    /// the file.
    /// </summary>
    public static bool ExistJson { get { return new_drop_; } }
    public static string Json
    {
        get
        {
            // Reading this property is destructive: after building the JSON it clears both
            // dictionaries and the pending flag. A second read returns a payload with empty floor
            // and hero arrays.
            var json = MakeSendJson();
            new_drop_ = false;
            floor_dic_.Clear();
            hero_dic_.Clear();

            // The file is deleted only when json_file_ is set, either by ChangeFloor or by an
            // ExistJsonFile check that found the file.
            if (json_file_)
            {
                json_file_ = false;
                Garrimex.File.Delete(filename_);
            }
            return json;
        }
    }


    public static bool ExistJsonFile
    {
        get
        {
            // Querying refreshes json_file_ as a side effect, and that flag decides whether the
            // next read of Json deletes the file.
            json_file_ = Garrimex.File.Exist(filename_);
            return json_file_;
        }
    }

    public static string JsonFile
    {
        get
        {
            var buff = Garrimex.File.Read(filename_);
            string json = SecretCode.RevertString(buff);
            return json;
        }
    }

    /// <summary>
    /// ファイル削除
    /// </summary>
    public static void DeleteJsonFile()
    {
        Garrimex.File.Delete(filename_);
        json_file_ = false;
    }

    /// <summary>
    /// 床変更
    /// </summary>
    public static void ChangeFloor()
    {
        // Nothing is written when no data is pending. Otherwise the file is rewritten from the
        // full current buffers, which stay in memory.
        if (new_drop_)
        {
            var json = MakeSendJson();
            var buff = SecretCode.ConvertString(json);
            Garrimex.File.Write(filename_, buff);
            json_file_ = true;
        }
    }

    /// <summary>
    /// 武器ドロップ
    /// </summary>
    /// <parma name="drop_label"></parma>
    /// <parma name="floor"></parma>
    /// <parma name="local_id"></parma>
    public static void DropItem(string drop_label, int floor, int local_id)
    {
        if (!floor_dic_.ContainsKey(floor))
        {
            floor_dic_[floor] = new FloorDropData();
        }

        // drops and drop_local_ids grow together, so the label and local id of one drop share the
        // same index.
        floor_dic_[floor].floor = floor;
        floor_dic_[floor].drops.Add(drop_label);
        floor_dic_[floor].drop_local_ids.Add(local_id);
        new_drop_ = true;
    }

    /// <summary>
    /// 金額ドロップ
    /// </summary>
    /// <param name="money"></param>
    /// <param name="floor"></param>
    public static void DropMoney(int money, int floor)
    {
        if (!floor_dic_.ContainsKey(floor))
        {
            floor_dic_[floor] = new FloorDropData();
        }

        floor_dic_[floor].floor = floor;
        // Money adds up per floor: drops of 50 and 30 on floor 3 send 80.
        floor_dic_[floor].money += money;
        new_drop_ = true;
    }

    /// <summary>
    /// 戦士更新
    /// </summary>
    /// <param name="hero"></param>
    public static void UpdateHero(HeroData hero)
    {
        // Only the newest state per hero id is kept; a second update for the same id overwrites
        // hp, sort and escape floor.
        if (!hero_dic_.ContainsKey(hero.Id))
        {
            hero_dic_[hero.Id] = new HeroUnsentData();
        }

        hero_dic_[hero.Id].id = hero.Id;
        hero_dic_[hero.Id].hp = hero.Hp;
        hero_dic_[hero.Id].sort = hero.SortId;
        hero_dic_[hero.Id].escape = hero.EscapeFloor;
        new_drop_ = true;
    }


    /// <summary>
    /// 未送信データ送信結果
    /// </summary>
    /// <param name="result"></param>
    public static void Result(ApiUnsendData.ResultData result)
    {
        // Weapon drops are applied only when the state equals DROP, which is 1; any other state is
        // ignored.
        if (result.state == (int)(ResultState.DROP))
        {
            if (result.drops.weapons != null)
            {
                foreach (var drop in result.drops.weapons)
                {
                    WeaponData.UpdateDrop(drop);
                }
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        filename_ = AssetManager.DataPath + "unsent.bin";
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    public static void OnDestroy()
    {
        if (floor_dic_ != null)
        {
            floor_dic_.Clear();
            floor_dic_ = null;
        }
        if (hero_dic_ != null)
        {
            hero_dic_.Clear();
            hero_dic_ = null;
        }
    }

    /// <summary>
    /// 送信用Json生成
    /// </summary>
    private static string MakeSendJson()
    {
        var send_data = new UnsentData.SendData();
        send_data.floor_datas = new string[floor_dic_.Count];
        var i = 0;

        foreach (var pair in floor_dic_) {
            // 床データ
            var send_floor_data = new SendFloorDropData();
            send_floor_data.floor = pair.Value.floor;
            send_floor_data.drops = pair.Value.drops.ToArray();
            send_floor_data.drop_local_ids = pair.Value.drop_local_ids.ToArray();
            send_floor_data.money = pair.Value.money;
            // Each floor entry is serialized on its own, as is each hero entry below. floor_datas
            // and hero_datas therefore hold JSON strings that end up as escaped text inside the
            // outer JSON.
            send_data.floor_datas[i] = JsonUtility.ToJson(send_floor_data);
            i++;
        }
        // 戦士データ
        send_data.hero_datas = new string[hero_dic_.Count];
        i = 0;
        foreach (var pair in hero_dic_) {
            send_data.hero_datas[i] = JsonUtility.ToJson(pair.Value);
            i++;
        }
        send_data.floor = CommonData.Floor;
        send_data.skill = CommonData.SkillCrest;
        send_data.msec = WebUtility.GetDateString();

        return JsonUtility.ToJson(send_data);
    }
}
