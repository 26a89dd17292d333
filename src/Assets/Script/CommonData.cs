/*
 * Holds the player's session state as static values shared across the game: level, money, three
 * coin balances, floor and crest counts, capacity limits, battle counters and a set of float
 * multipliers. Most values sit in Security wrapper fields that callers reach only through matching
 * public properties or accessor methods. Init puts every wrapped value back to its starting number
 * and takes the language from the device. SetLanguage and UpdateSmileCoin apply later changes.
 * Name, ResVer and the two display caps are plain fields that Init leaves alone.
 */
using UnityEngine;
using static Web.Api;
using Garrimex;

/// <summary>
/// 共通ゲームデータ
/// </summary>
public class CommonData
{
    public static string ResVer = "1.0";
    public static string Name = string.Empty;
    public static bool BgmSetting = true;
    public static bool SeSetting = true;
    public static int DeadCount = 0;

    /// <summary>
    /// Display caps: the footer one has nine digits and the detail one has ten. Nothing in this
    /// class applies them.
    /// </summary>
    public static long FOOTER_VALUE_DISP_MAX = 999999999;
    public static long DETAIL_VALUE_DISP_MAX = 9999999999;


    /// <summary>
    /// Set in only two places: Init copies the device language without notifying anyone, and
    /// SetLanguage notifies LanguageManager when the value changes.
    /// </summary>
    public static SystemLanguage Language { get; private set; }

    /// <summary>
    /// Storage for Lv. The same pattern repeats down to use_skill_: each private Security field
    /// backs one public property that reads and writes its Value.
    /// </summary>
    private static SecurityInt lv_ = new SecurityInt(0);
    public static int Lv { get { return lv_.Value; } set { lv_.Value = value; } }

    private static SecurityLong money_ = new SecurityLong(0);
    public static long Money { get { return money_.Value; } set { money_.Value = value; } }

    /// <summary>
    /// The coin balance is kept in three separate buckets (free, paid and ad-earned), each writable
    /// on its own.
    /// </summary>
    private static SecurityUint sx_coin_free_ = new SecurityUint(0);    // simle coin無料分
    public static uint SmileCoinFree { get { return sx_coin_free_.Value; } set { sx_coin_free_.Value = value; } }

    private static SecurityUint sx_coin_pay_ = new SecurityUint(0);     // simle coin有料分
    public static uint SmileCoinPay { get { return sx_coin_pay_.Value; } set { sx_coin_pay_.Value = value; } }

    private static SecurityUint sx_coin_ads_ = new SecurityUint(0);     // simle coin広告分
    public static uint SmileCoinAds { get { return sx_coin_ads_.Value; } set { sx_coin_ads_.Value = value; } }

    /// <summary>
    /// Read-only total of the three buckets, computed on every read; for example, 10 free, 5 paid
    /// and 2 ad coins give 17. To change it, set a bucket or call UpdateSmileCoin.
    /// </summary>
    public static uint SmileCoin { get { return SmileCoinFree + SmileCoinPay + SmileCoinAds; } }

    private static SecurityLong popular_ = new SecurityLong(0);
    public static long Popular { get { return popular_.Value; } set { popular_.Value = value; } }

    private static SecurityInt floor_ = new SecurityInt(0);
    public static int Floor { get { return floor_.Value; } set { floor_.Value = value; } }

    private static SecurityInt skill_crest_ = new SecurityInt(0);
    public static int SkillCrest { get { return skill_crest_.Value; } set { skill_crest_.Value = value; } }

    private static SecurityInt max_skill_crest_ = new SecurityInt(0);
    public static int MaxSkillCrest { get { return max_skill_crest_.Value; } set { max_skill_crest_.Value = value; } }

    private static SecurityInt hero_max_ = new SecurityInt(0);
    public static int HeroMax { get { return hero_max_.Value; } set { hero_max_.Value = value; } }

    private static SecurityInt item_max_ = new SecurityInt(0);
    public static int ItemMax { get { return item_max_.Value; } set { item_max_.Value = value; } }

