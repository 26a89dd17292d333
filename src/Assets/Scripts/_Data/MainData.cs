/*
 * Starts and tears down the runtime data tables in one place. Init creates each table's empty
 * collections, and OnDestroy releases them in exactly the reverse order of Init.
 */
using UnityEngine;


public static class MainData
{
    public static void Init()
    {
        BgData.Init();
        EnemyData.Init();
        FloorData.Init();
        HeroData.Init();
        ItemData.Init();
        PayShopData.Init();
        QuestData.Init();
        MailData.Init();
        ShopData.Init();
        SummonListData.Init();
        WeaponData.Init();
    }

    public static void OnDestroy()
    {
        WeaponData.OnDestroy();
        SummonListData.OnDestroy();
        ShopData.OnDestroy();
        MailData.OnDestroy();
        QuestData.OnDestroy();
        PayShopData.OnDestroy();
        ItemData.OnDestroy();
        HeroData.OnDestroy();
        FloorData.OnDestroy();
        EnemyData.OnDestroy();
        BgData.OnDestroy();
    }
}
