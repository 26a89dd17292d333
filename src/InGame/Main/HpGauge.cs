/*
 * Draws an HP bar as two filled rectangles in the current draw layer, centred on (x, y): the
 * full-size background first, then the remaining-HP bar over it from the same left edge. Init and
 * Destroy have nothing to set up or free.
 */
using Garrimex;

/// <summary>
/// ＨＰゲージ (今の描画レイヤーに四角形で描く)
/// </summary>
public static class HpGauge
{
    private const float WIDTH = 120.0f;     // ゲージの幅
    private const float HEIGHT = 12.0f;     // ゲージの高さ

    private static readonly ColorEx BACK_COLOR = (ColorEx)0x202020C0u;     // 背景 (暗い)
    private static readonly ColorEx BAR_COLOR = (ColorEx)0x40E040FFu;      // 残りＨＰ

    /// <summary>初期化 (図形で描くので用意するものはない)</summary>
    public static void Init()
    {
    }

    /// <summary>終了</summary>
    public static void Destroy()
    {
    }

    /// <summary>
    /// 表示 (x, y はゲージの中心)
    /// </summary>
    public static void Disp(float x, float y, int hp, int hp_max)
    {
        float left = x - WIDTH * 0.5f;
        float bottom = y - HEIGHT * 0.5f;
        // The fraction is clamped to 0..1 and is 0 when hp_max is 0 or less, so the bar never
        // overflows its background. For example, hp 30 of 120 gives 0.25, a 30-wide bar; a
        // fraction of 0 skips the second rectangle.
        float rate = (hp_max > 0) ? UnityEngine.Mathf.Clamp01((float)hp / hp_max) : 0.0f;

        Fig.Square.Disp(new Rect(left, bottom, WIDTH, HEIGHT), BACK_COLOR);
        if (rate > 0.0f) {
            Fig.Square.Disp(new Rect(left, bottom, WIDTH * rate, HEIGHT), BAR_COLOR);
        }
    }
}
