/*
 * Handles the enemy side of a battle. It builds an enemy from the current floor's data, places it
 * by slot number, resolves incoming hits with a random guard roll, and, when its fade ends, pays
 * money, counts the kill and rolls for drops. Damage records the last hero that hit it in
 * damage_hero_, and Drop reads that value, so the drop rolls use the hero who struck last. Friend
 * and Other point at the game's enemy and hero lists respectively.
 */
using UnityEngine;

/// <summary>
/// 敵クラス
/// </summary>
public class CharacterEnemy : Character
{
    // クラスID
    public const int CLASS_ID_LICH = 2; // リッチ
    public const int CLASS_ID_DRAGON = 3; // ドラゴン
    public const int CLASS_ID_GOLEM = 4; // ゴーレム

    // 最後にダメージを与えた味方
    protected HeroData damage_hero_;

    //--------------------------------
    // 生成 / 削除
    public CharacterEnemy(float size=Config.CHARA_DEFAULT_SIZE) : base(size)
    {
        // Enemies use Front -1, so shared code that multiplies by Front mirrors their sprite,
        // their colliders and their walk direction.
        Front = -1f;
        RotationDir = Config.DEG_Y_180;

        Friend = InGame.EnemyList;
        Other = InGame.HeroList;
        Ai = new Ai(this, 100f);
    }

    // 生成 / id=キャラクターＩＤ
    public override void Create(int id)
    {
        // base.Create stores id_ and runs InitPos first; the floor's enemy data is loaded only
        // afterwards.
        base.Create(id);

        // キャラクターパラメータ
        Chara = Enemy = EnemyData.GetData(CommonData.Floor, id_);

        // ＡＩ
        if (Enemy.FloorBoss) {
            // フロアボス
            Ai.AutoUseSkillRate = Enemy.Origin.SkillRating;
        }

        // Spine
        CreateSpineChara();
    }

    // 削除
    public override void Delete()
    {
        base.Delete();

        DeleteSpine();

        Enemy = null;
        Chara = null;
        damage_hero_ = null;
    }

    // ステージ切り替え
    public override void ChangeFloor()
    {
        base.ChangeFloor();
        // After the attack processes are stopped, the enemy object is destroyed rather than kept
        // for the next floor.
        Destroy();
    }
    
    // 被ダメージ
    public override void Damage(int attacker, bool skill = false)
    {
		// 攻撃した味方を保持
		damage_hero_ = HeroData.GetData(attacker);

        // Damage is computed from the attacking hero's data. A guard succeeds when GuardRating
        // exceeds a random value in 0..1, and a success halves the damage by a right shift, so 25
        // becomes 12. A result of zero or less is a miss, and the number is still shown.
        int damage = GameCalc.DamageCalc(damage_hero_, Enemy, skill);
        if (damage > 0) {
            // ガードの計算
            if (Enemy.Origin.GuardRating > UnityEngine.Random.value) {
                // ガード成功
                SePlayer.Play(ID.SE.youtobe_se_17);

                // ガード成功はダメージ半分
                damage >>= 1;
            } else {
                // ガード失敗
                SePlayer.Play(ID.SE.youtobe_se_15);
            }

            // ダメージ
            Enemy.SubHp(damage);

        } else {
            // ミス
            SePlayer.Play(ID.SE.youtobe_se_17);
        }

        // ダメージ表示
        DamageManager.Start(this, damage);
    }
    
    // 初期位置
    protected override void InitPos()
    {
        //--------------------------------
        // 横位置
        float base_w = 540.0f;
        // id_ selects a 540-wide band shifted right by one band: slot 0 lands between 640 and 1080
        // and slot 1 between 1180 and 1620, which leaves a 100-unit gap between neighbouring
        // slots.
        float x = UnityEngine.Random.Range((base_w * id_) + 100f + base_w, (base_w * (id_ + 1)) + base_w);

        //--------------------------------
        // 高さ
        float y = UnityEngine.Random.Range(100f, 200f);

        WorldPos = new Vector3(x, y, 0f);
    }

    // モーション初期設定
    protected override void InitMotion()
    {
        MotionIdle(true);
    }

    // 参加開始
    protected override bool UpdateParticipate()
    {
        return true;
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

    // 戦闘開始モーション
    protected override void MotionBattleStart()
    {
        spine_.SetMotion(ID.MOTION.CHANGE, false, 0);
        spine_.TrackTime = 1f / 3f;
    }

    // 消滅開始
    protected override bool UpdateExtinction()
    {
        // Rewards are granted once, on the frame the fade ends, before Character hides the enemy
        // and marks it dead.
        if (spine_.IsEndExtinction == false) {
            return false;
        }

        //--------------------------------
        // 消滅演出終了

        // ドロップ
        Drop();

        // 撃破累計数
        CommonData.Kill++;

        // ノルマカウント
        QuestUnsentData.UpdateQuestCount(OriginEnemyType.GetData((int)Enemy.Origin.EnemyType).Label);

        return true;
    }

    // ドロップ
    private void Drop()
    {
        //--------------------------------
        // 所持金
        int drop_money = GameCalc.DropMoney(CommonData.Floor);
        // Money is paid for every defeated enemy, even when no hero was recorded.
        CommonData.Money += drop_money;

        //--------------------------------
        // 未送信データ
        UnsentData.DropMoney(drop_money, CommonData.Floor);

        //--------------------------------
        // ドロップアイテム抽選
        if (damage_hero_ != null) {
            // Item drops need a recorded hero. The chest is rolled first, and the skill crest is
            // rolled only when the chest roll fails, so at most one of them appears.
            if (GameCalc.IsDrop(damage_hero_)) {
                // ドロップアイテム
                TreasureChest.Create(WorldPos, Enemy.OriginDropItem);
            } else if(GameCalc.IsSkillCrestDrop(damage_hero_)) {
                // スキルクレスト
                SkillCrest.Create(WorldPos);
            }
        }
    }

    //--------------------------------
    // 敵の情報
    public EnemyData Enemy { get; private set; }
}
