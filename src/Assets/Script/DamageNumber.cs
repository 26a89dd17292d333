/*
 * Represents one floating damage or heal number plus its hit particle effect, reused by
 * DamageManager through the public Next and Prev links. The constructor loads the number atlas and
 * builds the effect object once. Start fills in the digits, places the number and effect at the
 * character and plays the particles. Disp advances the timer, raises and fades the number, and
 * after one second stops the effect and sets IsEnd. Destroy deletes the effect object and leaves
 * the links alone.
 */
using UnityEngine;

public class DamageNumber
{
    public DamageNumber Next;
    public DamageNumber Prev;


    // Widthのサイズ
    private const float W = 32;
    // Heightのサイズ
    private const float H = 32;

    private const float SPEED = 150.0f;

    private const byte BYTE_MAX = 255;

    private Garrimex.Atlas atlas_;

    private float x_;
    private float y_;
    private float time_;
    private Garrimex.ColorEx col_;
    private int digit_;
    private int[] img_ = new int[32];

    //エフェクト関連
    private GameObject effect_;
    private ParticleSystem[] particle_list_;

    public DamageNumber()
    {
        atlas_ = Loader.Atlas.Load(Id.Atlas.GAUGEBAR);

        x_ = 0;
        y_ = 0;

        var prefab = Loader.Prefab.Load(Id.Prefab.EFFECT_HIT_EFFECT);
        effect_ = prefab.GetObject();

        Garrimex.UnityEx.SetParent(effect_, SpineManager.RootObject);
        particle_list_ = effect_.GetComponentsInChildren<ParticleSystem>();

        foreach (var particle in particle_list_)
        {
            Renderer particle_renderer = particle.GetComponent<Renderer>();
            particle_renderer.sortingOrder = 1000;
        }

    }
    public void Destroy()
    {
        if (effect_ != null)
        {
            Garrimex.UnityEx.Delete(effect_);
            effect_ = null;
        }
    }

    public void Start(Character chara, int damage, bool heal = false)
    {
        // characterからダメージを受けた箇所を取得
        string chara_type = chara.ToString();
        // Random horizontal offset of up to half the character's size either way.
        float move_x = Random.Range(-chara.SizeHalf, chara.SizeHalf);
        float chara_center = chara.CenterY;


        // 毎回Startで行う初期化
        IsEnd = false;
        time_ = 0.0f;
        col_ = Garrimex.ColorEx.White;
        digit_ = 0;

        // 表示用の値を取得()
        int index = 0;
        // Splits the value into digits from least significant upward, storing atlas indices: 305
        // gives img_ = 5, 0, 3 and digit_ = 3. The body runs before the zero check, so a damage of
        // 0 still yields one digit.
        for(; ; )
        {
            int number = damage % 10;
            damage /= 10;

           if ( heal )
           {
               // Heal numbers use atlas entries from 13, numbers on a character whose ToString is
               // CharacterHero use entries from 23, and all others use entries from 0. Each kind
               // therefore draws its ten digits from its own range.
               img_[index] = 13 + number;
           }
           else if (chara_type == "CharacterHero") {
                img_[index] = 23 + number;
            }
            else
            {
                img_[index] = number;
            }

            ++digit_;

            if (damage == 0)
            {
                break;
            }
            ++index;
        }

        // エフェクトに関する設定
        Vector3 pos = chara.Spine.Position;
        pos.x = pos.x + move_x;
        pos.y += chara_center;

        // 数字表示位置
        x_ = pos.x + (digit_ * W * 0.5f);
        y_ = pos.y - (H * 0.5f) + Config.IN_GAME_CAMERA_Y;

        effect_.SetActive(true);
        effect_.transform.localPosition = pos;

        // エフェクト再生
        foreach (var particle in particle_list_)
        {
            particle.Play();
        }
    }

    public bool IsEnd { get; private set; }
    public void Disp()
    {
        if (IsEnd == false)
        {
            time_ += Time.deltaTime;

            // After one second, the effect is hidden and stopped and IsEnd is set; the check below
            // then skips drawing in that same frame.
            if (time_ >= 1.0f)
            {
                // effect終了処理
                effect_.SetActive(false);
                foreach (var particle in particle_list_)
                {
                    particle.Stop();
                }

                // 終了処理
                IsEnd = true;
            }


            y_ += SPEED * Time.deltaTime;
            // Alpha is 255 scaled by the cosine of a term that grows with the square of the
            // elapsed time, cast to byte.
            col_.a = (byte)(BYTE_MAX * Garrimex.Math.Cos((16384 * time_) * time_));

        }

        if (IsEnd) { return; }

        // 移動させつつ表示
        float x = x_;
        for (int i = 0; i < digit_; i++)
        {
            Garrimex.Rect rect = new Garrimex.Rect(x, y_, W, H);
            Garrimex.Sprite.Disp(atlas_[img_[i]], rect, col_, Garrimex.Attribute.NORMAL);
            x -= W;
        }
    }
}
