/*
 * Plays a skill's visual effect together with its sound. Create picks a class from the record's
 * Info: Player for one effect, PlayerFrontBack for two layered effects played together, and
 * PlayerStartEnd for two effects played one after the other; any other Info yields null. Each
 * Update advances time_, fires the sound once SeTime is reached and updates the effects, clearing
 * Playing when they have all finished. PlayEffect decides where an effect hangs.
 */
using UnityEngine;

namespace Skill {
    /// <summary>
    /// 必殺技エフェクトの再生
    /// </summary>
    public class Player
    {
        protected Effect effect_;                   // 1ファイル目
        protected SpineObject chara_;               // あとで角度設定等するため
        protected float time_;                      // 再生時間
        protected bool se_play_;                    // SE
        protected OriginSkillEffect skill_effect_;  // エフェクトレコード

        // 生成 / 削除
        public Player(SpineObject chara, OriginSkillEffect skill_effect)
        {
            chara_ = chara;
            skill_effect_ = skill_effect;

            Playing = false;

            // 1ファイル目が設定されている場合のみ作成
            if (Origin.Prefab1 >= 0) {
                // A negative Prefab1 means there is no main effect; Play then does nothing and
                // Playing stays false.
                effect_ = Effect.Create(Origin.Prefab1);
            }
        }

        // 生成
        public static Player Create(SpineObject chara, OriginSkillEffect skill_effect)
        {
            switch ((ID.SKILL_EFFECT_INFO)skill_effect.Info) {
                case ID.SKILL_EFFECT_INFO.NONE: {
                    return new Player(chara, skill_effect);
                }
                case ID.SKILL_EFFECT_INFO.ST_ED: {
                    return new PlayerStartEnd(chara, skill_effect);
                }
                case ID.SKILL_EFFECT_INFO.FRONT_BACK: {
                    return new PlayerFrontBack(chara, skill_effect);
                }
            }

            // An Info value not listed above returns null, so the caller gets no player.
            return null;
        }

        /// <summary>
        /// 削除
        /// </summary>
        public virtual void Delete()
        {
            Stop();
            if (effect_ != null) {
                effect_.Delete();
                effect_ = null;
            }
        }

