// Part of the stand-in for the game's API server: the answer of every API,
// computed from the request, the user's state and the game's tables (data/tables).
// Where the tables say nothing, these simple rules hold:
// - A new account: King Leon (HRO_K001) and the rank-0 base heroes HRO_W001, HRO_M001 at lv 1, each holding the
//   lowest-rank weapon of its first weapon type; 5 of each of those weapons' level-up items and the evolution
//   items the heroes need; 10000 gold, 100 popularity, 100 free Smile coins; floor 1, 3 skill crests at most;
//   a welcome mail with 50 free coins (30 days) and a news mail.
// - Guild lv = 1 + the quests cleared (daily ones not counted); caps: heroes 10 + (lv - 1), items and weapons 20 + 2 (lv - 1).
// - Coins are spent free first, then ad coins, then paid ones; an owl ad gives 5 ad coins.
// - A floor has 3 to 6 enemies (3 + ((floor - 1) % 10) / 3) picked from the non-boss enemies whose Rank <= (floor - 1) / 10;
//   every 10th floor ends with a boss (the bosses by Rank: floor 10 the first, floor 20 the second, later floors the last).
//   Enemy lv = floor; its weapon is any weapon whose Rank <= (floor - 1) / 10 at lv = floor; its drop is drawn by Weight
//   from its Drop class (bosses: DropBoss) among the rows with MinFloor <= floor. return_bonus = floor * 10.
// - Defeat sends the party back min(6, floor - 1) floors; defeat and return to 1F restore every hero (full hp, no escape).
// - The summon list: 3 different base heroes of GachaType 0 for gold and 1 of GachaType 1 for coins; it may be renewed
//   for free 60 minutes after it was made (at once for OriginInitial UnitListUpdate coins).
// - Random shop heroes come from the base heroes of GachaType 0 and 1, random shop weapons from every weapon.
// - Daily quests cleared on an earlier day are accepted again (count 0) at login.
// - A shop item is sold while its limit lasts and its price can be paid; else shop/buy grants nothing.
// - Pay-shop products are the shop rows with cost type -1 (real money); their store id is "com.example.bravetobe." + label.
// - Every purchase receipt is refused (ERROR_API): there is no billing service behind this server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using static Web.Api;

public partial class ApiServer
{
    const int OWL_COINS = 5;
    const int SUMMON_LIST_SECONDS = 60 * 60;
    const int MAIL_LIMIT_DAYS = 30;
    const string PRODUCT_PREFIX = "com.example.bravetobe.";

    // ID.SHOP_MODE
    const int SPM_SXCOIN = 1, SPM_SPEED = 2, SPM_COIN_A = 3, SPM_COIN_B = 4, SPM_HERO_A = 5, SPM_HERO_B = 6,
        SPM_WEAPON_A = 7, SPM_WEAPON_B = 8, SPM_POPULARUY = 9;
    // ID.COST_TYPE
    const int COST_REAL = -1, COST_MONEY = 0, COST_SXCOIN = 1, COST_SXCOIN_PAY = 2;
    // ShopEffect.System の効果番号
    const int EFFECT_STAR = 1, EFFECT_WINGS = 2;
    // クエストの状態
    const int QUEST_DISABLE = 0, QUEST_ENABLE = 1, QUEST_WAITING = 2, QUEST_CLEARED = 3;

    Tables tables_;

    partial void Register()
    {
        tables_ = Tables.Load(Tables.DefaultDir(settings_.BuildDir));
        On("user/create", false, Create);
        On("user/login", true, Login);
        On("user/signal_hack", true, SignalHack);
        On("data_save/save", true, DataSave);
        On("floor/get_enemy_list", true, GetEnemyList);
        On("floor/defeat", true, Defeat);
        On("floor/return_1f", true, Return1F);
        On("quest/start", true, QuestStart);
        On("quest/end", true, QuestEnd);
        On("quest/skip", true, QuestSkip);
        On("hero/lv_up", true, HeroLvUp);
        On("hero/rank_up", true, HeroRankUp);
        On("hero/hero_return", true, HeroReturn);
        On("item/sell", true, ItemSell);
        On("weapon/equip", true, WeaponEquip);
        On("weapon/lv_up", true, WeaponLvUp);
        On("weapon/sell", true, WeaponSell);
        On("summon/get_summon_list", true, GetSummonList);
        On("summon/update_summon_list", true, UpdateSummonList);
        On("summon/update_summon_list_soon", true, UpdateSummonListSoon);
        On("summon/summon", true, Summon);
        On("shop/get_shop_list", true, GetShopList);
        On("shop/get_pay_shop_list", true, GetPayShopList);
        On("shop/pay_sales_condition", true, PaySalesCondition);
        On("shop/buy", true, ShopBuy);
        On("purchase/purchase_google", true, PurchaseGoogle);
        On("mail/get_mail_list", true, GetMailList);
        On("mail/read", true, ReadMail);
        On("mail/get_mail_reward", true, GetMailReward);
        On("ad_movie/check_ad_play", true, CheckAdPlay);
        On("ad_movie/play_ad_movie", true, PlayAdMovie);
        On("ad_movie/end_ad_movie", true, EndAdMovie);
    }

    static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    // クエストの時間は端末のタイマーと同じく秒より細かく数える
    static double Clock => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;

    // 受注中のクエストの残り秒 (切り上げ: 端末が先に終わりを見せないように)
    static int SecondsLeft(UserQuest q) => (int)Math.Ceiling(Math.Max(0, q.EndAt - Clock));

    static string Today => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    static T Body<T>(string body) where T : new() => JsonUtility.FromJson<T>(body) ?? new T();

    static string ToJson(object o) => JsonUtility.ToJson(o);

    // ---------------------------------------------------------------- requests

