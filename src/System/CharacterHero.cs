/*
 * Handles the hero side of a battle. It builds a hero from HeroData, requests both of its prefabs,
 * walks it toward +x to a start point, and lets a tap request a skill while skill crests remain.
 * Damage and healing are ignored while the hero is withdrawing. Each skill motion spends one crest
 * and counts the use in CommonData. InitPos sets the start point move_pos_, and UpdateParticipate
 * replaces it every frame while a battle is running.
 */
using UnityEngine;

/// <summary>
/// 味方クラス
/// </summary>
public class CharacterHero : Character
{
    //--------------------------------
    // 味方が控えられる
    public const int HAVE_CHARACTER = 2;

    // 片側に参加開始するまでの速度
    protected const float PARTICIPATE_SPEED = 300f;

    //--------------------------------
    // 生成 / 削除
    public CharacterHero() : base(Config.CHARA_DEFAULT_SIZE)
    {
        RotationDir = Quaternion.identity;

        Friend = InGame.HeroList;
        Other = InGame.EnemyList;
        Ai = new Ai(this, 100f);
        Ai.NotTargetFront = Front;
    }

    // 味方の情報
    public HeroData Hero { get; private set; }

    // 生成 / id=キャラクターＩＤ
    public override void Create(int id)
    {
        base.Create(id);
        
        Chara = Hero = HeroData.GetData(id);

        //--------------------------------
        // ファイルダウンロード

        // 基本アセット
        Loader.Prefab.LoadAsync(Hero.Origin.Prefab1);

        // ２つ目のアセット
        Loader.Prefab.LoadAsync(Hero.Origin.Prefab2);

        // Spine
        CreateSpineChara();
    }

    // 削除
    public override void Delete()
    {
		base.Delete();
        DeleteSpine();

        Hero = null;
        Chara = null;
    }

    // スキル可能判定
    public override bool TapEnable
    {
        // 生きている＆スキル発動中以外は必殺技可能

        get {
            // A skill can be requested only while the hero is alive, at least one crest remains
            // and no skill command is pending, so a second tap before IDLE consumes the first
            // reports false.
            return (Hp > 0) && 
                   (CommonData.SkillCrest > 0) && 
                   (command_[(int)Cmd.ATTACK_02] == false);
        }
    }

    // タップ
    public override void Tap()
    {
        StartSkill();
    }

    // 被ダメージ
    public override void Damage(int attacker, bool skill = false)
    {
        if (IsWithdrawal) {
            // 撤退中は処理しない
            return;
        }

        EnemyData enemy = EnemyData.GetData(CommonData.Floor, attacker);

        int damage = GameCalc.DamageCalc(enemy, Hero, skill);
        if (damage > 0) {

            // ダメージ
            Hero.SubHp(damage);
        }
        // The hit sound and the damage display run even when the computed damage is zero or less.
        SePlayer.Play(ID.SE.youtobe_se_15);

        // ダメージ表示
        DamageManager.Start(this, damage);
    }
    
    // 回復
    public override void Heal(int healadd, bool skill = false)
    {
        if (IsWithdrawal) {
            // 撤退中は処理しない
            return;
        }

        Chara.AddHp(healadd);

        // ダメージ表示(回復表示)
        DamageManager.StartHeal(this, healadd);
    }

    // 初期位置
    protected override void InitPos()
    {
        //--------------------------------
        //縦位置はランダム
        WorldPos.y = UnityEngine.Random.Range(Size, PARTICIPATE_SPEED - Size);

        //--------------------------------
        // 横位置
        if (InGame.Playing) {
            // バトル中は出現時の画面に
            WorldPos.x = -(540 + Size + SpineManager.Camera.x);
        } else {
            // 画面内で出現
            WorldPos.x = UnityEngine.Random.Range(Size, 405f - Size) - 405f;
        }

		// 開始位置が誰かと一緒の位置にならないようにチェック。キャラクターも座標が被っている味方がいないかチェック。
		foreach(Character chara in Friend) {
			// 生きていたら
			if (chara.Ready && (chara.Hp > 0)) {
				// 自分ではない
				if (chara != this) {
					// Only ready, living teammates other than this hero are passed to
					// Ai.CheckAiPos.
					Ai.CheckAiPos(chara);
				}
			}
		}

        //--------------------------------
        // 移動目的地
        move_pos_ = WorldPos.x + 405f;
    }

    // 死亡
    protected override void Dead()
    {
        //--------------------------------
        // 死亡数
        CommonData.DeadCount++;

        // The death count is raised before the shared death handling runs.
        base.Dead();
    }

    // モーション初期設定
    protected override void InitMotion()
    {
        MotionWalk(true);
    }

    // 汎用的な勝利モーション
    protected override void MotionVictory()
    {
        MotionFan(false);
    }

    // 必殺技モーション
    public override void MotionSkill()
    {
        // Each call spends one skill crest and counts one skill use; the crest check itself is in
        // TapEnable.
        spine_.SetMotion(ID.MOTION.ATTACK_02, false, 0);

        // スキルクレスト
        CommonData.SkillCrest--;

        // スキル発動回数
        CommonData.UseSkill++;

		// ノルマカウント
		QuestUnsentData.UpdateQuestCount("SKILL");
    }

    // 参加開始
    protected override bool UpdateParticipate()
    {
        // During battle the target is recomputed every frame from the camera as -Camera.x - 270.
        if (InGame.Playing) {
            // バトル中は画面内に移動
            move_pos_ = -SpineManager.Camera.x - 540 + (540/2);
        }

        //--------------------------------
        // 参加開始
        if (WorldPos.x > move_pos_) {
            // Walking stops once x passes the target, or after more than PARTICIPATE_MAX_TIME (1.5
            // s) of walking; in that case the hero stays wherever it got to. Example: from -590
            // toward -270 at 300 units/s, arrival takes about 1.07 s.
            return true;
        }

        //--------------------------------
        // トータルの時間が過ぎたら開始位置に強制移動
        if (participate_time_ > PARTICIPATE_MAX_TIME) {
            return true;
        }

        //--------------------------------
        // 移動
        participate_time_ += Time.deltaTime;
        WorldPos.x += PARTICIPATE_SPEED * Time.deltaTime;

        return false;
    }

    // 戦闘開始
    protected override bool UpdateBattleStart()
    {
        //--------------------------------
        // モーションで判定
        if (spine_.IsEndAnimation == false) {
            return false;
        }

        return true;
    }

    // 戦闘終了完了チェック
    protected override bool CheckVictoryComplete()
    {
        // ファンモーションは一通り表示させる
        if (spine_.IsEndAnimation == false) {
            // Victory completes only after the fan motion started by MotionVictory has played to
            // its end.
            return false;
        }

        return true;
    }

    //---------------------------

    // 開始位置の横位置
    private float move_pos_;
}
