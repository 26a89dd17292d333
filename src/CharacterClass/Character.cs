/*
 * Runs one battle character through a per-frame state machine. Create resets the flags and picks a
 * start state, and each Update call then moves state_ through entry, positioning, battle start,
 * idle, attacks, withdrawal, victory, or death and fade-out. Public methods such as BattleStart,
 * Withdrawal, StartNormalAttack and ChangeWeapon only raise flags in command_, and the IDLE branch
 * consumes at most one flag per frame. Subclasses supply Chara, Ai, Friend and Other, and override
 * the virtual hooks for motions, placement and completion checks. Normal and skill attacks run in
 * separate AttackProcess objects that this class creates, starts, stops and deletes.
 */
using UnityEngine;

/// <summary>
/// キャラクタークラス
/// </summary>
public class Character : SpineObject
{
    //--------------------------------
    
    // 参加開始するまでの時間
    protected const float PARTICIPATE_MAX_TIME = 1.5f;

    /// <summary>
    /// コマンド
    /// </summary>
    protected enum Cmd : int
    {
        /// <summary>
        /// Values double as indexes into command_, so NONE is -1 and the real commands run from 0
        /// to 7; MAX (8) sizes the array.
        /// </summary>
        NONE = -1,              // なし
        WITHDRAWAL,             // 撤退
        BATTLE_START,           // 戦闘開始
        BATTLE_VICTORY,         // 戦闘終了・・・
        CHANGE_WEAPON,          // 武器の切り替え
        IDLE,                   // 待機
        DEAD,                   // 死亡
        ATTACK_01,              // 通常攻撃
        ATTACK_02,              // 必殺技攻撃
        MAX,                    // 最大
    }

    /// <summary>
    /// 状態
    /// </summary>
    public enum State : int
    {
        /// <summary>
        /// AUTO_ENTRY is set by Create only when a battle is already running, and Update turns it
        /// into a StartFloor call on a later frame.
        /// </summary>
        NONE = -1,                  // なし
        AUTO_ENTRY,                 // 初回のみ開始
        INIT,                       // 初期化
        PARTICIPATE,                // 参加開始
        START_POS,                  // 位置合わせ
        BATTLE_START,               // バトル開始
        IDLE,                       // 待機
        WEAPON,                     // 武器の変更
        NORMAL_PROCESS,             // 通常攻撃
        SKILL_PROCESS,              // 必殺技攻撃
        WITHDRAWAL,                 // 撤退
        VICTORY,                    // 戦闘終了(勝利)
        DEAD,                       // 死亡
        EXTINCTION,                 // 消滅
    }

    //--------------------------------

    // 衝突判定オブジェクト１[base]
    private Collider2d coll_body_;
    // 衝突判定オブジェクト２[atk]
    private Collider2d coll_atk_;
    // 衝突判定オブジェクト３[skill]
    private Collider2d coll_skill_;

    // 生成、削除
    public Character(float size) : base(size) 
    {
        // All three colliders take this character as owner, so their boxes follow its WorldPos;
        // their shapes are set later by SetCollider and SetWeapon.
        coll_body_ = new Collider2d(this);
        coll_atk_ = new Collider2d(this);
        coll_skill_ = new Collider2d(this);
    }

    // 生成判定
    public bool Active { get; private set; }
    // キャラクタークラス
    public CharaData Chara { get; protected set; }
    // AIクラス
    public Ai Ai { get; protected set; }
    //衝突判定オブジェクト２[atk]
    public Collider2d CollAttack { get { return coll_atk_; } }
    // 衝突判定オブジェクト１[base]
    public Collider2d CollBody { get { return coll_body_; } }
    // 衝突判定オブジェクト３[skill]
    public Collider2d CollSkill { get { return coll_skill_; } }
    // 味方パラメータ
    public Character[] Friend { get; protected set; }
    // 敵パラメータ
    public Character[] Other { get; protected set; }
    // キャラクターＩＤ
    public int UnitId { get { return id_; } }
    // ＨＰ
    public int Hp { get { return Chara != null ? Chara.Hp : 0; } }
    // ＨＰ(Max)
    public int HpMax { get { return Chara != null ? Chara.HpMax : 1; } }
    // 死亡判定
    public bool IsDead { get; private set; }
    // プレイ状態判定
    public bool Playing { get; private set; }