    [Serializable] class CreateReq { public string smile_id; public string duid; public string model; public string os; public string idfa; }
    [Serializable] class IdReq { public int id; }
    [Serializable] class TypeReq { public int type; }
    [Serializable] class LabelReq { public string label; public string product_id; }
    [Serializable] class QuestReq { public string quest; }
    [Serializable] class FloorReq { public int floor; public int bonus; public QuestCountSendData[] quest_datas; }
    [Serializable] class SaveReq { public string[] floor_datas; public string[] hero_datas; public int floor; public int skill; public string msec; }
    [Serializable] class FloorDropReq { public int floor; public string[] drops; public int[] drop_local_ids; public int money; }
    [Serializable] class HeroUnsentReq { public int id; public int hp; public int escape; public int sort; }
    [Serializable] class LvUpReq { public int id; public int local_id; public int up_lv; public int popular; }
    [Serializable] class ItemSellReq { public string item; public int num; }
    [Serializable] class WeaponReq { public int weapon_id; public string weapon_label; public int hero_id; }
    [Serializable] class AdReq { public int type; public int state; public string item; public int owl; }

    // ---------------------------------------------------------------- user

    string Create(User none, string body)
    {
        var req = Body<CreateReq>(body);
        // 引き継ぎ: 既に結びついている Smile ID はそのアカウントを返す
        var user = State.FindBySmileId(req.smile_id) ?? NewUser(req);
        return ToJson(new Web.ApiCreate.ResultData { hash = user.Hash });
    }

    User NewUser(CreateReq req)
    {
        int serial = State.NextId++;
        string smile = req.smile_id ?? "";
        var u = new User
        {
            Serial = serial,
            SmileId = smile,
            Duid = req.duid, Model = req.model, Os = req.os, Idfa = req.idfa,
            CreatedAt = Now,
            Money = 10000,
            Popular = 100,
            CoinFree = 100,
            Floor = 1,
            SkillCrestMax = 3,
            Lang = State.Issued.TryGetValue(smile, out var lang) && lang != "" ? lang : "English",
        };
        u.Hash = serial.ToString("x8") + Fnv(smile + "/" + req.duid + "/" + serial).ToString("x16");
        u.Rand = Fnv(smile + "/" + serial) | 1;
        State.Issued.Remove(smile);

        foreach (var label in new[] { "HRO_K001", "HRO_W001", "HRO_M001" })
        {
            var hero = AddHero(u, label);
            var origin = tables_.Hero[label];
            var weapon_row = tables_.Weapon.Rows.Where(w => w.I("Type") == origin.I("Equip1")).OrderBy(w => w.I("Rank")).FirstOrDefault();
            if (weapon_row != null)
            {
                var weapon = AddWeapon(u, weapon_row.Label, 0);
                Equip(u, weapon, hero);
                AddItem(u, weapon_row.S("LvUpItem"), 5);
            }
            AddItem(u, origin.S("RevItem"), origin.I("RevItemNum"));
        }
        foreach (var row in tables_.Quest.Rows)
            u.Quests.Add(new UserQuest { Label = row.Label, State = QUEST_DISABLE });
        OpenQuests(u);
        UpdateLv(u);
        foreach (var row in ShopRows())
            u.ShopLimits[row.Label] = row.I("Limit");
        NewSummonList(u);

        u.Mails.Add(new UserMail
        {
            Id = u.NextMailId++, Type = 2, State = 1, ReceivedAt = Now, LimitDays = MAIL_LIMIT_DAYS,
            TitleJa = "ようこそ！", TitleEn = "Welcome!",
            TextJa = "ギルドへようこそ。スマイルコイン50枚をお届けします。", TextEn = "Welcome to the guild. Here are 50 Smile Coins.",
            RewardType = 0, Reward = "SXCOIN", RewardNum = 50, RewardIcon = "IC_SXCOIN",
        });
        u.Mails.Add(new UserMail
        {
            Id = u.NextMailId++, Type = 1, State = 1, ReceivedAt = Now,
            TitleJa = "お知らせ", TitleEn = "News",
            TextJa = "塔の新しい階が開きました。", TextEn = "New floors of the tower are open.",
        });
        State.Users[u.Hash] = u;
        return u;
    }

    string Login(User u, string body)
    {
        u.LoginAt = Now;
        // デイリーは日が変わるとまた受注中になる
        foreach (var q in u.Quests)
        {
            if (q.State == QUEST_CLEARED && QuestType(q.Label) == "QTYP_0200" && q.ClearedDay != Today)
            {
                q.State = QUEST_WAITING;
                q.Count = 0;
            }
        }
        u.ShopEffects.RemoveAll(e => e.EndAt <= Now);
        var result = new Web.ApiLogin.ResultData
        {
            name = u.Name,
            lv = u.Lv,
            money = u.Money.ToString(CultureInfo.InvariantCulture),
            popular = u.Popular.ToString(CultureInfo.InvariantCulture),
            skill_crest = u.SkillCrest,
            skill_crest_max = u.SkillCrestMax,
            floor = u.Floor,
            hero_max = u.HeroMax,
            item_max = u.ItemMax,
            weapon_max = u.WeaponMax,
            sx_coin = Coins(u),
            unit = u.Heroes.Select(h => Unit(u, h)).ToArray(),
            weapon = u.Weapons.Select(WeaponOf).ToArray(),
            item = u.Items.Where(i => i.Value > 0).Select(i => ItemOf(i.Key, i.Value)).ToArray(),
            quest = u.Quests.Select(q => new Web.ApiLogin.ResultQuestData
            {
                id = tables_.Quest.IndexOf(q.Label) + 1,
                label = q.Label,
                time = q.State == QUEST_WAITING ? SecondsLeft(q) : 0,
                state = q.State,
                count = q.Count,
            }).ToArray(),
            shop = new Web.ApiGetShopList.ResultData { list = ShopList(u) },
            pay_shop = new Web.ApiGetPayShopList.ResultData { list = PayShopList() },
            shop_effect = u.ShopEffects.Select(e => new ResultShopEffectData { mode = e.Mode, rate = e.Rate, time = (int)(e.EndAt - Now) }).ToArray(),
            summon = SummonList<Web.ApiGetSummonList.ResultData>(u),
            bgm = u.Bgm,
            se = u.Se,
            lang = u.Lang,
            logout_time_bonus = "0",
        };
        return ToJson(result);
    }