        /// <summary>
        /// 再生開始
        /// </summary>
        public virtual void Play()
        {
            if (effect_ != null) {
                Playing = true;
                // time_ and the sound flag are reset, so each Play fires the sound again at
                // SeTime.
                time_ = 0.0f;
                se_play_ = false;

                // 位置と角度調整して再生
                PlayEffect(effect_);
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public virtual void Stop()
        {
            if (Playing) {
                Playing = false;

                // In this class Playing is true only when effect_ exists, because Play sets it
                // only in that case.
                effect_.Stop();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public virtual void Update()
        {
            if (Playing) {
                time_ += UnityEngine.Time.deltaTime;

                // サウンド
                UpdateSe();

                // エフェクト更新
                effect_.Update();

                // 再生状態でなくなっていたら終了
                if (effect_.Playing == false) {
                    Playing = false;
                }
            }
        }

        // 効果音更新
        public void UpdateSe()
        {
            if (se_play_ == false) {
                // Fires at most once per Play: with SeTime 0.5, the sound plays on the first
                // Update where time_ has reached 0.5.
                if(time_ >= Origin.SeTime) {
                    se_play_ = true;
                    SePlayer.Play(Origin.Se);
                }
            }
        }

        /// <summary>
        /// 再生可能判定
        /// </summary>
        public bool Playing { get; protected set; }

        /// <summary>
        /// 再生開始からの時間
        /// </summary>
        public float Time { get { return time_; } }

        /// <summary>
        /// エフェクトレコード
        /// </summary>
        public OriginSkillEffect Origin { get { return skill_effect_; } }

        //--------------------------------

        // 表示エフェクト開始
        protected void PlayEffect(Skill.Effect effect)
        {
            GameObject parent;

            // 位置計算
            if (Origin.RangeType == (int)ID.SKILL_RANGE.ALL) {
                //原点に表示
                parent = SpineManager.RootObject;
                // Whole-range skills hang from the scene root and use the character's Front for
                // their facing; other skills become children of the character's Spine object with
                // the default facing of 1.
                effect.Play(parent, chara_.Front);
            } else {
                //キャラに合わせて表示
                parent = chara_.Spine.GameObject;
                effect.Play(parent);
            }
        }
    }

    /// <summary>
    /// ２種類持っているタイプ
    /// </summary>
    public class PlayerFrontBack : Player
    {
        private Skill.Effect effect_back_;                   // 2ファイル目

        // 生成
        public PlayerFrontBack(SpineObject chara, OriginSkillEffect skill_effect) : base(chara, skill_effect)
        {
            // 2枚重ねタイプのみ作成
            effect_back_ = Skill.Effect.Create(Origin.Prefab2);

            // 2枚重ねは、裏側のエフェクトを奥に表示する
            effect_back_.SortingOrder = 0;
        }

        /// <summary>
        /// 削除
        /// </summary>
        public override void Delete()
        {
            // 1つ目のエフェクトは親クラス依存
            base.Delete();

            // 2つ目のエフェクトは重ねありの場合のみ
            if (effect_back_ != null) {
                effect_back_.Delete();
                effect_back_ = null;
            }
        }

        /// <summary>
        /// 再生開始
        /// </summary>
        public override void Play()
        {
            // 1つ目のエフェクトは親クラス依存
            base.Play();

            // 2つ目のエフェクトは重ねありの場合のみ
            PlayEffect(effect_back_);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override void Stop()
        {
            //--------------------------------
            if (Playing) {
                // パーティクル再生状態は再生中とする
                Playing = false;

                // それぞれパーティクルがいない場合は、
                // 再生中判定がfalseになっている
                effect_.Stop();
                // Both effects are stopped together; an Effect whose own playback has already
                // ended ignores Stop.
                effect_back_.Stop();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            if (Playing) {
                //--------------------------------
                // 開始からの時間
                time_ += UnityEngine.Time.deltaTime;

                //--------------------------------
                // サウンド
                UpdateSe();

                //--------------------------------
                // エフェクト更新
                effect_.Update();
                // Both effects are updated every frame, and the player ends only when both have
                // stopped, so the longer one sets the duration.
                effect_back_.Update();

                //--------------------------------
                // 両方のエフェクトが再生されていなければ終了
                if (effect_.Playing == false && 
                    effect_back_.Playing == false) {
                    Playing = false;
                }
            }
        }
    }

    /// <summary>
    /// 始まりと終わりの２種類持っているタイプ
    /// </summary>
    public class PlayerStartEnd : Player
    {
        private Skill.Effect effect_end_;   // 2ファイル目

        // 開始中判定
        private bool start_;

        // 生成 
        public PlayerStartEnd(SpineObject chara, OriginSkillEffect skill_effect) : base(chara, skill_effect)
        {
            // 終わりのエフェクト作成
            effect_end_ = Skill.Effect.Create(Origin.Prefab2);
        }

        /// <summary>
        /// 削除
        /// </summary>
        public override void Delete()
        {
            // 1つ目のエフェクトは親クラス依存
            base.Delete();

            // 2つ目のエフェクト
            if (effect_end_ != null) {
                effect_end_.Delete();
                effect_end_ = null;
            }
        }

        /// <summary>
        /// 再生開始
        /// </summary>
        public override void Play()
        {
            // 1つ目のエフェクトは親クラス依存
            base.Play();
            // start_ marks the first phase, in which only the main effect runs.
            start_ = true;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override void Stop()
        {
            //--------------------------------
            if (Playing) {
                // パーティクル再生状態は再生中とする
                Playing = false;

                // それぞれパーティクルがいない場合は、
                // 再生中判定がfalseになっている
                effect_.Stop();
                effect_end_.Stop();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            if (Playing) {
                // 開始からの時間
                time_ += UnityEngine.Time.deltaTime;

                // サウンド
                UpdateSe();

                if (start_ == true) {
                    // 1ファイル目更新
                    effect_.Update();

                    // 再生状態でなくなっていたら終わりのエフェクト開始
                    if (effect_.Playing == false) {
                        // The end effect starts on the frame the main effect stops, so the two
                        // never overlap, while time_ and the sound timing keep running across both
                        // phases.
                        PlayEffect(effect_end_);
                        start_ = false;
                    }
                } else {
                    // 2ファイル目更新
                    effect_end_.Update();

                    // 再生状態でなくなっていたら終了
                    if (effect_end_.Playing == false) {
                        Playing = false;
                    }
                }
            }
        }
    }
}