    // 開始位置判定(演出の為)
    public bool IsStartPos { get; private set; }
    // 撤退判定
    public bool IsWithdrawal { get; protected set; }
    // 戦闘終了(勝利)判定
    public bool IsEndVictoryState { get; protected set; }
    // 通常攻撃中判定
    public bool IsNormalAttack { get; protected set; }
    // スキル攻撃中判定
    public bool IsSkillAttack { get; protected set; }

    // 削除
    public void OnDestroy()
    {
        Delete();
    }

    // 生成 / id=キャラクターＩＤ
    public virtual void Create(int id)
    {
        // id_ is stored before Reset and InitPos because subclass InitPos overrides read it to
        // choose a position.
        id_ = id;

        // Reset runs before a subclass assigns Chara in its own Create, so its Hp check sees
        // whatever Chara holds at that moment, and a null Chara reads as 0 HP.
        Reset();

        // When a battle is already in progress the character enters by itself; otherwise state_
        // stays NONE from Reset until StartFloor is called.
        if (InGame.Playing) {
            state_ = State.AUTO_ENTRY;
        }
        InitPos();

        Active = true;
    }

    // 削除
    public virtual void Delete()
    {
        // クラス削除
        if (skill_process_ != null) {
            // Both attack processes are deleted and dropped, so a later INIT builds new ones, the
            // skill process there and the normal process through SetWeapon.
            skill_process_.Delete();
            skill_process_ = null;
        }
        if (normal_process_ != null) {
            normal_process_.Delete();
            normal_process_ = null;
        }

        Active = false;
        // -1 marks the character as unused, matching the field's initial value.
        id_ = -1;
    }

    /// <summary>
    /// SpinCharaを作成
    /// </summary>
    protected void CreateSpineChara()
    {
        // Remembering the prefab lets the IDLE weapon-change branch detect when Chara.Prefab
        // switches to another asset.
        prefab_id_ = Chara.Prefab;
        CreateSpine(prefab_id_, Chara.Color, Chara.Color2);
        // The new Spine object has no weapon attached yet, so clearing attach_ makes the next
        // AttachWeapon call attach again even when the weapon is unchanged.
        attach_ = false;
    }

    /// <summary>
    /// ステージ開始
    /// </summary>
    public void StartFloor()
    {
        // 準備完了してるのみ
        if (Ready) {
            // 初期化
            Reset();
            // Position is chosen again after Reset, so each floor starts from the subclass's entry
            // point.
            InitPos();

            // A character with no HP skips entry: it is marked as already in place and hidden, and
            // state_ stays NONE, so Update does nothing for it.
            if (IsDead) {
                // 死亡していら退場
                IsStartPos = true;
                spine_.Visible = false;
            } else {
                state_ = State.INIT;
            }
        }
    }

    // ステージ切り替え
    public override void ChangeFloor()
    {
        //--------------------------------
        // 処理停止
        if (skill_process_ != null) {
            // The processes are only stopped here; they stay allocated for the next floor.
            skill_process_.Stop();
        }
        if (normal_process_ != null) {
            normal_process_.Stop();
        }
    }

    // 戦闘開始
    public void BattleStart()
    {
        //--------------------------------
        // コマンド受付開始
        command_[(int)Cmd.BATTLE_START] = true;
    }

    // 戦闘終了
    public void Victory()
    {
        //--------------------------------
        // コマンド受付開始
        command_[(int)Cmd.BATTLE_VICTORY] = true;
    }