    private static SecurityInt weapon_max_ = new SecurityInt(0);
    public static int WeaponMax { get { return weapon_max_.Value; } set { weapon_max_.Value = value; } }

    private static SecurityInt kill_ = new SecurityInt(0);
    public static int Kill { get { return kill_.Value; } set { kill_.Value = value; } }

    private static SecurityInt escape_ = new SecurityInt(0);
    public static int Escape { get { return escape_.Value; } set { escape_.Value = value; } }

    private static SecurityInt use_skill_ = new SecurityInt(0);
    public static int UseSkill { get { return use_skill_.Value; } set { use_skill_.Value = value; } }


    // 取得割合系
    private static SecurityFloat[] pow_up_rate_ = new SecurityFloat[9];     // 強化アイテム取得割合
    /// <summary>
    /// These multipliers start at 1.0, the same value Init restores. The quest-complete and skip
    /// rates are the exceptions and start at 0.0.
    /// </summary>
    private static SecurityFloat find_skill_crest_rate_ = new SecurityFloat(1.0f);
    private static SecurityFloat pow_up_cost_rate_ = new SecurityFloat(1.0f);
    private static SecurityFloat game_speed_rate_ = new SecurityFloat(1.0f);
    private static SecurityFloat quest_complete_rate_ = new SecurityFloat(0.0f);
    private static SecurityFloat skip_1frate_ = new SecurityFloat(0.0f);
    private static SecurityFloat item_drop_rate_ = new SecurityFloat(1.0f);
    private static SecurityFloat money_drop_rate_ = new SecurityFloat(1.0f);


    /// <summary>
    /// The job type is cast to int and used directly as the array index, so its value must lie from
    /// 0 to 8 for the nine-slot array.
    /// </summary>
    public static float GetPowUpRate(ID.JOB_TYPE type) { return pow_up_rate_[(int)type].Value; }
    public static void SetPowUpRate(ID.JOB_TYPE type, float value) { pow_up_rate_[(int)type].Value = value; }

    public static float FindSkillCrestRate { get { return find_skill_crest_rate_.Value; } set { find_skill_crest_rate_.Value = value; } }
    public static float PowUpCostRate { get { return pow_up_cost_rate_.Value; } set { pow_up_cost_rate_.Value = value; } }
    public static float GameSpeedRate { get { return game_speed_rate_.Value; } set { game_speed_rate_.Value = value; } }
    public static float QuestCompleteRate { get { return quest_complete_rate_.Value; } set { quest_complete_rate_.Value = value; } }
    public static float Skip1FRate { get { return skip_1frate_.Value; } set { skip_1frate_.Value = value; } }
    public static float ItemDropRate { get { return item_drop_rate_.Value; } set { item_drop_rate_.Value = value; } }
    public static float MoneyDropRate { get { return money_drop_rate_.Value; } set { money_drop_rate_.Value = value; } }


    // 日次データ
    private static SecurityInt kill_skeleton_day_ = new SecurityInt(0);
    private static SecurityInt kill_skeleton_all_ = new SecurityInt(0);
    private static SecurityInt kill_goblin_day_ = new SecurityInt(0);
    private static SecurityInt kill_goblin_all_ = new SecurityInt(0);
    private static SecurityInt escape_day_ = new SecurityInt(0);
    private static SecurityInt escape_all_ = new SecurityInt(0);
    private static SecurityInt use_skill_day_ = new SecurityInt(0);
    private static SecurityInt use_skill_all_ = new SecurityInt(0);
    private static SecurityInt weapon_sell_day_ = new SecurityInt(0);
    private static SecurityInt weapon_sell_all_ = new SecurityInt(0);
    private static SecurityInt hero_lv_up_day_ = new SecurityInt(0);
    private static SecurityInt hero_lv_up_all_ = new SecurityInt(0);

    
    // アイテムによる加算系
    private static SecurityFloat continue_bonus_rate_ = new SecurityFloat(1.0f);    // Floor更新埋め込み効率
    private static SecurityFloat popular_bonus_rate_ = new SecurityFloat(1.0f);     // 人気度獲得効率
    private static SecurityFloat shop_game_speed_rate_ = new SecurityFloat(1.0f);   // 強化屋経過時間効率

