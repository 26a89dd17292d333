/*
 * Holds localised "revived on floor N" strings for floors 1 to 6, rebuilt whenever the language
 * changes.
 */
using UnityEngine;

/*! @ingroup FluffyPack
    @addtogroup Main
    @{
*/

/// <summary>メイン文字列管理関数</summary>
public static class MainText
{
    /// <summary>≪復活した仲間・配列≫</summary>
    static string[] revival_floor_;

    /// <summary>≪復活した仲間・取得≫</summary>
    /// <param name="floor">///1~6</param>
    public static string GetRevivalFloor(int floor)
    {
        // floor is 1-based. Init or ChangeLanguage must have run first, and a floor outside 1 to 6
        // throws.
        return revival_floor_[floor - 1];
    }

    /// <summary>≪メイン文字列・初期化≫</summary>
    public static void Init()
    {
        ChangeLanguage();
    }

    /// <summary>メイン文字列・終了</summary>
    public static void OnDestroy()
    {

    }

    /// <summary>≪言語変更≫</summary>
    public static void ChangeLanguage()
    {
        revival_floor_ = new string[6];
        for (int i = 0; i < revival_floor_.Length; i++)
        {
            // Each entry joins the revival prefix, the floor number i+1 and the floor suffix.
            revival_floor_[i] = OriginSysText.GetData("OG_HERO_REVIVAL").Text + (i+1).ToString() + OriginSysText.GetData("OG_COM_FLOOR").Text;
        }
    }
}
