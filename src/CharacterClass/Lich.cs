/*
 * A Lich enemy that replaces the weapon attachment with one of two fixed Spine attachments, chosen
 * by whether its enemy record is a boss.
 */
using UnityEngine;

/// <summary>
/// リッチ
/// </summary>
public class Lich : Unique
{
    //--------------------------------
    private string[] lich_attaches_ = new string[]{
        "WPI_SC_A",  //通常敵
        "WPI_SC_B",  //ボス
    };

    //--------------------------------
    // 生成 / 削除
    public Lich()
    {
    }

    /// <summary>
    /// Spine用武器の変更
    /// </summary>
    protected override void AttachWeapon()
    {
        // Ignores Chara.Weapon and attach_, so the attachment is set again on every SetWeapon
        // call.
        if (Enemy.Origin.IsBoss) {
            //ボス
            spine_.SetAttachment(lich_attaches_[1], lich_attaches_[1]);
        } else {
            //通常敵
            spine_.SetAttachment(lich_attaches_[0], lich_attaches_[0]);
        }
    }

}