    // 撤退
    public void Withdrawal()
    {
        // A dead character gets no WITHDRAWAL command, and IsWithdrawal is cleared so it reports
        // the same value as a character that has already left the screen.
        if (IsDead == false) {
            // 生きているのみ
            IsWithdrawal = true;

            // コマンド受付開始
            command_[(int)Cmd.WITHDRAWAL] = true;
        } else {
            // 死亡は即撤退
            IsWithdrawal = false;
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        //--------------------------------
        // ＡＩ
        Ai.Reset();

        // 死亡判定
        if (Hp <= 0) {
            // Zero or negative HP counts as dead and hides the character; apart from this method,
            // only the EXTINCTION step sets IsDead.
            IsDead = true;
            Visible = false;
        } else {
            IsDead = false;
            Visible = true;
        }

        // プレイ開始判定
        Playing = false;

        // 撤退
        IsWithdrawal = false;

        // 初期位置
        IsStartPos = false;

        // 勝利演出終了
        IsEndVictoryState = false;

        // 通常攻撃中判定
        IsNormalAttack = false;

        // スキル攻撃中判定
        IsSkillAttack = false;

        // 処理停止
        if (skill_process_ != null) {
            skill_process_.Stop();
        }
        if (normal_process_ != null) {
            normal_process_.Stop();
        }

        // Example: after ChangeWeapon and then StartFloor, index 3 (CHANGE_WEAPON) stays true
        // while the other seven flags are cleared, so the first IDLE frame after entry still runs
        // SetWeapon.
        for (int i = 0; i < command_.Length; i++) {
            // 武器交換コマンドはメンバー変更を跨いで設定する為、除外
            if(i == (int)Cmd.CHANGE_WEAPON) {
                continue;
            }
            command_[i] = false;
        }

        // NONE leaves Update with nothing to do until Create or StartFloor picks a start state.
        state_ = State.NONE;
    }

    /// <summary>
    /// 初期位置設定
    /// </summary>
    protected virtual void InitPos()
    {
    }

    /// <summary>
    /// 当たり判定の設定
    /// </summary>
    protected void SetCollider()
    {
        //--------------------------------
        // 本体
        coll_body_.SetBody();

        //--------------------------------
        // スキル攻撃
        coll_skill_.Set(Chara.Skill.Effect);
    }

    /// <summary>
    /// 武器アタッチ
    /// </summary>
    protected virtual void AttachWeapon()
    {
        // attach_ records whether an attachment is set and old_weapon_ records its image, so the
        // Spine object is only touched on a change. No weapon to sword attaches, sword to axe
        // re-attaches because the image name differs, sword to sword does nothing, and sword to
        // none removes the attachment.
        var attach = !(Chara.Weapon == null);
        if (attach_ != attach) {
            attach_ = attach;

            if (attach_) {
                // 武器アタッチ
                old_weapon_ = Chara.Weapon.Origin.Image;
                spine_.SetAttachment(Chara.Weapon.Origin.Image, Chara.Weapon.Origin.Image);
            } else {
                // 武器除外
                old_weapon_ = string.Empty;
                spine_.SubWeaponAttachment();
            }
        } else if (attach) {
            // 武器アタッチ状態
            // 以前と違っていたら切り替え

            if (old_weapon_ != Chara.Weapon.Origin.Image) {
                // 武器が切り替わったため、再アタッチ
                attach_ = attach;
                old_weapon_ = Chara.Weapon.Origin.Image;
                spine_.SetAttachment(Chara.Weapon.Origin.Image, Chara.Weapon.Origin.Image);
            }
        }
    }

    /// <summary>
    /// 装備している武器の更新
    /// </summary>
    private void SetWeapon()
    {
        //--------------------------------
        // 装備武器の設定
        AttachWeapon();

        // 攻撃用
        coll_atk_.Set(Chara.Weapon != null ? Chara.Weapon.Origin : null);

        //--------------------------------
        // クラス初期化
        Ai.Reset();
        // A fresh normal-attack process is built on every weapon change, after the old one is
        // stopped and deleted and after the attack collider has been updated.
        if (normal_process_ != null) {
            normal_process_.Stop();
            normal_process_.Delete();
        }
        normal_process_ = AttackProcess.System.CreateNormal(this);
    }

    /// <summary>
    /// 通常攻撃開始
    /// </summary>
    public void StartNormalAttack()
    {
        // The attack only begins in the IDLE state; the flag waits until then, and it is dropped
        // without effect if the AI has no target.
        command_[(int)Cmd.ATTACK_01] = true;
    }

    /// <summary>
    /// スキル攻撃開始
    /// </summary>
    public void StartSkill()
    {
        // IDLE checks this flag after ATTACK_01, so when both are set the normal attack runs first
        // and the skill runs on a later IDLE frame.
        command_[(int)Cmd.ATTACK_02] = true;
    }

    // 被ダメージ
    public virtual void Damage(int attacker, bool skill = false)
    {
    }

    // 回復
    public virtual void Heal(int healadd, bool skill = false)
    {
    }

    /// <summary>
    /// 武器の交換
    /// </summary>
    public void ChangeWeapon()
    {
        // The flag is applied on the next IDLE frame, and Reset keeps it, so the request survives
        // a floor restart.
        command_[(int)Cmd.CHANGE_WEAPON] = true;
    }

    // スピードの指定
    public void ChangeSpineTimeScale(float time_scale)
    {
        // Does nothing when called before the Spine object exists.
        if (spine_ == null) {
            return;
        }
        spine_.TimeScale = time_scale;
    }
    
    // モーション初期設定
    protected virtual void InitMotion()
    {
    }

    // 参加開始
    protected virtual bool UpdateParticipate()
    {
        // Returning true moves PARTICIPATE on to START_POS in the same Update; CharacterHero
        // overrides this to walk in first.
        return true;
    }

    // 戦闘開始
    protected virtual bool UpdateBattleStart()
    {
        // Returning true ends BATTLE_START at once; CharacterEnemy and CharacterHero override it
        // to wait for the start motion instead.
        return true;
    }

    // 戦闘開始モーション
    protected virtual void MotionBattleStart()
    {
        // The CHANGE motion plays once with its track time already advanced to 1/3, so it does not
        // start from the beginning.
        spine_.SetMotion(ID.MOTION.CHANGE, false, 0);
        spine_.TrackTime = 1f / 3f;
    }

    // 待機モーション
    protected virtual void MotionIdle(bool loop)
    {
        spine_.SetMotion(ID.MOTION.IDLE, loop, 0);
    }

    // 死亡モーション
    protected virtual void MotionDead()
    {
        spine_.SetMotion(ID.MOTION.DEAD, false, 0);
    }

    // ファンモーション
    protected virtual void MotionFan(bool loop)
    {
        spine_.SetMotion(ID.MOTION.FAN, loop, 0);
    }

    // 武器の切り替えモーション
    protected virtual void MotionChange()
    {
        spine_.SetMotion(ID.MOTION.CHANGE, false, 0);
    }

    // 移動モーション
    protected virtual void MotionWalk(bool loop)
    {
        spine_.SetMotion(ID.MOTION.WALK, loop, 0);
    }

    // 攻撃モーション
    public virtual void MotionAttack()
    {
        spine_.SetMotion(ID.MOTION.ATTACK_01, false, 0);
    }

    // 必殺技モーション
    public virtual void MotionSkill()
    {
        spine_.SetMotion(ID.MOTION.ATTACK_02, false, 0);
    }

    // 汎用的な勝利モーション
    protected virtual void MotionVictory()
    {
    }

    // 戦闘終了完了チェック
    protected virtual bool CheckVictoryComplete()
    {
        // Returning true lets VICTORY finish on its first frame.
        return true;
    }

    // 消滅開始
    protected virtual bool UpdateExtinction()
    {
        // EXTINCTION waits here until the Spine fade started in the DEAD state reports that it has
        // ended.
        return spine_.IsEndExtinction;
    }

    // 死亡
    protected virtual void Dead()
    {
        //--------------------------------
        // プレイ開始判定
        Playing = false;

        // Playing is cleared before the motion starts, and the DEAD state then waits for this
        // motion to finish.
        MotionDead();
    }

    // コマンド設定
    protected void CommandReset()
    {
    }

    // 表示
    protected override void Disp()
    {
        //--------------------------------
        // ＨＰゲージ
        if (Hp > 0) {
            // The gauge is placed at the Spine object's local position, raised by the in-game
            // camera offset, and is drawn only while HP is positive.
            Vector3 world = spine_.GameObject.transform.localPosition;
            HpGauge.Disp(world.x, world.y + Config.IN_GAME_CAMERA_Y, Hp, HpMax);
        }
    }

    // 更新
    protected override void Update()
    {
        // キャラクターの状態
        switch (state_) {
            // 自動で出撃する
            case State.AUTO_ENTRY:
                // If the character is not Ready, StartFloor changes nothing and this retries every
                // frame; once Ready, the state becomes INIT, or NONE for a dead character.
                StartFloor();
                break;

            // 初期化
            case State.INIT:
                // 準備完了待ち
                if (spine_.Ready == false) {
                    // INIT is retried every frame until the Spine asset has loaded.
                    break;
                }

                // クラス作成
                if (skill_process_ == null) {
                    // The skill process is created only once and kept across floors, while
                    // SetWeapon rebuilds the normal process every time.
                    skill_process_ = AttackProcess.System.CreateSkill(this);
                }

                // 武器
                SetWeapon();
                // SetCollider reads Chara.Skill.Effect, so Chara must be set before the character
                // reaches INIT.
                SetCollider();

                spine_.Visible = true;
                // The sign of the X scale follows Front, so enemies (Front -1) are mirrored.
                spine_.Scale = new Vector3(Front, 1f, 1f);

                InitMotion();

                // 参加開始
                participate_time_ = 0f;
                state_ = State.PARTICIPATE;
                break;

            // 参加開始
            case State.PARTICIPATE:
                // Stays in PARTICIPATE until the subclass hook reports arrival.
                if (UpdateParticipate() == false) {
                    break;
                }

                // 開始位置到着
                IsStartPos = true;

                state_ = State.START_POS;
                break;

            // 開始位置設定
            case State.START_POS:
                // バトル開始待ち
                if (InGame.Playing == false) {
                    // A character that reaches its start position before the battle begins waits
                    // here.
                    break;
                }

                // 戦闘開始モーション
                MotionBattleStart();

                state_ = State.BATTLE_START;
                break;

            // 戦闘開始
            case State.BATTLE_START:
                if (UpdateBattleStart() == false) {
                    break;
                }

                // プレイ開始
                Playing = true;

                // 移動モーション
                MotionWalk(true);

                // とりあえず待機
                state_ = State.IDLE;
                break;

            // 待機
            case State.IDLE:
                // ポーズ
                if (InGame.Pause) {
                    // While paused nothing below runs. Otherwise exactly one branch runs per
                    // frame, in this priority: death, weapon change, withdrawal, victory, normal
                    // attack, skill, and the AI update only when no flag is set.
                    break;
                }

                // コマンド
                if (Hp <= 0) {
                    // 死亡
                    Dead();

                    // 死亡・・・
                    state_ = State.DEAD;

                } else if (command_[(int)Cmd.CHANGE_WEAPON]) {
                    // 武器交換

                    // コマンドはOFFにする
                    command_[(int)Cmd.CHANGE_WEAPON] = false;

                    // With the same prefab, only the attachment, attack collider and normal
                    // process are refreshed. With another prefab, LoadAsync is polled: if the
                    // asset is ready now, the Spine object is rebuilt at once; otherwise the state
                    // moves to WEAPON, which keeps polling.
                    if (prefab_id_ != Chara.Prefab) {
                        //--------------------------------
                        // 別のアセットの場合は読込が必要になる(既読込なら即終わる)

                        // 前回と別の武器の場合は、アセットのダウンロードが必要になる(この辺は差分DLスタイル)
                        prefab_id_ = Chara.Prefab;
                        var prefab = Loader.Prefab.LoadAsync(prefab_id_);
                        if (prefab.Ready) {
                            // ロード完了
                            DeleteSpine();
                            CreateSpineChara();

                            //--------------------------------
                            // 装備武器の設定
                            SetWeapon();

                            // 移動モーション
                            MotionWalk(true);
                        } else {
                            // ロード中
                            state_ = State.WEAPON;
                        }
                    } else {
                        //--------------------------------
                        // 装備武器の設定
                        SetWeapon();
                    }

                } else if (command_[(int)Cmd.WITHDRAWAL]) {
                    // 撤退

                    // コマンドはOFFにする
                    command_[(int)Cmd.WITHDRAWAL] = false;

                    // プレイ開始判定
                    Playing = false;

                    // Facing is flipped before leaving, and the WITHDRAWAL state then moves the
                    // character opposite to its original Front.
                    spine_.Scale = new Vector3(-Front, 1f, 1f);

                    // 退場・・・
                    state_ = State.WITHDRAWAL;

                } else if (command_[(int)Cmd.BATTLE_VICTORY]) {
                    // 戦闘終了

                    // コマンドはOFFにする
                    command_[(int)Cmd.BATTLE_VICTORY] = false;

                    // 戦闘終了の汎用的な演出モーション
                    MotionVictory();

                    // 戦闘終了待ち
                    state_ = State.VICTORY;

                } else if (command_[(int)Cmd.ATTACK_01]) {
                    // 通常攻撃

                    // コマンドはOFFにする
                    command_[(int)Cmd.ATTACK_01] = false;

                    // ターゲットがいない場合は無し
                    if (Ai.Target == null) {
                        // The flag is already cleared, so an attack ordered while there is no
                        // target is discarded, not retried.
                        break;
                    }

                    // 通常攻撃開始
                    IsNormalAttack = true;
                    // normal_process_ was created by SetWeapon during INIT.
                    normal_process_.Start();
                    state_ = State.NORMAL_PROCESS;

                } else if (command_[(int)Cmd.ATTACK_02]) {
                    // スキル攻撃

                    // コマンドはOFFにする
                    command_[(int)Cmd.ATTACK_02] = false;

                    // スキル攻撃開始
                    IsSkillAttack = true;
                    // skill_process_ was created during INIT and stays until Delete.
                    skill_process_.Start();
                    state_ = State.SKILL_PROCESS;

                } else {
                    // 待機中はターゲット決めたり等のＡＩ関係
                    Ai.Update();
                    break;
                }
                break;

            // 武器ＤＬ待ち
            case State.WEAPON:
                //--------------------------------
                // 別のアセットの場合は読込が必要になる(既読込なら即終わる)
                var weapon_prefab = Loader.Prefab.LoadAsync(prefab_id_);
                // Polled every frame with no timeout; the character stays in WEAPON, leaving new
                // command flags pending, until the asset reports ready.
                if (weapon_prefab.Ready) {
                    // ロード完了
                    spine_.Destroy();
                    CreateSpineChara();

                    //--------------------------------
                    // 装備武器の設定
                    SetWeapon();

                    // 移動モーション
                    MotionWalk(true);

                    // コマンド受付状態
                    state_ = State.IDLE;
                }
                break;

            // 通常攻撃
            case State.NORMAL_PROCESS:
                // 安全処理
                if (Hp <= 0) {
                    // 死亡
                    // 通常攻撃できなくなる
                    IsNormalAttack = false;
                    // HP reaching zero during the attack stops the process before the death motion
                    // starts; SKILL_PROCESS has the same check.
                    normal_process_.Stop();
                    Dead();

                    // 死亡・・・
                    state_ = State.DEAD;
                    break;
                }

                // クラス更新
                normal_process_.Update();

                // Done is read right after Update, so a process that finishes returns the
                // character to IDLE in the same frame.
                if (normal_process_.Done) {
                    // 通常攻撃完了
                    IsNormalAttack = false;

                    // コマンド受付状態
                    // 移動モーション
                    MotionWalk(true);
                    state_ = State.IDLE;
                }
                break;

            // スキル攻撃
            case State.SKILL_PROCESS:
                // 安全処理
                if (Hp <= 0) {
                    // スキル攻撃できなくなる
                    IsSkillAttack = false;
                    skill_process_.Stop();
                    Dead();

                    // 死亡・・・
                    state_ = State.DEAD;
                    break;
                }

                // クラス更新
                skill_process_.Update();

                if (skill_process_.Done) {

                    // スキル攻撃完了
                    IsSkillAttack = false;

                    // コマンド受付状態
                    // 移動モーション
                    MotionWalk(true);
                    state_ = State.IDLE;
                }
                break;

            // 退場
            case State.WITHDRAWAL:
                // 画面内にいたら退場
                if (InCamera) {
                    // Moves at WITHDRAWAL_SPEED units per second against Front until the character
                    // is off camera. After that IsWithdrawal is cleared, but state_ stays
                    // WITHDRAWAL and no further movement happens.
                    WorldPos.x -= Config.WITHDRAWAL_SPEED * Front * Time.deltaTime;
                } else {
                    IsWithdrawal = false;
                }
                break;

            // 戦闘終了
            case State.VICTORY:
                if (CheckVictoryComplete() == false) {
                    break;
                }

                // IsEndVictoryState is the flag outside code can read; state NONE stops further
                // updates.
                IsEndVictoryState = true;

                // とりあえず終了状態にしてみる
                state_ = State.NONE;
                break;

            // 死亡判定
            case State.DEAD:
                // 死亡モーションが終わったら消滅
                if (spine_.IsEndAnimation == false) {
                    // Waits for the death motion started by Dead before the fade begins.
                    break;
                }
                // 消滅演出開始
                spine_.Extinction();

                state_ = State.EXTINCTION;
                break;

            case State.EXTINCTION:
                // Subclasses can do extra work here; CharacterEnemy grants its rewards on the
                // frame this returns true.
                if (UpdateExtinction() == false) {
                    break;
                }

                // 撤退判定
                IsWithdrawal = false;

                // 死亡判定
                IsDead = true;
                Visible = false;

                // 終了状態にしてみる
                state_ = State.NONE;
                break;
        }
    }

    //--------------------------------
    protected Character.State state_ = Character.State.NONE;

    /// <summary>
    /// キャラクターのＩＤ
    /// </summary>
    protected int id_ = -1;

    /// <summary>
    /// モーション コマンド
    /// </summary>
    protected bool[] command_ = new bool[(int)Cmd.MAX];

    /// <summary>
    /// ベースPrefabID
    /// </summary>
    private Id.Prefab prefab_id_;

    /// <summary>
    /// 武器アタッチ判定
    /// </summary>
    private bool attach_;
    /// <summary>
    /// 以前装備していた武器画像ファイル名
    /// </summary>
    private string old_weapon_;
    
    /// <summary>
    /// スキル攻撃クラス
    /// </summary>
    private AttackProcess.Base skill_process_;

    /// <summary>
    /// 通常攻撃クラス
    /// </summary>
    private AttackProcess.Base normal_process_;

    /// <summary>
    /// 開始位置まで進むまでの時間
    /// </summary>
    protected float participate_time_;

    /// <summary>
    /// 回転方向(ｙで180度回転で進み方間違っているキャラクター用調整変数)
    /// </summary>
    public Quaternion RotationDir = Quaternion.identity;
}
