/*
 * Names the single value 0 for one text element.
 */
using UnityEngine;

public class AeItemOver
{

    public const int ITEMOVER_TEXT = 0;//数量アイテム残りが0でアイテム使用時モトメルダイアログボタンに表示
}
