/*
 * An enemy built with the UNIQUE_CHARA_SIZE size that skips the battle-start motion, so once play
 * begins it passes from START_POS through BATTLE_START to IDLE on consecutive frames.
 */
using UnityEngine;

/// <summary>
/// 特別な敵
/// </summary>
public class Unique : CharacterEnemy
{
    //--------------------------------

    // 生成 / 削除
    public Unique() : base(Config.UNIQUE_CHARA_SIZE)
    {
    }

    // 戦闘開始モーション
    protected override void MotionBattleStart()
    {
        //--------------------------------
        // 戦闘開始のモーションを使わないのでオーバーライドしている
    }

    // 戦闘開始
    protected override bool UpdateBattleStart()
    {
        return true;
    }
}