    string SignalHack(User u, string body)
    {
        u.Hacks.Add(new HackReport { Type = Body<TypeReq>(body).type, At = Now });
        return "{}";
    }

    // ---------------------------------------------------------------- data_save

    string DataSave(User u, string body)
    {
        var req = Body<SaveReq>(body);
        var weapons = new List<ResultWeaponData>();
        foreach (var text in req.floor_datas ?? new string[0])
        {
            var fd = Body<FloorDropReq>(text);
            u.Money += fd.money;
            var drops = fd.drops ?? new string[0];
            for (int i = 0; i < drops.Length; i++)
            {
                var drop = tables_.DropItem[drops[i]];
                if (drop == null) continue;
                if (drop.I("Type") == 0)
                {
                    AddItem(u, drop.S("Item"), 1);
                }
                else
                {
                    int local_id = fd.drop_local_ids != null && i < fd.drop_local_ids.Length ? fd.drop_local_ids[i] : 0;
                    weapons.Add(WeaponOf(AddWeapon(u, drop.S("Item"), local_id)));
                }
            }
        }
        foreach (var text in req.hero_datas ?? new string[0])
        {
            var hd = Body<HeroUnsentReq>(text);
            var hero = FindHero(u, hd.id);
            if (hero == null) continue;
            hero.Hp = hd.hp;
            hero.EscapeFloor = hd.escape;
            hero.SortId = hd.sort;
        }
        if (req.floor > 0) u.Floor = req.floor;
        u.SkillCrest = req.skill;
        return ToJson(new Web.ApiUnsendData.ResultData
        {
            state = weapons.Count > 0 ? 1 : 0,
            drops = new Web.ApiUnsendData.ResultDropData { weapons = weapons.ToArray() },
        });
    }

    // ---------------------------------------------------------------- floor

    string GetEnemyList(User u, string body)
    {
        var req = Body<FloorReq>(body);
        var counts = ApplyQuestCounts(u, req.quest_datas);
        return ToJson(new Web.ApiGetEnemyList.ResultData { floor_enemys = Area(u, req.floor), quest_datas = counts });
    }

    string Defeat(User u, string body)
    {
        var req = Body<FloorReq>(body);
        var counts = ApplyQuestCounts(u, req.quest_datas);
        int floor = Math.Max(1, req.floor);
        int back = Math.Min(6, floor - 1);
        u.Floor = floor - back;
        RestoreHeroes(u);
        return ToJson(new Web.ApiDefeat.ResultData
        {
            unit_list = u.Heroes.Select(h => Unit(u, h)).ToArray(),
            floor_data = Area(u, u.Floor),
            floor = u.Floor,
            back = back,
            quest_datas = counts,
        });
    }

    string Return1F(User u, string body)
    {
        var req = Body<FloorReq>(body);
        var counts = ApplyQuestCounts(u, req.quest_datas);
        u.Popular += req.bonus;
        u.Floor = 1;
        RestoreHeroes(u);
        return ToJson(new Web.ApiReturn1F.ResultData
        {
            unit = u.Heroes.Select(h => Unit(u, h)).ToArray(),
            floor_data = Area(u, 1),
            quest_datas = counts,
        });
    }

    void RestoreHeroes(User u)
    {
        foreach (var h in u.Heroes)
        {
            h.Hp = h.MaxHp;
            h.EscapeFloor = 0;
        }
    }

    // 指定の階を含む 10 階分
    Web.ApiGetEnemyList.ResultEnemyFloorData[] Area(User u, int floor)
    {
        int start = (Math.Max(1, floor) - 1) / 10 * 10 + 1;
        return Enumerable.Range(start, 10).Select(f => MakeFloor(u, f)).ToArray();
    }

    Web.ApiGetEnemyList.ResultEnemyFloorData MakeFloor(User u, int floor)
    {
        int area = (floor - 1) / 10;
        int count = 3 + (floor - 1) % 10 / 3;
        bool boss_floor = floor % 10 == 0;
        var pool = tables_.Enemy.Rows.Where(e => e.I("IsBoss") == 0 && e.I("Rank") <= area).ToList();
        if (pool.Count == 0) pool = tables_.Enemy.Rows.Where(e => e.I("IsBoss") == 0).ToList();
        var bosses = tables_.Enemy.Rows.Where(e => e.I("IsBoss") == 1).OrderBy(e => e.I("Rank")).ToList();
        var weapons = tables_.Weapon.Rows.Where(w => w.I("Rank") <= area).ToList();

        var enemys = new List<Web.ApiGetEnemyList.ResultEnemyData>();
        for (int i = 0; i < count; i++)
        {
            var row = boss_floor && i == count - 1 && bosses.Count > 0
                ? bosses[Math.Min(floor / 10 - 1, bosses.Count - 1)]
                : pool[Roll(u, pool.Count)];
            bool boss = row.I("IsBoss") == 1;
            enemys.Add(new Web.ApiGetEnemyList.ResultEnemyData
            {
                label = row.Label,
                lv = floor,
                weapon = weapons.Count > 0 ? weapons[Roll(u, weapons.Count)].Label : "",
                drop = DrawDrop(u, boss ? row.S("DropBoss") : row.S("Drop"), floor),
                weapon_lv = floor,
            });
        }
        return new Web.ApiGetEnemyList.ResultEnemyFloorData { enemys = enemys.ToArray(), return_bonus = floor * 10, floor = floor };
    }

