using UnityEngine;

/// <summary>
/// ゴーレム
/// </summary>
public class Golem : Unique
{
    //--------------------------------
    // 生成／削除
    public Golem()
    {
    }
}
