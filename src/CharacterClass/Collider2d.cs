/*
 * Describes one box relative to an owning SpineObject, optionally treated as a triangle, and tests
 * it for overlap with another collider. The Set overloads and SetBody fill the local box from
 * explicit numbers, a skill effect record, a weapon record or the owner's size. Hit adds each
 * owner's WorldPos at test time, so a collider follows its owner without being set again. For
 * triangles, SetParam also stores an apex and a normal component, which Hit uses once the boxes
 * overlap.
 */
using UnityEngine;

/// <summary>
/// 衝突判定
/// </summary>
public class Collider2d
{
    // 位置（中央下端を基準(0.0f)、左(-1.0f),右(1.0f),下(-1.0f),上(1.0f)とする）
    private float x_;
    private float y_;

    // サイズ（配置前提なので、座標がマイナスになる可能性がある）
    private float w_;
    private float h_;

    /// <summary>
    /// These three are filled only for triangles, by SetParam, and are read only while fig_ is 1.
    /// </summary>
    private float tx_;      // 頂点ｘ座標
    private float ty_;      // 頂点ｙ座標
    private float nx_;      // 法線ベクトル

    // 当たり判定の精度
    private int fig_;

    // 当たり判定の端の位置
    public float Point { get; private set; }

    //--------------------------------

    public Collider2d(SpineObject owner)
    {
        owner_ = owner;
    }

    /// <summary>
    /// 当たり判定の設定
    /// </summary>
    /// <param name="x">座標ｘ（中央下端を基準(0.0f)、左(-1.0f),右(1.0f)とする）</param>
    /// <param name="y">座標ｙ（中央下端を基準(0.0f)、下(-1.0f),上(1.0f)とする）</param>
    /// <param name="w">幅</param>
    /// <param name="h">高さ</param>
    public void Set(float x, float y, float w, float h)
    {
        fig_ = 0;
        // x and y give the box centre, so the stored corner is half the size away: Set(0, 0, 100,
        // 40) stores x_ -50 and y_ -20.
        x_ = x - w * 0.5f;
        y_ = y - h * 0.5f;
        w_ = w;
        h_ = h;

        // Point is the right edge when the box starts at or to the right of the owner's origin,
        // and the left edge otherwise.
        Point = ((x_ >= 0.0f) ? x_ + w_ : x_);
    }

    /// <summary>
    /// 必殺用の設定
    /// </summary>
    /// <param name="skill_effect">必殺スタイル定義</param>
    public void Set(OriginSkillEffect skill_effect)
    {
        SetParam(skill_effect.Front, skill_effect.Fig, skill_effect.Width, skill_effect.Height);
    }

    /// <summary>
    /// 装備武器の設定
    /// </summary>
    /// <param name="weapon">武器定義</param>
    public void Set(OriginWeapon weapon)
    {
        if (weapon != null) {
            // 装備している武器の攻撃判定枠を設定する
            SetParam(weapon.Front, weapon.Fig, weapon.Width, weapon.Height);
        } else {
            // 武器を装備していない場合は、本体サイズの矩形を正面に置く
            fig_ = 0;
            // With no weapon, an owner-sized box is placed just in front: with Size 100 and Front
            // 1 it spans x 50 to 150, next to the body box at -50 to 50; with Front -1 it spans
            // -150 to -50.
            x_ = owner_.Size * owner_.Front - (owner_.SizeHalf);
            y_ = owner_.CenterY - owner_.SizeHalf;
            w_ = owner_.Size;
            h_ = owner_.Size;
            Point = ((x_ >= 0.0f) ? x_ + w_ : x_);
        }
    }