    string DrawDrop(User u, string drop_class, int floor)
    {
        var rows = tables_.DropItem.Rows.Where(d => d.S("DropClass") == drop_class && d.I("MinFloor") <= floor && d.I("Weight") > 0).ToList();
        int total = rows.Sum(d => d.I("Weight"));
        if (total <= 0) return "";
        int r = Roll(u, total);
        foreach (var d in rows)
        {
            r -= d.I("Weight");
            if (r < 0) return d.Label;
        }
        return rows[rows.Count - 1].Label;
    }

    // ---------------------------------------------------------------- quest

    string QuestType(string label) => tables_.Quest[label]?.S("Type") ?? "";

    bool IsCountQuest(string label) => QuestType(label) == "QTYP_0200" || QuestType(label) == "QTYP_0300";

    // OriginQuest の opt1 / opt2 (JobLabel が職業・箱の名前の型では opt1 は使わない)
    int QuestOpt1(string label) => int.TryParse(tables_.Quest[label]?.S("JobLabel"), out int v) ? v : 0;

    int QuestOpt2(string label) => int.TryParse(tables_.Quest[label]?.S("Param"), out int v) ? v : 0;

    UserQuest FindQuest(User u, string label) => u.Quests.FirstOrDefault(q => q.Label == label);

    ResultQuestCountData[] ApplyQuestCounts(User u, QuestCountSendData[] datas)
    {
        var labels = new List<string>();
        foreach (var d in datas ?? new QuestCountSendData[0])
        {
            var q = FindQuest(u, d.label);
            if (q == null) continue;
            if (q.State == QUEST_WAITING) q.Count += d.count;
            labels.Add(q.Label);
        }
        foreach (var q in u.Quests)
            if (q.State == QUEST_WAITING && IsCountQuest(q.Label) && !labels.Contains(q.Label)) labels.Add(q.Label);
        return labels.Select(l => new ResultQuestCountData { label = l, count = FindQuest(u, l).Count }).ToArray();
    }

    string QuestStart(User u, string body)
    {
        var q = FindQuest(u, Body<QuestReq>(body).quest);
        var row = tables_.Quest[q?.Label];
        int time = row != null ? row.I("Time") * 60 : 0;
        if (q != null && q.State == QUEST_ENABLE)
        {
            u.Money -= row.I("Cost");
            q.State = QUEST_WAITING;
            q.EndAt = Clock + time;
        }
        else if (q != null && q.State == QUEST_WAITING)
        {
            time = SecondsLeft(q);
        }
        return ToJson(new Web.ApiQuestStart.ResultData { time = time });
    }

    string QuestEnd(User u, string body)
    {
        var q = FindQuest(u, Body<QuestReq>(body).quest);
        var result = new Web.ApiQuestEnd.ResultData { open = new string[0] };
        if (q != null && q.State == QUEST_WAITING)
        {
            bool end;
            if (IsCountQuest(q.Label))
            {
                end = q.Count >= QuestOpt1(q.Label);
            }
            else
            {
                // クライアントは残り秒を切り捨てて、クエスト完了率の分を引いて見せる
                float left = (float)(q.EndAt - Clock) - CompleteRate(u) * tables_.Quest[q.Label].I("Time") * 60;
                end = left < 1f;
                result.time = SecondsLeft(q);
            }
            if (end)
            {
                result.end = 1;
                result.time = 0;
                result.open = ClearQuest(u, q);
            }
        }
        result.lv = u.Lv;
        result.sx_coin = Coins(u);
        result.hero_max = u.HeroMax;
        result.item_max = u.ItemMax;
        result.weapon_max = u.WeaponMax;
        return ToJson(result);
    }

    string QuestSkip(User u, string body)
    {
        var q = FindQuest(u, Body<QuestReq>(body).quest);
        string[] open = new string[0];
        if (q != null && q.State == QUEST_WAITING)
        {
            SpendCoins(u, (uint)tables_.InitialValue("QuestFinish"));
            open = ClearQuest(u, q);
        }
        return ToJson(new Web.ApiQuestSkip.ResultData
        {
            lv = u.Lv,
            sx_coin = Coins(u),
            open = open,
            hero_max = u.HeroMax,
            item_max = u.ItemMax,
            weapon_max = u.WeaponMax,
        });
    }

    // クリアして効果を入れ、新しく開いたクエストを返す
    string[] ClearQuest(User u, UserQuest q)
    {
        q.State = QUEST_CLEARED;
        q.EndAt = 0;
        q.ClearedDay = Today;
        switch (QuestType(q.Label))
        {
            case "QTYP_0100": u.Popular += QuestOpt2(q.Label); break;
            case "QTYP_0012": u.SkillCrestMax = Math.Max(u.SkillCrestMax, QuestOpt1(q.Label)); break;
        }
        UpdateLv(u);
        return OpenQuests(u);
    }

    // 前提クエストがクリア済みになったクエストを開く (デイリー・チャレンジは受注中にする)
    string[] OpenQuests(User u)
    {
        var opened = new List<string>();
        bool Done(string pre) => pre == "" || pre == "NONE" || FindQuest(u, pre)?.State == QUEST_CLEARED;
        foreach (var q in u.Quests)
        {
            var row = tables_.Quest[q.Label];
            if (q.State != QUEST_DISABLE || !Done(row.S("PreQuest1")) || !Done(row.S("PreQuest2"))) continue;
            q.State = IsCountQuest(q.Label) ? QUEST_WAITING : QUEST_ENABLE;
            q.Count = 0;
            opened.Add(q.Label);
        }
        return opened.ToArray();
    }

    void UpdateLv(User u)
    {
        u.Lv = 1 + u.Quests.Count(q => q.State == QUEST_CLEARED && QuestType(q.Label) != "QTYP_0200");
        u.HeroMax = 10 + (u.Lv - 1);
        u.ItemMax = 20 + 2 * (u.Lv - 1);
        u.WeaponMax = 20 + 2 * (u.Lv - 1);
    }

