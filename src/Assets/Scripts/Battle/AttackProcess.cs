/*
 * Implements the attack behaviours a battle character runs. Each process is started, updated every
 * frame until Done turns true, optionally stopped, and deleted to free its effect, arrow or skill
 * player. Apply holds the effect of the hit and is called when the subclass decides the hit lands.
 * System picks the class: CreateNormal by weapon type and job, CreateSkill by skill type. Normal
 * and its Staff-based subclasses time the hit from the attack motion, Bow from the arrow's
 * arrival, and the skill classes from a window in skill playback.
 */
using UnityEngine;

namespace AttackProcess
{
    public class Base
    {
        protected Character owner_;
        /// <summary>
        /// In the subclasses that use it, hit_ limits Apply to one call per Start.
        /// </summary>
        protected bool hit_;
        protected float hit_time_;

        protected Base(Character owner)
        {
            owner_ = owner;
            Done = false;
        }

        public virtual void Delete() { }

        // プロセス開始
        public virtual void Start() { }

        // プロセス停止
        public virtual void Stop() { }

        // プロセス更新
        public virtual void Update() { }
        
        // 攻撃が確定したタイミングで
        public virtual void Apply() { }
        
        // プロセス終了
        public bool Done { get; protected set; }
    }

    public class Bow : Base
    {
        protected Arrow arrow_;

        public Bow(Character owner) : base(owner)
        {
            arrow_ = Arrow.Create(owner);
        }

        public override void Delete()
        {
            if (arrow_ != null)
            {
                arrow_.Destroy();
                arrow_ = null;
            }
        }

        // プロセス開始
        public override void Start()
        {
            owner_.MotionAttack();
            // Shoots at the AI's current target, which must be non-null because Arrow.Shoot reads
            // its position.
            arrow_.Shoot(owner_.Ai.Target);
            Done = false;
        }

        // プロセス停止
        public override void Stop()
        {
            arrow_.Stop();
        }

        // プロセス更新
        public override void Update()
        {
            arrow_.Update();

            // 矢の到達判定
            if (arrow_.Hit == true)
            {
                // Apply reads the AI's Target again, so the damage goes to whoever is targeted
                // now, which need not be the character the arrow was shot at.
                Apply();

                // 矢の到着が終了たら終了する
                Done = true;
            }
        }

        // 体力を減らす
        public override void Apply()
        {
            var target = owner_.Ai.Target;
            if (target != null && target.Hp > 0)
            {
                target.Damage(owner_.UnitId, false); // 必殺以外
            }
        }
    }


    public class Heal : Staff
    {
        // プロセス開始
        public Heal(Character owner) : base(owner, Id.Prefab.EFFECT_HEEL_SORO)
        {
        }

        public override void Start()
        {
            // Without a target the process ends at once, with no attack motion and no effect.
            var target = owner_.Ai.Target;
            if (target != null)
            {
                base.Start();
                var d = target.WorldPos - owner_.WorldPos;
                effect_.Play(d);
            }
            else
            {
                Done = true;
            }

        }

        public override void Update()
        {
            var target = owner_.Ai.Target;
            if (target != null)
            {
                // The effect follows the target each frame as an offset from the owner.
                effect_.Position = target.WorldPos - owner_.WorldPos;
            }

            base.Update();

            // ヒーラーはアタックプロセスが終了されると待機状態に入る
            if (Done)
            {
                // Clearing the AI target makes the healer pick the most injured friend again on
                // its next Update.
                owner_.Ai.Reset();
            }
        }

        public override void Apply()
        {
            var target = owner_.Ai.Target;
            if (target != null && target.Hp > 0)
            {
                target.Heal(GameCalc.CalcHeal(owner_.Chara), false);
            }
        }
    }
    

    public class Magic : Staff
    {
        static Id.Prefab[] prefabs_ =
        {
            Id.Prefab.EFFECT_FIRE_SORO,
            Id.Prefab.EFFECT_THUNDER_SORO,
            Id.Prefab.EFFECT_ICE_SORO,
            Id.Prefab.EFFECT_SLASH_LINE,
            Id.Prefab.EFFECT_WIND_SORO,
            Id.Prefab.EFFECT_WATER_SORO,
            Id.Prefab.EFFECT_EARTH_SORO,
            Id.Prefab.EFFECT_BRIGHT_SORO,
            Id.Prefab.EFFECT_SHADOW_SORO,
        };

        /// <summary>
        /// Element indexes prefabs_, so it must be 0 to 8 or construction throws.
        /// </summary>
        public Magic(Character owner) : base(owner, prefabs_[owner.Chara.OriginBase.Element])
        {
        }

        // プロセス開始
        public override void Start()
        {
            base.Start();
            var target = owner_.Ai.Target;
            Vector3 dir = target.ToString() == "CharacterHero" ? owner_.WorldPos - target.WorldPos : target.WorldPos - owner_.WorldPos; // heroなら逆方向に撃つ（仮）
            effect_.Play(dir);
        }
    }


    public class Normal : Base
    {
        public Normal(Character owner) : base(owner)
        {
        }

        // プロセス開始
        public override void Start()
        {
            owner_.MotionAttack();
            hit_ = false;

            // The hit time always comes from the ATTACK_01 motion, whatever weapon is held.
            hit_time_ = OriginMotion.GetData((int)ID.MOTION.ATTACK_01).HitTime;

            Done = false;
        }

