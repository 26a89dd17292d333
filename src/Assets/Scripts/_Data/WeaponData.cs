/*
 * Tracks the player's weapons in two dictionaries: one keyed by server id for weapons the server
 * has confirmed, and one keyed by local id for freshly dropped weapons that have no server id yet.
 * A drop is added locally with a temporary id from GetTempId. When the server answers, UpdateDrop
 * or the server-form AddWeapon moves the same object into the server dictionary and out of the
 * local one. GetList and Count merge both dictionaries, while GetData searches confirmed weapons
 * only.
 */
using System.Collections.Generic;
using Web;

public class WeaponData {

    private SecurityInt lv_ = new SecurityInt(0);

    private static Dictionary<int, WeaponData> server_dic_;
    private static Dictionary<int, WeaponData> local_dic_;

    public OriginWeapon Origin { get; private set; }

    public HeroData Hero { get; set; }

    /// <summary>
    /// Uses the server id when it is set and the local id otherwise, so a drop awaiting
    /// confirmation has ServerId 0 and reports its LocalId.
    /// </summary>
    public int Id { get { return (ServerId != 0) ? ServerId : LocalId; } }

    public string Label { get; private set; }

    public int ServerId { get; private set; }

    public int LocalId { get; private set; }

    public int Lv { get { return lv_.Value; } set { lv_.Value = value; } }

    public int Power
    {
        get { return GameCalc.WeaponPowerCalc(this); }
    }
    public string Name
    {
        get { return Origin.Name; }
    }
    public Id.Atlas Icon
    {
        get { return Origin.Icon; }
    }



    public static WeaponData AddWeapon(int server_id, int local_id, string label, int level = 1, bool drop = false)
    {
        WeaponData new_weapon_data = null;

        //ドロップした武器
        if (drop)
        {
            new_weapon_data = new WeaponData();
            // Drops go only into the local dictionary, keyed by local_id.
            local_dic_.Add(local_id, new_weapon_data);
        }
        else
        {
            //便宜上、仮のサーバーIDで追加しているか
            //追加しているならデータを使い回す
            if (local_dic_.TryGetValue(local_id, out new_weapon_data))
            {
                server_dic_.Add(server_id, new_weapon_data);
                local_dic_.Remove(local_id);
            }
            else
            {
                new_weapon_data = new WeaponData();
                server_dic_.Add(server_id, new_weapon_data);
            }
        }

        // The fields are written after registration in every branch, so a reused drop takes the
        // server's id, label and level.
        new_weapon_data.LocalId = local_id;
        new_weapon_data.ServerId = server_id;
        new_weapon_data.Label = label;
        new_weapon_data.Lv = level;

        new_weapon_data.Origin = OriginWeapon.GetData(label);

        return new_weapon_data;
    }

    public static WeaponData AddWeapon(string label)
    {
        // Creates a new drop with server id 0, the next free temporary id and level 1.
        return AddWeapon(0, GetTempId(), label, 1, true);
    }


    public static WeaponData AddWeapon(Api.ResultWeaponData result_weapon_data)
    {
        //必要なデータ
        int server_id = result_weapon_data.server_id;
        int local_id = result_weapon_data.local_id;
        string label = result_weapon_data.label;
        int level = result_weapon_data.lv;

        return AddWeapon(server_id, local_id, label, level);
    }

    public static void UpdateDrop(Api.ResultWeaponData result_weapon_data)
    {
        //必要なデータ
        int server_id = result_weapon_data.server_id;
        int local_id = result_weapon_data.local_id;
        int level = result_weapon_data.lv;

        //データ取得
        WeaponData data = null;
        // Finds the pending drop by comparing each stored weapon's LocalId instead of using a key
        // lookup.
        foreach (var pair in local_dic_)
        {
            if (pair.Value.LocalId == local_id)
            {
                data = pair.Value;
                break;
            }
        }

        //上書き
        data.Lv = level;
        data.ServerId = server_id;

        //各ディクショナリに適切な値を代入
        server_dic_.Add(server_id, data);

        // Removing the local entry after adding to server_dic_ moves the weapon, so CreateList
        // lists it only once.
        local_dic_.Remove(local_id);
    }