    // QuestEffect: QTYP_0008 クエスト完了率, QTYP_0011 強化費用
    float CompleteRate(User u) => u.Quests.Where(q => q.State == QUEST_CLEARED && QuestType(q.Label) == "QTYP_0008")
        .Select(q => QuestOpt1(q.Label) * 0.01f).DefaultIfEmpty(0f).Max();

    float CostRate(User u) => u.Quests.Where(q => q.State == QUEST_CLEARED && QuestType(q.Label) == "QTYP_0011")
        .Select(q => 1f - QuestOpt1(q.Label) * 0.01f).DefaultIfEmpty(1f).Min();

    // ---------------------------------------------------------------- hero

    UserHero FindHero(User u, int id) => u.Heroes.FirstOrDefault(h => h.Id == id);

    UserHero AddHero(User u, string label)
    {
        var hero = new UserHero { Id = u.NextHeroId++, Label = label, Lv = 1 };
        hero.MaxHp = hero.Hp = GameCalc.HpCalc(tables_.Hero[label].I("HpBase"), hero.Lv);
        hero.SortId = u.Heroes.Count == 0 ? 0 : u.Heroes.Max(h => h.SortId) + 1;
        u.Heroes.Add(hero);
        return hero;
    }

    ResultUnitData Unit(User u, UserHero h) => new ResultUnitData
    {
        id = h.Id,
        label = h.Label,
        rank = tables_.Hero[h.Label].I("Rank"),
        lv = h.Lv,
        weapon_id = h.WeaponId,
        max_hp = h.MaxHp,
        hp = h.Hp,
        sort_id = h.SortId,
        escape_floor = h.EscapeFloor,
    };

    void SetMaxHp(UserHero h)
    {
        int max = GameCalc.HpCalc(tables_.Hero[h.Label].I("HpBase"), h.Lv);
        h.Hp = Math.Max(0, h.Hp + max - h.MaxHp);
        h.MaxHp = max;
    }

    string HeroLvUp(User u, string body)
    {
        var req = Body<LvUpReq>(body);
        var h = FindHero(u, req.id);
        if (h != null && req.up_lv > 0)
        {
            // GameCalc.HeroLvUpCost
            float a = h.Lv, b = h.Lv + req.up_lv;
            long cost = (long)(((b * (b + 1) * (2 * b + 1)) - (a * (a + 1) * (2 * a + 1))) / 18.0f + 9 * (b - a) + 0.5f);
            u.Money -= (long)(cost * CostRate(u));
            h.Lv += req.up_lv;
            SetMaxHp(h);
        }
        return ToJson(new Web.ApiHeroLvUp.ResultData { hero = h != null ? Unit(u, h) : null });
    }

    string HeroRankUp(User u, string body)
    {
        var h = FindHero(u, Body<IdReq>(body).id);
        var origin = tables_.Hero[h?.Label];
        if (origin != null && tables_.Hero[origin.S("RevHero")] != null)
        {
            AddItem(u, origin.S("RevItem"), -origin.I("RevItemNum"));
            u.Popular -= origin.I("RevPoint");
            h.Label = origin.S("RevHero");
            SetMaxHp(h);
        }
        return ToJson(new Web.ApiHeroRankUp.ResultData { hero = h != null ? Unit(u, h) : null });
    }

    string HeroReturn(User u, string body)
    {
        var req = Body<LvUpReq>(body);
        var h = FindHero(u, req.id);
        if (h != null)
        {
            var w = FindWeapon(u, h.WeaponId);
            if (w != null) w.HeroId = -1;
            u.Heroes.Remove(h);
            u.Popular += req.popular;
        }
        return "{}";
    }

    // ---------------------------------------------------------------- item / weapon

    void AddItem(User u, string label, int num)
    {
        if (tables_.Item[label] == null || num == 0) return;
        u.Items.TryGetValue(label, out int have);
        u.Items[label] = Math.Max(0, have + num);
    }

    ResultItemData ItemOf(string label, int count) => new ResultItemData { id = tables_.Item.IndexOf(label) + 1, label = label, count = count };

    string ItemSell(User u, string body)
    {
        var req = Body<ItemSellReq>(body);
        var row = tables_.Item[req.item];
        if (row != null && req.num > 0)
        {
            u.Items.TryGetValue(req.item, out int have);
            int num = Math.Min(have, req.num);
            AddItem(u, req.item, -num);
            u.Money += (long)row.I("SellPrice") * num;
        }
        return "{}";
    }

    UserWeapon FindWeapon(User u, int server_id) => server_id > 0 ? u.Weapons.FirstOrDefault(w => w.ServerId == server_id) : null;

    UserWeapon AddWeapon(User u, string label, int local_id)
    {
        var w = new UserWeapon { ServerId = u.NextWeaponId++, LocalId = local_id, Label = label, Lv = 1 };
        u.Weapons.Add(w);
        return w;
    }

    static ResultWeaponData WeaponOf(UserWeapon w) => new ResultWeaponData
    {
        server_id = w.ServerId,
        local_id = w.LocalId,
        label = w.Label,
        lv = w.Lv,
        equip_hero_id = w.HeroId,
    };

    void Equip(User u, UserWeapon w, UserHero h)
    {
        var old_hero = u.Heroes.FirstOrDefault(x => x.Id == w.HeroId);
        if (old_hero != null) old_hero.WeaponId = -1;
        var old_weapon = FindWeapon(u, h.WeaponId);
        if (old_weapon != null) old_weapon.HeroId = -1;
        h.WeaponId = w.ServerId;
        w.HeroId = h.Id;
    }

    string WeaponEquip(User u, string body)
    {
        var req = Body<WeaponReq>(body);
        var w = FindWeapon(u, req.weapon_id);
        var h = FindHero(u, req.hero_id);
        if (w != null && h != null) Equip(u, w, h);
        return ToJson(new Web.ApiWeaponEquip.ResultData { hero = req.hero_id, weapon = req.weapon_id });
    }

