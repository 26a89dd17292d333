/*
 * Drives a battle character each frame. It picks a target, walks toward it, starts a normal or
 * skill attack when the chosen collider touches the target, and keeps the character inside the
 * vertical range and apart from friends. Healers instead target the most injured living friend and
 * attack it at contact range; the Heal process turns that attack into healing. SetAttackType
 * chooses between skill and normal attack, together with the matching collider, and is rolled
 * again after every attack.
 */
using UnityEngine;

public class Ai
{
    public float NotTargetFront; //< ターゲットがいないときに前後に動くようにする対策
    public float AutoUseSkillRate;
    public bool Healer; //< ヒーラーか（ヒーラーなら自分から向かう / 回復対象がHP最大値を超えない）

    private Character owner_;
    private float hit_size_;
    private float speed_;
    private Collider2d coll_;
    private bool skill_;
    private float wait_;

    /// コンストラクタ
    public Ai(Character owner, float speed = 100.0f)
    {
        owner_ = owner;
        // Half the owner's size is the radius that CheckAiPos uses to keep characters apart.
        hit_size_ = owner_.Size * 0.5f;
        speed_ = speed;
        Reset();
    }
    
    public Character Target { get; private set; } // ターゲット
    public Vector3 Dir { get; private set; } // 移動方向

    public void Reset()
    {
        Target = null;
        Dir = new Vector3(owner_.Front, 0, 0);
        wait_ = 0;
    }

    public void Update()
    {
        // wait_ counts the time since the last attack and is compared with the weapon's wait,
        // which is zero when unarmed.
        wait_ += Time.deltaTime;

        // Off camera the character only walks forward. Targeting, attacks, clamping and separation
        // are skipped.
        if (owner_.InCamera == false)
        {
            Target = null;

            if (owner_.Hp > 0)
            {
                Dir = new Vector3(owner_.Front, 0, 0);

                owner_.WorldPos.x += owner_.Front * speed_ * Time.deltaTime; // 移動
            }
            return;
        }

        // ターゲットが死んでいる場合は見失う
        if (Target != null && Target.Hp <= 0)
        {
            Target = null;
        }

        // ターゲットがいなければ探す
        if (Target == null)
        {
            if (Healer)
            {
                // Only friends with strictly positive lost HP qualify, so when every living friend
                // is at full HP the healer has no target. The owner is not excluded here.
                int max_lost_hp = 0;
                foreach (var friend in owner_.Friend)
                {
                    int lost_hp = friend.HpMax - friend.Hp;

                    if (friend.Hp > 0)
                    {
                        if (lost_hp > max_lost_hp)
                        {
                            Target = friend;
                            max_lost_hp = lost_hp;
                        }
                    }
                }
            }
            else
            {
                int max_weight = 0;
                foreach (var enemy in owner_.Other)
                {
                    if (enemy.InCamera && enemy.Hp > 0)
                    {
                        // Each living in-camera enemy draws a weight from 1 to 99, the highest
                        // wins, and earlier enemies keep ties. SetAttackType runs for each new
                        // leader, so the roll made for the winner is the one kept.
                        int weight = Random.Range(1, 100);

                        if (weight > max_weight)
                        {
                            max_weight = weight;
                            Target = enemy;
                            SetAttackType();
                        }
                    }
                }
            }
        }

        var pos = owner_.WorldPos;

        // ターゲットがいたら目標位置を変更
        if (Healer)
        {
            // ヒーラー待機
            bool healer_stop = true;

            if (Target != null)
            {
                healer_stop  = owner_ == Target;
                pos = Target.WorldPos;

                var d = Target.WorldPos - owner_.WorldPos;
                var s = owner_.Size + Target.Size;
                if (d.sqrMagnitude <= s * s)
                {
                    float attack_wait = owner_.Chara.Weapon != null ?  owner_.Chara.Weapon.Origin.Wait : 0;

                    if (wait_ >= attack_wait)
                    {
                        wait_ = 0;
                        owner_.StartNormalAttack();
                    }
                }
            }

            if (healer_stop)
            {
                // 味方がいる時は後ろに下がるようにする
                int friend_count = 0;
                float min_x = float.MaxValue;
                foreach (var friend in owner_.Friend)
                {
                    if (friend.Hp > 0 && friend != owner_)
                    {
                        ++friend_count;
                        if (friend.WorldPos.x < min_x) min_x = friend.WorldPos.x;
                    }
                }

                // Example: with living friends at x 100 and 150 and the owner at 80, min_x is 100,
                // so the goal becomes x 80 plus Front.
                if (friend_count > 0 && owner_.WorldPos.x < min_x)
                {
                    pos.x += owner_.Front;
                }
            }
        }
        else if (Target == null)
        {
            pos.x += NotTargetFront;
        }
        else
        {
            // 攻撃範囲内にいたら攻撃する
            if (coll_.Hit(Target.CollBody))
            {
                float attack_wait = owner_.Chara.Weapon != null ? owner_.Chara.Weapon.Origin.Wait : 0;

                if (wait_ >= attack_wait)
                {
                    wait_ = 0;

                    if (skill_)
                    {
                        owner_.StartSkill();
                    }
                    else
                    {
                        owner_.StartNormalAttack();
                    }

                    SetAttackType();
                }

                // Returning here keeps the character still and skips clamping and separation for
                // this frame.
                return;
            }

            // ターゲット位置
            pos = Target.WorldPos;
            pos.x -= coll_.Point;
        }

        var move = pos - owner_.WorldPos;

        // 移動
        if (move.x == 0 && move.y == 0)
        {
            Dir = new Vector3(0, 0, 0);
        }
        else
        {
            Dir = move.normalized;

            // 後ろに移動する場合は
            if (move.x * owner_.Front <= 0.0f)
            {
                // The product is zero or negative when moving against Front or purely vertically,
                // and the step is then 1.5 times longer. With Front 1 and a move of (-10, 0), Dir
                // becomes (-1.5, 0, 0).
                Dir *= 1.5f;
            }

            owner_.WorldPos += Dir * (speed_ * Time.deltaTime);
        }

        // 範囲内に収める
        var clamped = owner_.WorldPos;

        if (clamped.y < 0)
        {
            clamped.y = 0;
            owner_.WorldPos = clamped;
        }

        if (clamped.y > Config.RANGE_CHARA_Y)
        {
            clamped.y = Config.RANGE_CHARA_Y;
            owner_.WorldPos = clamped;
        }

        // 味方と重ならないようにする
        foreach(var friend in owner_.Friend)
        {
            if (friend.InCamera && friend.Hp > 0 && friend != owner_)
            {
                CheckAiPos(friend);
            }
        }
    }