    //所持武器情報の更新
    public static void UpdateWeapon(Api.ResultWeaponData result_weapon_data)
    {
        //必要なデータ
        int server_id = result_weapon_data.server_id;
        string label = result_weapon_data.label;
        int level = result_weapon_data.lv;

        //データ取得
        WeaponData data;
        // Only confirmed weapons are updated here; the weapon is found by server id and keeps its
        // local id.
        server_dic_.TryGetValue(server_id, out data);

        //上書き
        data.Label = label;
        data.Lv = level;
    }

    public static WeaponData CreateEnemyWeapon(OriginWeapon origin, int level)
    {
        // The weapon is added to neither dictionary, so it never appears in GetList, Count or
        // GetData.
        return new WeaponData() { ServerId = 0, LocalId = 0, Label = origin.Label, Lv = level, Origin = origin };
    }

    public static WeaponData GetData(int id)
    {
        // Returns null for an unknown id and for weapons still pending, since only server ids are
        // searched.
        WeaponData data = null;

        //サーバーIDから持っている武器を検索
        server_dic_.TryGetValue(id, out data);

        return data;
    }

    public static List<WeaponData> GetList()
    {
        return CreateList();
    }

    public static int Count()
    {
        return CreateList().Count;
    }

    /// <summary>
    /// 武器データのリストを作る（サーバーIDを持つものと持たないものを含める）
    /// </summary>
    /// <returns></returns>
    private static List<WeaponData> CreateList()
    {
        // Builds a fresh list on each call, with confirmed weapons first and pending drops after
        // them; when both are empty it returns an empty list, not null.
        List<WeaponData> list = null;

        //サーバーから所持している武器
        if (server_dic_.Count > 0)
        {
            list = new List<WeaponData>(server_dic_.Values);
        }

        //ドロップしたばかりの武器
        if (local_dic_.Count > 0)
        {
            List<WeaponData> drop_list = new List<WeaponData>(local_dic_.Values);

            if (list == null)
            {
                list = drop_list;
            }
            else
            {
                list.AddRange(drop_list);
            }
        }

        if (list == null)
        {
            list = new List<WeaponData>();
        }

        return list;
    }

    /// <summary>
    /// 武器を消去（強化合成の素材として使用した際に使用する）
    /// </summary>
    /// <param name="remove_weapon">消したい武器</param>
    public static void Remove(WeaponData remove_weapon)
    {
        //サーバーから取得したデータから消去
        if (remove_weapon.ServerId > 0)
        {
            // A positive ServerId selects the server dictionary; a zero or negative ServerId
            // removes the weapon from the local dictionary by its local id.
            server_dic_.Remove(remove_weapon.ServerId);
        }
        else
        {
            local_dic_.Remove(remove_weapon.LocalId);
        }
    }


    public void LevelUp(int count)
    {
        // Goes through the Lv property, so the new level is stored in the SecurityInt field.
        Lv += count;
    }


    public static void Init()
    {
        server_dic_ = new Dictionary<int, WeaponData>();
        local_dic_ = new Dictionary<int, WeaponData>();
    }

    public static void OnDestroy()
    {
        if (server_dic_ != null)
            server_dic_.Clear();
        server_dic_ = null;

        if (local_dic_ != null)
            local_dic_.Clear();
        local_dic_ = null;
    }

    /// <summary>
    /// Returns one more than the largest LocalId held in either dictionary, including the local ids
    /// kept by confirmed weapons, so a new temporary id exceeds every id on record. With pending
    /// ids 3 and 5 and a confirmed weapon holding local id 7, it returns 8; with no weapons at all
    /// it returns 1.
    /// </summary>
    private static int GetTempId()
    {
        int local_max = 0;
        foreach(var pair in local_dic_)
        {
            if(pair.Value.LocalId > local_max)
            {
                local_max = pair.Value.LocalId;
            }
        }

        int server_max = 0;
        foreach(var pair in server_dic_)
        {
            if(pair.Value.LocalId > server_max)
            {
                server_max = pair.Value.LocalId;
            }
        }

        if (local_max == 0 && server_max == 0) return 1;
        if(local_max > server_max)
        {
            return local_max + 1;
        }
        else
        {
            return server_max + 1;
        }
    }
}