    string WeaponLvUp(User u, string body)
    {
        var req = Body<LvUpReq>(body);
        var w = FindWeapon(u, req.id) ?? u.Weapons.FirstOrDefault(x => req.local_id > 0 && x.LocalId == req.local_id);
        if (w != null && req.up_lv > 0)
        {
            // GameCalc.WeaponLvUpCost, 強化アイテムは 1 Lv に 1 個
            float a = w.Lv, b = w.Lv + req.up_lv;
            long cost = (long)((b * (b + 1) * (2 * b + 1) - a * (a + 1) * (2 * a + 1)) + 9 * (b - a) + 0.5f);
            u.Money -= (long)(cost * CostRate(u));
            AddItem(u, tables_.Weapon[w.Label]?.S("LvUpItem"), -req.up_lv);
            w.Lv += req.up_lv;
        }
        return ToJson(new Web.ApiWeaponLvUp.ResultData { weapon = w != null ? WeaponOf(w) : null });
    }

    string WeaponSell(User u, string body)
    {
        var w = FindWeapon(u, Body<WeaponReq>(body).weapon_id);
        if (w != null)
        {
            var h = u.Heroes.FirstOrDefault(x => x.Id == w.HeroId);
            if (h != null) h.WeaponId = -1;
            u.Weapons.Remove(w);
            u.Money += tables_.Weapon[w.Label]?.I("SellPrice") ?? 0;
        }
        return "{}";
    }

    // ---------------------------------------------------------------- summon

    // 進化先として出てこない勇者 (=基本形)
    List<TableRow> BaseHeroes(params int[] gacha_types) => tables_.Hero.Rows
        .Where(h => gacha_types.Contains(h.I("GachaType")) && !tables_.Hero.Rows.Any(o => o.S("RevHero") == h.Label))
        .ToList();

    void NewSummonList(User u)
    {
        u.Summons.Clear();
        var normal = BaseHeroes(0);
        for (int i = 0; i < 3 && normal.Count > 0; i++)
        {
            var row = normal[Roll(u, normal.Count)];
            normal.Remove(row);
            u.Summons.Add(new UserSummon { Id = u.NextSummonId++, Label = row.Label, SxCoin = 0 });
        }
        var rare = BaseHeroes(1);
        if (rare.Count > 0)
            u.Summons.Add(new UserSummon { Id = u.NextSummonId++, Label = rare[Roll(u, rare.Count)].Label, SxCoin = 1 });
        u.SummonUpdateAt = Now + SUMMON_LIST_SECONDS;
    }

    T SummonList<T>(User u) where T : ResultSummonData, new() => new T
    {
        list = u.Summons.Select(s => new ResultSummonListData { id = s.Id, label = s.Label, sx_coin = s.SxCoin, summoned = s.Summoned }).ToArray(),
        update = (int)Math.Max(0, u.SummonUpdateAt - Now),
    };

    string GetSummonList(User u, string body) => ToJson(SummonList<Web.ApiGetSummonList.ResultData>(u));

    string UpdateSummonList(User u, string body)
    {
        int success = 0;
        if (Now >= u.SummonUpdateAt)
        {
            NewSummonList(u);
            success = 1;
        }
        var result = SummonList<Web.ApiSummonListUpdate.ResultData>(u);
        result.success = success;
        return ToJson(result);
    }

    string UpdateSummonListSoon(User u, string body)
    {
        SpendCoins(u, (uint)tables_.InitialValue("UnitListUpdate"));
        NewSummonList(u);
        var result = SummonList<Web.ApiSummonListUpdateSoon.ResultData>(u);
        result.sx_coin = Coins(u);
        return ToJson(result);
    }

    string Summon(User u, string body)
    {
        var s = u.Summons.FirstOrDefault(x => x.Id == Body<IdReq>(body).id);
        var result = new Web.ApiSummon.ResultData();
        if (s != null)
        {
            var origin = tables_.Hero[s.Label];
            if (s.SxCoin == 1) SpendCoins(u, (uint)origin.I("Charge"));
            else u.Money -= origin.I("Cost");
            s.Summoned = 1;
            result.hero = Unit(u, AddHero(u, s.Label));
        }
        result.sx_coin = Coins(u);
        return ToJson(result);
    }

    // ---------------------------------------------------------------- shop

    IEnumerable<TableRow> ShopRows() => tables_.Shop.Rows.Where(r => r.I("Enable") == 1
        && (r.I("IsDisplay") == 1 || r.I("CostType") == COST_REAL || r.Label.StartsWith("OTHER_SHP", StringComparison.Ordinal)));

    ResultShopData[] ShopList(User u) => ShopRows()
        .Select(r => new ResultShopData { label = r.Label, limit = u.ShopLimits.TryGetValue(r.Label, out int n) ? n : r.I("Limit") })
        .ToArray();

    ResultPayShopData[] PayShopList() => tables_.Shop.Rows.Where(r => r.I("Enable") == 1 && r.I("CostType") == COST_REAL)
        .Select(r => new ResultPayShopData
        {
            id = tables_.Shop.IndexOf(r.Label) + 1,
            label = r.Label,
            product_id = PRODUCT_PREFIX + r.Label.ToLowerInvariant(),
            start_at = "",
            end_at = "",
        })
        .ToArray();

    string GetShopList(User u, string body) => ToJson(new Web.ApiGetShopList.ResultData { list = ShopList(u) });

    string GetPayShopList(User u, string body) => ToJson(new Web.ApiGetPayShopList.ResultData { list = PayShopList() });

    // 課金の販売条件で付く品: 課金を受け付けないので、いつも何もない
    string PaySalesCondition(User u, string body) => JsonParts.Obj(("sx_coin", Coins(u)), ("items", new object[0])).Text;

    int LimitLeft(User u, TableRow row) => u.ShopLimits.TryGetValue(row.Label, out int n) ? n : row.I("Limit");