    public void CheckAiPos(Character obj)
    {
        Vector3 v = owner_.WorldPos - obj.WorldPos;
        float size = hit_size_ + obj.Ai.hit_size_; // サイズ（正確に表示していないため）
        float ssq = v.sqrMagnitude;
        float s2 = size * size;
        if (ssq < s2) // 重なっていたら
        {
            float len = Garrimex.Math.Sqrt(ssq);
            // Moves the owner halfway between the current gap and the full size. For size 40 and
            // gap 20, mul is 30 / 20 = 1.5. When both centres coincide, mul stays 1 and only the y
            // nudge separates them.
            float mul = len > 0.0f ? ((len + size) * 0.5f) / len : 1.0f;
            // The nudge is added before scaling, so it is multiplied by mul. Equal y values push
            // in the negative direction.
            v.y += owner_.WorldPos.y > obj.WorldPos.y ? Time.deltaTime * speed_ : -Time.deltaTime * speed_; // 半分だけyに設定
            owner_.WorldPos = obj.WorldPos + v * mul;
        }
    }

    /// Characterにspineが入っていることが前提
    public void SetAttackType()
    {
        // Random.value lies between 0 and 1, so a rate of 0.3 picks the skill about 30 percent of
        // the time and a rate of 0 or less never does.
        skill_ = AutoUseSkillRate > UnityEngine.Random.value;

        if (skill_ == true)
        {
            coll_ = owner_.CollSkill;
        }
        else
        {
            coll_ = owner_.CollAttack;
        }
    }
}
