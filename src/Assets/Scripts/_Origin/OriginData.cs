/*
 * Loads and releases the static origin tables. Init calls each table's Init in a fixed sequence,
 * and OnDestroy calls each table's OnDestroy in that same sequence, not in reverse. BYTES_HEADER
 * is the byte offset where the table readers start, after the fixed file header.
 */
using UnityEngine;
using Garrimex;

public class OriginData {

    /// <summary>
    /// Table loaders such as OriginBgm set reader.Pos to this value before reading the record
    /// count, so changing it shifts every such read.
    /// </summary>
    public const int BYTES_HEADER = 8;

    public static void Init()
    {
        // Runtime data looks records up in these tables, for example QuestData.AddData in
        // OriginQuest and SummonListData.AddData in OriginHero, so this must run before that data
        // is added.
        OriginIcon.Init();
        OriginElement.Init();
        OriginSkillEffect.Init();
        OriginSkill.Init();
        OriginItem.Init();
        OriginDropClass.Init();
        OriginDropItem.Init();
        OriginWeaponType.Init();
        OriginWeapon.Init();
        OriginEnemyType.Init();
        OriginEnemy.Init();
        OriginHeroClass.Init();
        OriginHero.Init();
        OriginQuest.Init();
        OriginSysText.Init();
        OriginBgBattle.Init();
        OriginBattleStageEffect.Init();
        OriginSe.Init();
        OriginBgm.Init();
        OriginInformation.Init();
        OriginShop.Init();
        OriginShopTab.Init();
        OriginInitial.Init();
        OriginMotion.Init();
        OriginEvent.Init();
    }

    public static void OnDestroy()
    {
        OriginIcon.OnDestroy();
        OriginElement.OnDestroy();
        OriginSkillEffect.OnDestroy();
        OriginSkill.OnDestroy();
        OriginItem.OnDestroy();
        OriginDropClass.OnDestroy();
        OriginDropItem.OnDestroy();
        OriginWeaponType.OnDestroy();
        OriginWeapon.OnDestroy();
        OriginEnemyType.OnDestroy();
        OriginEnemy.OnDestroy();
        OriginHeroClass.OnDestroy();
        OriginHero.OnDestroy();
        OriginQuest.OnDestroy();
        OriginSysText.OnDestroy();
        OriginBgBattle.OnDestroy();
        OriginBattleStageEffect.OnDestroy();
        OriginSe.OnDestroy();
        OriginBgm.OnDestroy();
        OriginInformation.OnDestroy();
        OriginShop.OnDestroy();
        OriginShopTab.OnDestroy();
        OriginInitial.OnDestroy();
        OriginMotion.OnDestroy();
        OriginEvent.OnDestroy();
    }

    public static void ChangeLanguage()
    {

    }
}