    // 回数が残っていて代金が払えるときだけ売る
    bool CanBuy(User u, TableRow row)
    {
        if (row.I("Limit") > 0 && LimitLeft(u, row) <= 0) return false;
        switch (row.I("CostType"))
        {
            case COST_MONEY: return u.Money >= row.I("Cost");
            case COST_SXCOIN: return (long)u.CoinFree + u.CoinAds + u.CoinPay >= row.I("Cost");
            case COST_SXCOIN_PAY: return u.CoinPay >= row.I("Cost");
        }
        return true;
    }

    string ShopBuy(User u, string body)
    {
        var row = tables_.Shop[Body<LabelReq>(body).label];
        var items = new List<object>();
        if (row != null && row.I("CostType") != COST_REAL && CanBuy(u, row))
        {
            switch (row.I("CostType"))
            {
                case COST_MONEY: u.Money -= row.I("Cost"); break;
                case COST_SXCOIN: SpendCoins(u, (uint)row.I("Cost")); break;
                case COST_SXCOIN_PAY: u.CoinPay -= Math.Min(u.CoinPay, (uint)row.I("Cost")); break;
            }
            if (row.I("Limit") > 0) u.ShopLimits[row.Label] = LimitLeft(u, row) - 1;
            var item = Grant(u, row, false);
            if (item != null) items.Add(item);
        }
        return JsonParts.Obj(("sx_coin", Coins(u)), ("items", items)).Text;
    }

    // ショップの品を渡して ResultBuyItemData の形で返す。
    // shop/buy はお金以外の品に "money":"" を入れる (PremiumTab は money != "" をお金とみる)。
    // 広告 (ResultAdsItemData) は無い項目を書かない (Ads は label != null, money != null で判定する)。Smile コインは sx_coin に残高を書く。
    JsonParts.Raw Grant(User u, TableRow row, bool ads)
    {
        string not_money = ads ? null : "";
        switch (row.I("ItemMode1"))
        {
            case SPM_SXCOIN when ads:
                u.CoinAds += (uint)row.I("Opt1A");
                return JsonParts.Obj(("sx_coin", Coins(u)));
            case SPM_HERO_A:
            case SPM_HERO_B:
                {
                    string label = row.I("ItemMode1") == SPM_HERO_B ? row.S("Opt1A") : RandomOf(u, BaseHeroes(0, 1)).Label;
                    return JsonParts.Obj(("hero", Unit(u, AddHero(u, label))), ("money", not_money));
                }
            case SPM_WEAPON_A:
            case SPM_WEAPON_B:
                {
                    string label = row.I("ItemMode1") == SPM_WEAPON_B ? row.S("Opt1A") : RandomOf(u, tables_.Weapon.Rows).Label;
                    return JsonParts.Obj(("weapon", WeaponOf(AddWeapon(u, label, 0))), ("money", not_money));
                }
            case SPM_COIN_A:
            case SPM_COIN_B:
                {
                    long money = ads ? ShopMoneyAds(u) : ShopMoney(u);
                    u.Money += money;
                    return JsonParts.Obj(("money", money.ToString(CultureInfo.InvariantCulture)));
                }
            case SPM_SPEED:
            case SPM_POPULARUY:
                {
                    var effect = new ResultShopEffectData
                    {
                        mode = row.I("ItemMode1") == SPM_SPEED ? EFFECT_WINGS : EFFECT_STAR,
                        rate = row.I("Opt1A"),
                        time = row.I("Opt1B") * 60,
                    };
                    u.ShopEffects.RemoveAll(e => e.Mode == effect.mode || e.EndAt <= Now);
                    u.ShopEffects.Add(new UserEffect { Mode = effect.mode, Rate = effect.rate, EndAt = Now + effect.time });
                    return JsonParts.Obj(("money", not_money), ("item", effect));
                }
            default:
                return null;
        }
    }

    // GameCalc.GetShopMoney
    long ShopMoney(User u) => tables_.InitialValue("PayMoneyCalcBase") * (long)(10.0f * (u.Floor / 10.0f));

    // GameCalc.GetShopMoneyADS
    long ShopMoneyAds(User u)
    {
        long money = ((long)u.Floor * u.Floor / tables_.InitialValue("ShopADSFactorSub") + tables_.InitialValue("ShopADSFactorAdd")) * 100;
        return Math.Min(money, 100000000);
    }

    // 課金のレシートは受け付けない: 課金サービスがないので、コインは増やさずに API エラーで返す
    string PurchaseGoogle(User u, string body)
    {
        throw new ApiError(ERROR_API, "purchase refused");
    }

    // ---------------------------------------------------------------- coins

    static ResultSxCoinData Coins(User u) => new ResultSxCoinData { pay = u.CoinPay, ads = u.CoinAds, free = u.CoinFree };

    static void SpendCoins(User u, uint n)
    {
        uint take = Math.Min(n, u.CoinFree);
        u.CoinFree -= take;
        n -= take;
        take = Math.Min(n, u.CoinAds);
        u.CoinAds -= take;
        n -= take;
        u.CoinPay -= Math.Min(n, u.CoinPay);
    }

    // ---------------------------------------------------------------- mail

    Web.ApiGetMailList.ResultMailListData MailOf(User u, UserMail m)
    {
        bool ja = u.Lang == "Japanese";
        return new Web.ApiGetMailList.ResultMailListData
        {
            id = m.Id,
            mail_type = m.Type,
            state = m.State,
            title = ja ? m.TitleJa : m.TitleEn,
            text = ja ? m.TextJa : m.TextEn,
            reward_type = m.RewardType,
            reward = m.Reward,
            reward_num = m.RewardNum,
            reward_icon = m.RewardIcon,
            received_at = DateTimeOffset.FromUnixTimeSeconds(m.ReceivedAt).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
            limit = Math.Max(0, MailDaysLeft(m)),
        };
    }

    static int MailDaysLeft(UserMail m) => m.LimitDays - (int)((Now - m.ReceivedAt) / 86400);