    /// <summary>
    /// 胴体の当たり判定
    /// </summary>
    public void SetBody()
    {
        fig_ = 0;
        // The box is centred on the owner horizontally, so for a positive Size Point is always the
        // left edge, -SizeHalf.
        x_ = -owner_.SizeHalf;
        y_ = owner_.CenterY - owner_.SizeHalf;
        w_ = owner_.Size;
        h_ = owner_.Size;

        Point = ((x_ >= 0.0f) ? x_ + w_ : x_);
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    /// <param name="b">当たり判定されるオブジェクトのクラス</param>
    public bool Hit(Collider2d b)
    {
        // (xa,ya)-(wa,ha)
        // (xb,yb)-(wb,hb)
        float l1, r1, l2, r2;

        // ｘ座標

        // 自分
        l1 = x_ + owner_.WorldPos.x;
        // The horizontal test comes first; the comparisons are strict, so boxes that only touch at
        // an edge still count as overlapping.
        r1 = l1 + w_;

        // 相手
        l2 = b.x_ + b.owner_.WorldPos.x;
        r2 = l2 + b.w_;
        if (r2 < l1 || r1 < l2) {
            // 当たっていない
            return false;
        }

        float t1, t2;   // ｙ座標
        float b1, b2;   // ｙ座標

        // ｙ座標

        // 自分
        t1 = y_ + owner_.WorldPos.y;
        b1 = t1 + h_;

        // 相手
        t2 = b.y_ + b.owner_.WorldPos.y;
        b2 = t2 + b.h_;

        // 精度番号の性質を使う
        // 0 = 四角同士
        // 1 = 自分が三角
        // 2 = 相手が三角
        // 3 = 三角同士
        int fig_num = fig_ + (b.fig_ << 1);
        // fig_num packs both shapes: 0 for two boxes, 1 when only this collider is a triangle, 2
        // when only b is, and 3 when both are. With 3, this collider is used as the triangle and b
        // as the box.
        if (fig_num == 0) {
            // 四角同士の判定
            return ((t1 <= b2) && (t2 <= b1));
        }

        // 四角・三角の判定
        if ((b2 < t1) || (b1 < t2)) {
            // 当たっていない
            return false;
        }

        //--------------------------------
        // 三角の中に矩形が、座標が被っているか判定
        Collider2d triangle;

        // When only b is a triangle, this collider's box is copied into the l2/r2/t2/b2 slots, so
        // the code below always tests the box in those slots against triangle.
        if (fig_num == 0x02) {
            // 相手が三角だったので、自分を矩形として扱う
            l2 = l1;
            r2 = r1;
            t2 = t1;
            b2 = b1;
            triangle = b;
        } else {
            // 分かりやすいように
            triangle = this;
        }

        // 三角ｙ座標(頂点）
        float triangle_y = triangle.ty_ + triangle.owner_.WorldPos.y;   // 三角ｙ座標

        // A box whose vertical range contains the apex height is counted as a hit without the
        // corner tests.
        if (triangle_y >= t2 && triangle_y <= b2) {
            // 三角の頂点が矩形の高さ内
            return true;
        }

        //--------------------------------
        // 三角に対して四角の各項点が内外判定
        float nx = triangle.nx_;   // 法線ベクトル
        // The edge normal is (nx, ny). nx comes from SetParam as -h/2 times Front, and ny is the
        // triangle's width, negated when the box lies below the apex, so the test uses the slanted
        // edge on the box's side.
        float ny = (t2 >= triangle_y) ? triangle.w_ : -triangle.w_;

        // 頂点ｘ座標
        float triangle_x = triangle.tx_ + triangle.owner_.WorldPos.x;

        // A box corner whose offset from the apex has a negative dot product with that normal
        // counts as a hit; if none of the four corners does, there is no hit.
        if (((l2 - triangle_x) * nx + (t2 - triangle_y) * ny) < 0) {
            return true;
        }
        if (((l2 - triangle_x) * nx + (b2 - triangle_y) * ny) < 0) {
            return true;
        }
        if (((r2 - triangle_x) * nx + (t2 - triangle_y) * ny) < 0) {
            return true;
        }
        if (((r2 - triangle_x) * nx + (b2 - triangle_y) * ny) < 0) {
            return true;
        }

        // 当たっていない
        return false;
    }

    /// <summary>
    /// 座標通りの四角を表示
    /// </summary>
    [System.Diagnostics.Conditional ("SX_DEBUG")]
    public void Disp(Garrimex.ColorEx col, bool add_ingame_y=true)
    {
        // キャラターのワールド座標
        var pos = owner_.WorldPos + SpineManager.Camera;
        if (add_ingame_y == true) {
            // 必殺エフェクトなど戦闘画面全体を網羅してたりするものには必要
            pos.y += Config.IN_GAME_CAMERA_Y;
        }
        // A triangle is drawn as its box with two corners moved to the apex height, and Front
        // selects which pair.
        if (fig_ == 0) {
            Garrimex.Fig.Square.Disp(new Garrimex.Rect(pos.x + x_, pos.y + y_, w_, h_), col);
        } else {
            var p4 = new Garrimex.Position4(pos.x + x_, pos.y + y_, w_, h_);
            if (owner_.Front > 0f) {
                p4.Y0 = p4.Y3 = pos.y + ty_;
            } else {
                p4.Y1 = p4.Y2 = pos.y + ty_;
            }
            Garrimex.Fig.Square.Disp(ref p4, col);
        }
    }

    /// <summary>
    /// 衝突判定の情報を表示
    /// </summary>
    [System.Diagnostics.Conditional("SX_DEBUG")]
    public void Log()
    {
    }

    // 所有者(当たり判定と表示を追従させる為)
    private SpineObject owner_;

    //--------------------------------

    /// <summary>
    /// 当たり判定の設定
    /// </summary>
    /// <param name="front">正面判定</param>
    /// <param name="fig">精度(0=矩形、1=三角)</param>
    /// <param name="w">サイズｘ（現在座標を中心に、倍率によりサイズが変動 (0.0f=無し,2.0f=２倍)）</param>
    /// <param name="h">サイズｙ（現在座標を中心に、倍率によりサイズが変動 (0.0f=無し,2.0f=２倍)）</param>
    private void SetParam(float front, int fig, float w, float h)
    {
        // w and h are multiples of the owner's Size, and front shifts the box forward. Example:
        // front 0.5, w 1 and Size 100 give x_ 50 and w_ 100 for Front 1, and x_ -150 for Front -1,
        // a mirror image.
        x_ = ((front + (w * 0.5f)) * owner_.Size * owner_.Front) - (w * 0.5f * owner_.Size);
        w_ = w * owner_.Size;
        h_ = h * owner_.Size;

        // The box is centred vertically on the owner's CenterY.
        y_ = owner_.CenterY - (h_ * 0.5f);

        Point = ((x_ >= 0.0f) ? x_ + w_ : x_);

        if (fig == 0) {
            // 矩形
            fig_ = 0;
        } else {
            // 三角
            fig_ = 1;
            // The apex sits front times Size ahead of the owner at CenterY, and nx_ changes sign
            // with Front so the slanted edges mirror with the owner.
            tx_ = front * owner_.Size * owner_.Front;
            ty_ = owner_.CenterY;
            nx_ = -h_ * 0.5f * owner_.Front;
        }
    }
}
