// Stand-in for the game's API server: every user's state, kept in a JSON file between runs.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class User
{
    public string Hash { get; set; }
    public string SmileId { get; set; }
    public int Serial;                  // 作成順
    public string Duid, Model, Os, Idfa;
    public long CreatedAt, LoginAt;     // UNIX 秒

    public string Name = "";
    public int Lv = 1;
    public long Money;
    public long Popular;
    public int Floor = 1;
    public int SkillCrest;
    public int SkillCrestMax;
    public int HeroMax, ItemMax, WeaponMax;
    public uint CoinPay, CoinAds, CoinFree;

    public List<UserHero> Heroes = new List<UserHero>();
    public List<UserWeapon> Weapons = new List<UserWeapon>();
    public Dictionary<string, int> Items = new Dictionary<string, int>();
    public List<UserQuest> Quests = new List<UserQuest>();
    public List<UserMail> Mails = new List<UserMail>();
    public Dictionary<string, int> ShopLimits = new Dictionary<string, int>();     // 残り購入回数
    public List<UserEffect> ShopEffects = new List<UserEffect>();
    public List<UserSummon> Summons = new List<UserSummon>();
    public long SummonUpdateAt;         // 召喚リストが無料で更新できる時刻

    public int Bgm = 1, Se = 1;
    public string Lang = "";

    public string AdPlaying;            // 再生を始めて終わっていない広告 (ショップのラベル、フクロウは "owl")
    public List<HackReport> Hacks = new List<HackReport>();

    public ulong Rand;                  // 乱数の状態
    public int NextHeroId = 1, NextWeaponId = 1, NextMailId = 1, NextSummonId = 1;
}

public class UserHero
{
    public int Id;
    public string Label;
    public int Lv = 1;
    public int MaxHp, Hp;
    public int SortId;
    public int EscapeFloor;
    public int WeaponId = -1;           // 装備している武器のサーバーID (なし = -1)
}

public class UserWeapon
{
    public int ServerId;
    public int LocalId;                 // ドロップした時のクライアントの仮ID (サーバーで作った武器は 0)
    public string Label;
    public int Lv = 1;
    public int HeroId = -1;             // 装備している勇者 (なし = -1)
}

public class UserQuest
{
    public string Label;
    public int State;                   // 0 無効 1 有効 2 受注中 3 クリア済
    public double EndAt;                // 受注中の通常クエストが終わる時刻
    public int Count;                   // デイリー・チャレンジの進み
    public string ClearedDay = "";      // クリアした日 (yyyy-MM-dd)
}

public class UserMail
{
    public int Id;
    public int Type;                    // 2 = 報酬あり
    public int State;                   // 0 未受信 1 未開封 2 開封済 3 報酬受取済
    public string TitleJa, TitleEn, TextJa, TextEn;
    public int RewardType;              // 0 無料コイン 1 有料コイン 2 お金 3 人気度 4 アイテム 5 武器 6 勇者
    public string Reward = "";          // ラベル
    public int RewardNum;
    public string RewardIcon = "";      // OriginIcon のラベル
    public long ReceivedAt;
    public int LimitDays;
}

public class UserEffect
{
    public int Mode;                    // 1 スター (人気度) 2 つばさ (速さ)
    public int Rate;
    public long EndAt;
}

public class UserSummon
{
    public int Id;
    public string Label;
    public uint SxCoin;                 // 1 = スマイルコインで雇う
    public int Summoned;
}

public class HackReport
{
    public int Type;
    public long At;
}

public class ServerState
{
    static readonly JsonSerializerOptions options_ = new JsonSerializerOptions { WriteIndented = true, IncludeFields = true };

    public Dictionary<string, User> Users { get; set; } = new Dictionary<string, User>();
    public int NextId { get; set; } = 1;
    public int NextSmile { get; set; } = 1;
    // サインアップのページで発行した Smile ID → そのページの country (言語)
    public Dictionary<string, string> Issued { get; set; } = new Dictionary<string, string>();

    string path_;

    public static ServerState Load(string path)
    {
        var state = path != null && File.Exists(path) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(path), options_) : new ServerState();
        state.path_ = path;
        return state;
    }

    public void Save()
    {
        if (path_ == null) return;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path_)));
        File.WriteAllText(path_, JsonSerializer.Serialize(this, options_));
    }

    public User FindBySmileId(string smile_id)
    {
        foreach (var u in Users.Values)
            if (!string.IsNullOrEmpty(smile_id) && u.SmileId == smile_id) return u;
        return null;
    }

    // 一番新しく作ったアカウント
    public User Latest()
    {
        User latest = null;
        foreach (var u in Users.Values)
            if (latest == null || u.Serial > latest.Serial) latest = u;
        return latest;
    }
}