    string GetMailList(User u, string body)
    {
        foreach (var m in u.Mails)
            if (m.State == 0) m.State = 1;
        return ToJson(new Web.ApiGetMailList.ResultData { mail_list = u.Mails.Select(m => MailOf(u, m)).ToArray() });
    }

    string ReadMail(User u, string body)
    {
        var m = u.Mails.FirstOrDefault(x => x.Id == Body<IdReq>(body).id);
        if (m != null && m.State <= 1) m.State = 2;
        return ToJson(new Web.ApiReadMail.ResultData { id = m?.Id ?? 0, state = m?.State ?? 0 });
    }

    // 報酬: 武器・勇者の配列は本当にその報酬のときだけ書く、item はいつも書く (MailTab は item.label を見る)
    string GetMailReward(User u, string body)
    {
        var m = u.Mails.FirstOrDefault(x => x.Id == Body<IdReq>(body).id);
        int success;
        object item = JsonParts.Obj();
        object weapons = null;
        object heroes = null;
        if (m == null || m.Type != 2) success = 4;          // FAILED
        else if (m.State == 3) success = 1;                 // COMPLETED
        else if (MailDaysLeft(m) < 0) success = 3;          // EXPIRED
        else
        {
            success = 0;
            switch (m.RewardType)
            {
                case 0: u.CoinFree += (uint)m.RewardNum; break;
                case 1: u.CoinPay += (uint)m.RewardNum; break;
                case 2: u.Money += m.RewardNum; break;
                case 3: u.Popular += m.RewardNum; break;
                case 4:
                    AddItem(u, m.Reward, m.RewardNum);
                    item = ItemOf(m.Reward, u.Items.TryGetValue(m.Reward, out int n) ? n : 0);
                    break;
                case 5:
                    weapons = Enumerable.Range(0, m.RewardNum).Select(i => WeaponOf(AddWeapon(u, m.Reward, 0))).ToArray();
                    break;
                case 6:
                    heroes = Enumerable.Range(0, m.RewardNum).Select(i => Unit(u, AddHero(u, m.Reward))).ToArray();
                    break;
            }
            m.State = 3;
        }
        return JsonParts.Obj(
            ("success", success),
            ("id", m?.Id ?? 0),
            ("state", m?.State ?? 0),
            ("sx_coin", Coins(u)),
            ("money", u.Money),
            ("popular", u.Popular),
            ("weapon", weapons),
            ("item", item),
            ("hero", heroes)).Text;
    }

    // ---------------------------------------------------------------- ads

    string CheckAdPlay(User u, string body) => ToJson(new Web.ApiCheckAdsMovie.ResultData { type = u.AdPlaying != null ? 1 : 0 });

    string PlayAdMovie(User u, string body)
    {
        var req = Body<AdReq>(body);
        var row = tables_.Shop[req.item];
        int success = req.owl == 1 || (row != null && (row.I("Limit") <= 0 || LimitLeft(u, row) > 0)) ? 1 : 0;
        if (success == 1) u.AdPlaying = req.owl == 1 ? "owl" : row.Label;
        return ToJson(new Web.ApiPlayAdMovie.ResultData { success = success });
    }

    string EndAdMovie(User u, string body)
    {
        var req = Body<AdReq>(body);
        u.AdPlaying = null;
        var items = new List<object>();
        int state = 0;
        if (req.state == 1 && req.owl == 1)
        {
            u.CoinAds += OWL_COINS;
            state = 1;
        }
        else if (req.state == 1)
        {
            var row = tables_.Shop[req.item];
            if (row != null && (row.I("Limit") <= 0 || LimitLeft(u, row) > 0))
            {
                if (row.I("Limit") > 0) u.ShopLimits[row.Label] = LimitLeft(u, row) - 1;
                var item = Grant(u, row, true);
                if (item != null) items.Add(item);
                state = 1;
            }
        }
        return JsonParts.Obj(("state", state), ("items", items), ("sx_coin", Coins(u))).Text;
    }

    // ---------------------------------------------------------------- random

    // 利用者ごとの乱数 (xorshift64): 同じ操作の並びは同じ結果になる
    static int Roll(User u, int n)
    {
        ulong x = u.Rand == 0 ? 88172645463325252UL : u.Rand;
        x ^= x << 13;
        x ^= x >> 7;
        x ^= x << 17;
        u.Rand = x;
        return n <= 0 ? 0 : (int)(x % (ulong)n);
    }

    static TableRow RandomOf(User u, List<TableRow> rows) => rows[Roll(u, rows.Count)];

    static ulong Fnv(string s)
    {
        ulong h = 14695981039346656037UL;
        foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
        {
            h *= 1099511628211UL;
            h ^= b;
        }
        return h;
    }
}

// Answers whose keys must be left out when empty (JsonUtility writes every field, and an empty object reads as a thing).
static class JsonParts
{
    public sealed class Raw
    {
        public readonly string Text;

        public Raw(string text)
        {
            Text = text;
        }
    }

    // null の値は書かない
    public static Raw Obj(params (string key, object value)[] members)
    {
        var sb = new StringBuilder("{");
        foreach (var (key, value) in members)
        {
            if (value == null) continue;
            if (sb.Length > 1) sb.Append(',');
            sb.Append(Str(key)).Append(':').Append(Value(value));
        }
        return new Raw(sb.Append('}').ToString());
    }

    static string Value(object v)
    {
        switch (v)
        {
            case Raw r: return r.Text;
            case string s: return Str(s);
            case bool b: return b ? "true" : "false";
            case int or long or uint or ulong: return Convert.ToString(v, CultureInfo.InvariantCulture);
            case IEnumerable e: return "[" + string.Join(",", e.Cast<object>().Select(Value)) + "]";
            default: return JsonUtility.ToJson(v);
        }
    }

    static string Str(string s)
    {
        var sb = new StringBuilder("\"");
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                    else sb.Append(c);
                    break;
            }
        }
        return sb.Append('"').ToString();
    }
}