    /// <summary>
    /// Item bonus multipliers; each starts at 1.0 and Init restores it to 1.0.
    /// </summary>
    public static float ContinueBonusRate { get { return continue_bonus_rate_.Value; } set { continue_bonus_rate_.Value = value; } }
    public static float PopularBonusRate { get { return popular_bonus_rate_.Value; } set { popular_bonus_rate_.Value = value; } }
    public static float ShopGameSpeedRate { get { return shop_game_speed_rate_.Value; } set { shop_game_speed_rate_.Value = value; } }

    /// <summary>
    /// Smileコインの更新
    /// </summary>
    /// <param name="sx_coin"></param>
    public static void UpdateSmileCoin( ResultSxCoinData sx_coin )
    {
        // Overwrites all three buckets with the result's figures rather than adding to them, so
        // the local balance becomes exactly what the result reports.
        SmileCoinPay = sx_coin.pay;
        SmileCoinAds = sx_coin.ads;
        SmileCoinFree = sx_coin.free;
    }

    public static void SetLanguage( string lang )
    {
        // The string is converted first so the comparison is between SystemLanguage values. Only a
        // real change updates Language and calls LanguageManager.ChangeLanguage, so passing the
        // current language again does nothing.
        var sys_lang = Util.Language.StringToSystemLanguage(lang);
        if (Language != sys_lang )
        {
            Language = sys_lang;
            LanguageManager.ChangeLanguage();
        }
    }

    /// <summary>
    /// Resets the session to its starting state. Sound flags go back to on, every wrapped counter
    /// to 0, the multipliers to 1.0 and the quest-complete and skip rates to 0.0.
    /// </summary>
    public static void Init()
    {
        BgmSetting = true;
        SeSetting = true;
        DeadCount = 0;

        // Assigned directly, so unlike SetLanguage this does not call
        // LanguageManager.ChangeLanguage.
        Language = Application.systemLanguage;

        lv_.Value = 0;
        money_.Value = 0;
        sx_coin_free_.Value = 0;
        sx_coin_pay_.Value = 0;
        sx_coin_ads_.Value = 0;
        popular_.Value = 0;
        floor_.Value = 0;
        skill_crest_.Value = 0;
        max_skill_crest_.Value = 0;
        hero_max_.Value = 0;
        item_max_.Value = 0;
        weapon_max_.Value = 0;
        kill_.Value = 0;
        escape_.Value = 0;
        use_skill_.Value = 0;


        // Walks the whole array and resets each per-job enhancement rate to 1.0.
        for (int i = 0; i < pow_up_rate_.Length; i++) {
            pow_up_rate_[i].Value = 1.0f;
        }

        find_skill_crest_rate_.Value = 1.0f;
        pow_up_cost_rate_.Value = 1.0f;
        game_speed_rate_.Value = 1.0f;
        quest_complete_rate_.Value = 0.0f;
        skip_1frate_.Value = 0.0f;
        item_drop_rate_.Value = 1.0f;
        money_drop_rate_.Value = 1.0f;

        kill_skeleton_day_.Value = 0;
        kill_skeleton_all_.Value = 0;
        kill_goblin_day_.Value = 0;
        kill_goblin_all_.Value = 0;
        escape_day_.Value = 0;
        escape_all_.Value = 0;
        use_skill_day_.Value = 0;
        use_skill_all_.Value = 0;
        weapon_sell_day_.Value = 0;
        weapon_sell_all_.Value = 0;
        hero_lv_up_day_.Value = 0;
        hero_lv_up_all_.Value = 0;

        continue_bonus_rate_.Value = 1.0f;
        popular_bonus_rate_.Value = 1.0f;
        shop_game_speed_rate_.Value = 1.0f;

    }

    public static void OnDestroy()
    {

    }
}