        // プロセス更新
        public override void Update()
        {
            // ヒット判定
            if (hit_ == false)
            {
                if (owner_.Spine.AnimationTime > hit_time_)
                {
                    hit_ = true;
                    Apply();
                }
            }
            else if (owner_.Spine.IsEndAnimation)
            {
                // The process ends only after the animation finishes following the hit.
                Done = true;
            }
        }

        // 攻撃確定時に呼ばれる
        public override void Apply()
        {
            // Damages every living in-camera enemy that CollAttack overlaps, not just the AI
            // target, so one swing can hit several characters.
            foreach (var target in owner_.Other)
            {
                if (target.Hp > 0 && target.InCamera && owner_.CollAttack.Hit(target.CollBody))
                {
                    target.Damage(owner_.UnitId, false); // 必殺以外
                }
            }
        }
    }

    public class SkillAttack : Base
    {
        protected Skill.Player skill_player_;
        protected float hit_start_;
        protected float hit_duration_;

        public SkillAttack(Character owner) : base(owner)
        {
            skill_player_ = Skill.Player.Create(owner, owner.Chara.SkillEffect);
        }

        public override void Delete()
        {
            if (skill_player_ != null)
            {
                skill_player_.Delete();
                skill_player_ = null;
            }
        }

        // プロセス開始
        public override void Start()
        {
            owner_.MotionSkill();
            skill_player_.Play();
            hit_ = false;
            hit_time_ = 0;
            hit_start_ = owner_.Chara.Skill.Start;
            // hit_duration_ is an absolute end time. With Start 0.5 and Duration 0.3, the hit
            // lands on the first update whose playback time lies strictly between 0.5 and 0.8; a
            // frame that steps over that window applies no hit.
            hit_duration_ = hit_start_ + owner_.Chara.Skill.Duration;
            Done = false;
        }

        // プロセス停止
        public override void Stop()
        {
            skill_player_.Stop();
        }

        // プロセス更新
        public override void Update()
        {
            skill_player_.Update();

            if (skill_player_.Playing)
            {
                // ヒット判定
                if (skill_player_.Time > hit_start_ && !hit_ && skill_player_.Time < hit_duration_)
                {
                    hit_ = true;
                    Apply();
                }
            }
            else
            {
                // The process ends when the skill player stops, whether or not the hit was
                // applied.
                Done = true;
            }
        }

        // 攻撃確定時に呼ばれる
        public override void Apply()
        {
            foreach (var target in owner_.Other)
            {
                if (target.Hp > 0 && target.InCamera && owner_.CollSkill.Hit(target.CollBody))
                {
                    target.Damage(owner_.UnitId, true); // 必殺
                }
            }
        }
    }

    public class SkillHeal : SkillAttack
    {
        public SkillHeal(Character owner) : base(owner)
        {
        }

        // 攻撃確定時に呼ばれる
        public override void Apply()
        {
            // Heals every living in-camera friend without any collider check, calling CalcHeal
            // once per friend.
            foreach (var target in owner_.Friend)
            {
                if (target.Hp > 0 && target.InCamera)
                {
                    target.Heal(GameCalc.CalcHeal(owner_.Chara), false);
                }
            }
        }
    }

    public class Staff : Normal
    {
        protected Particle effect_;

        public Staff(Character owner, Id.Prefab id) : base(owner)
        {
            // The effect is created once per process, so every Start reuses it.
            effect_ = new Particle(id, owner.Spine.GameObject, 1.0f, 1000);
        }

        public override void Delete()
        {
            if (effect_ != null)
            {
                effect_.Delete();
                effect_ = null;
            }
        }

        // プロセス停止
        public override void Stop()
        {
            effect_.Stop();
        }

        // プロセス更新
        public override void Update()
        {
            effect_.Update();

            // ヒット判定
            if (hit_ == false)
            {
                if (owner_.Spine.AnimationTime > hit_time_)
                {
                    hit_ = true;
                    Apply();
                }
            }
            else if (effect_.Playing == false)
            {
                // Unlike Normal, the end here waits for the effect to stop playing, not for the
                // animation to finish.
                Done = true;
            }
        }
    }

    public static class System
    {
        /// スキルアタックプロセスを生成する
        public static Base CreateSkill(Character chara)
        {
            // Skill types other than ATTACK and HEAL yield null.
            switch (chara.Chara.Skill.SkillType)
            {
                case ID.SKILL_TYPE.ATTACK:  return new SkillAttack(chara);
                case ID.SKILL_TYPE.HEAL: return new SkillHeal(chara);
                default: return null;
            }
        }

        /// 通常アタックプロセスを生成する
        public static Base CreateNormal(Character chara)
        {
            // Healer is cleared first, so only a staff held by a PRIEST leaves it true. Unknown
            // weapon types return null.
            chara.Ai.Healer = false;

            if (chara.Chara.Weapon == null)
            {
                return new Normal(chara); // 素手
            }

            switch (chara.Chara.Weapon.Origin.Type)
            {
                case ID.ARM_TYPE.SW: return new Normal(chara); // 剣
                case ID.ARM_TYPE.AX: return new Normal(chara); // 斧
                case ID.ARM_TYPE.SP: return new Normal(chara); // 槍
                case ID.ARM_TYPE.HM: return new Normal(chara); // 棍
                case ID.ARM_TYPE.BW: return new Bow(chara);    // 弓
                case ID.ARM_TYPE.RD:                           // 杖
                    {
                        if (chara.Chara.OriginBase.Job == ID.JOB_TYPE.PRIEST) // ヒーラーのみ
                        {
                            chara.Ai.Healer = true; // ヒーラーとして行動する
                            return new Heal(chara);
                        }
                        return new Magic(chara);
                    }
                default: return null;
            }
        }
    }
}
