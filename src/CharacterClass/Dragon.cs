using UnityEngine;

/// <summary>
/// ドラゴン
/// </summary>
public class Dragon : Unique
{
    //--------------------------------
    // 生成 / 削除
    public Dragon()
    {
    }
}
