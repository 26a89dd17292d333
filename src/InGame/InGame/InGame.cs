/*
 * Runs the in-game battle as a state machine advanced by Update each frame. It loads the floor
 * background and enemy data, creates characters, plays an opening or boss event, and starts
 * battle. It then watches for a wipe-out on either side or a floor-change request, fades out,
 * advances CommonData.Floor and loops back to loading. Heroes, enemies, the mode, the pause flag
 * and the pending floor live in static fields, so InGameBG and others read them through HeroList,
 * EnemyList, Playing and Pause. The static ChangeFloor, Return1f and StartOpening steer what later
 * frames do. The constructor must run before Update, and OnDestroy releases the characters and
 * every manager it initialised.
 */
using UnityEngine;

public class InGame
{
    /// <summary>
    /// PLAYER_MAX sizes the hero array and ENEMY_MAX the enemy array; CreateObject fills all
    /// ENEMY_MAX enemy slots whatever the floor's enemy count.
    /// </summary>
    const int PLAYER_MAX = 6;
    const int ENEMY_MAX = 10;

    /// <summary> 階層変更で使う </summary>
    static int floor_next_;

    /// <summary> 描画テクスチャ </summary>
    Texture render_texture_;

    /// <summary> 背景 </summary>
    InGameBG ingame_bg_;

    /// <summary> ゲーム中ステータス </summary>
    static InGameStatus ingame_status_;

    /// <summary> 開始時のイベント </summary>
    Event.Opening event_opening_;

    /// <summary> フロアのイベント </summary>
    Event.Floor event_floor_;

    /// <summary> 全滅のイベント </summary>
    Event.Lose event_lose_;

    /// <summary> 1Fに帰る </summary>
    Event.Return1f event_return_1f_;

    /// <summary> タイマー </summary>
    float time_;

    /// <summary> 窓フラグ（開始フキダシ表示用） </summary>
    static bool opening_ = false;

    /// <summary> フロアデータ管理 </summary>
    InGameFloorDataManager floor_data_mgr_ = new InGameFloorDataManager();

    /// <summary> 動作中 </summary>
    public static bool Playing = false;

    /// <summary> 動作停止中 </summary>
    static bool pause_ = false;

    /// <summary> 味方キャラのリスト </summary>
    static CharacterHero[] hero_ = new CharacterHero[PLAYER_MAX];

    /// <summary> 敵キャラのリスト </summary>
    static CharacterEnemy[] enemy_ = new CharacterEnemy[ENEMY_MAX];

    /// <summary> フラグ（階層変更） </summary>
    static bool floor_change_ = false;

    /// <summary> モード </summary>
    static State ModeState = State.NONE;
    /// <summary>
    /// Normal flow is BG_LOAD, OBJECT_LOAD, CHARA_INIT, then EVENT_OPENING or EVENT_FLOOR or
    /// straight to BATTLE_START, then MAIN. MAIN can detour through EVENT, or leave to LOSE_WAIT
    /// then LOSE, to VICTORY, or to CHANGE_FLOOR. The RETURN_1F states are entered only through
    /// Return1f, and every ending passes FLOOR_END, which returns to BG_LOAD.
    /// </summary>
    public enum State
    {
        NONE,
        BG_LOAD,        //!< BGロード
        OBJECT_LOAD,    //!< オブジェクトロード
        CHARA_INIT,     //!< キャラ位置合わせ
        EVENT_OPENING,  //!< はじめの窓表示
        EVENT_FLOOR,    //!< フロアイベント表示
        BATTLE_START,   //!< マップ開始待ち
        MAIN,           //!< 状態管理
        EVENT,          //!< イベント中
        LOSE_WAIT,      //!< 負けになるまで待つ
        LOSE,           //!< 負けイベント中
        VICTORY,        //!< 勝利演出中
        RETURN_1F_START,
        RETURN_1F_UPDATE,
        CHANGE_FLOOR,   //!< 階層変更フェード開始
        CHANGE_FLOOR_FADE_OUT,  //!< 、、フェード終了待ち
        FLOOR_END,      //!< 終了待ち
        END,
    }

    /// <summary>ポーズ状態プロパティ</summary>
    public static bool Pause
    {
        get
        {
            // This reads true while an event is active or a Web.System.Error is set, even if
            // pause_ is false. The setter writes pause_ only, so setting false cannot clear those
            // two cases.
            return pause_ || Web.System.Error || Event.Manager.Active;
        }
        set
        {
            pause_ = value;
        }
    }
    #region "プロパティ"
    public static CharacterHero[] HeroList
    {
        get { return hero_; }
    }

    public static CharacterEnemy[] EnemyList
    {
        get { return enemy_; }
    }

    #endregion
    /// <summary> 言語変更通知 </summary>
    public static void ChangeLanguage()
    {
        // The guard covers calls made before the constructor has created the status panel.
        if (ingame_status_ != null)
        {
            ingame_status_.ChangeLanguage();
        }
    }

    /// <summary> コンストラクタ </summary>
    public InGame(GameObject ingame_bg, Texture render)
    {
        ingame_bg_ = ingame_bg.GetComponent<InGameBG>();
        render_texture_ = render;

        //! スパインマネージャ初期化
        SpineManager.Init();

        //! キャラクターオブジェクト初期化
        for (int j = 0; j < PLAYER_MAX; ++j)
        {
            // Every hero slot gets an object here, so later hero loops never meet null; enemy
            // slots are only filled in CreateObject.
            hero_[j] = new CharacterHero();
        }

        //! ダメージ管理初期化
        DamageManager.Init();
        //! イベント管理初期化
        Event.Manager.Init();

        //! ステータス初期化
        ingame_status_ = new InGameStatus();
        // The status panel reads CommonData in Init, so it shows the values current at
        // construction.
        ingame_status_.Init();

        //! 画面全体フェード管理初期化
        InGameFade.SetAll();

        //! メンバ初期化
        Playing = false;
        // Only pause_ is cleared here; the error and event parts of Pause are left as they are.
        Pause = false;
        floor_change_ = false;
        // The first floor starts loading on the next Update.
        ModeState = State.BG_LOAD;
    }

    /// <summary>終了</summary>
    public void OnDestroy()
    {
        //! メンバ初期化
        Playing = false;
        Pause = false;

        //! ヒロイン解放
        for (int i = 0; i < hero_.Length; ++i)
        {
            if (hero_[i] != null)
            {
                hero_[i].OnDestroy();
                // Slots are nulled, so enemy_ holds nulls until CreateObject runs again after a
                // new constructor.
                hero_[i] = null;
            }
        }
        //! エネミー解放
        for (int i = 0; i < enemy_.Length; ++i)
        {
            if (enemy_[i] != null)
            {
                enemy_[i].OnDestroy();
                enemy_[i] = null;
            }
        }

        //! ゲーム開始時のプレイヤー設定をクリア
        Script.Player.End();
        //! 黒フェード中になっているかもなので念のため
        InGameFade.Clear();

        //! ステータスアクターの破棄
        ingame_status_.OnDestroy();
        //! イベント管理を解放
        Event.Manager.OnDestroy();
        //! ダメージ管理クラスの破棄
        DamageManager.OnDestroy();
        //! すべてのスパインオブジェクトを破棄
        SpineManager.OnDestroy();
    }

    /// <summary>更新</summary>
    public void Update()
    {
        //! 描画
        Disp();

        //! ダメージ管理
        DamageManager.Disp();

        //! ステータス更新
        ingame_status_.Update();

        //! ポーズ
        if (pause_)
        {
            //! 通信エラーで、イベント（窓）中は強制実行
            if (!Web.System.Error || !Event.Manager.Active) 
            {
                // While pause_ is set, drawing, damage display and the status panel above still
                // run. The mode switch runs only when a Web.System.Error and an active event are
                // both present; every other case returns here.
                return;
            }
        }

        //! モードごとの処理
        switch (ModeState)
        {
            // BG_LOAD does its work in a single frame. The floor-data request it starts is what
            // OBJECT_LOAD and BATTLE_START later wait on.
            case State.BG_LOAD:
		        //! パーティ側デッキ更新
                Party.RefreshHero();
		        //! フロアデータ更新開始（1フロア目以外）
                floor_data_mgr_.Start();
		        //! 背景読み込み
                ingame_bg_.SetAtlas(BgData.GetAtlasId(CommonData.Floor));
		        //! 次の処理へ
                ModeState = State.OBJECT_LOAD;
                break;

            case State.OBJECT_LOAD:
		        //! 背景準備OK？
                if (!ingame_bg_.Ready)
                {
                    // OBJECT_LOAD polls every frame until the background atlas has loaded.
                    break;
                }
		        //! キャラデータ準備OK？
                if (!FloorData.ExistData(CommonData.Floor))
                {
                    // It also waits until enemy data for the current floor has arrived through
                    // InGameFloorDataManager.
                    break;
                }
		        //! キャラを作成
                CreateObject();
		        //! 次の処理へ
                ModeState = State.CHARA_INIT;
                break;

            case State.CHARA_INIT:
		        //! 生成中のキャラがいる
                if (!ObjLoadingCheck())
                {
                    // Waits while any hero or enemy still reports Loading.
                    break;
                }
		        //! 開始待機状態になるよう設定
                StartFloor();
		        //! ゲーム中ステータス初期化
                ingame_status_.Reset();
		        //! 背景位置の初期化
                ingame_bg_.InitX();
                {
			        //! ボスを探す
                    CharacterEnemy boss = null;
                    // Every slot is scanned, and non-Ready ones are skipped. If several bosses
                    // exist, the last one found is kept.
                    for (int i = 0; i < enemy_.Length; i++)
                    {
                        if (!enemy_[i].Ready)
                        {
                            continue;
                        }
                        if (enemy_[i].Enemy.Origin.IsBoss)
                        {
                            boss = enemy_[i];
                        }
                    }

			        //! 開始イベントの表示
                    if (opening_)
                    {
                        // The opening takes priority over a boss event. opening_ is set by
                        // StartOpening and cleared when the opening finishes, so it plays once per
                        // request.
                        event_opening_.Start();
                        ModeState = State.EVENT_OPENING;
                    }
			        //! 出現イベント
                    else if (boss != null)
                    {
                        //! ボスのフロアイベント
                        event_floor_.Start(boss);
                        // The boss found above is handed to the floor event.
                        ModeState = State.EVENT_FLOOR;
                    }
                    else
                    {
                        //! 画面表示
                        InGameFade.In();
                        // With no event, the screen fades in at once. On the first floor this In
                        // consumes the full-screen fade armed by SetAll in the constructor.
                        ModeState = State.BATTLE_START;
                    }
                }
                break;

            case State.EVENT_OPENING:
                event_opening_.Update();
                if (!event_opening_.Done)
                {
                    break;
                }
                opening_ = false;
                // This path reaches BATTLE_START without calling InGameFade.In, unlike
                // EVENT_FLOOR.
                ModeState = State.BATTLE_START;
                break;

            case State.EVENT_FLOOR:
                event_floor_.Update();
                if (!event_floor_.Done)
                {
                    break;
                }
                // The fade-in happens only after the boss event is done, so the event plays before
                // the screen is revealed.
                InGameFade.In();
                ModeState = State.BATTLE_START;
                break;

            case State.BATTLE_START:
		        //! 移送中のキャラがいる
                if (!CheckCharacterIdle())
                {
                    // Battle waits until every Ready character stands at its start position.
                    break;
                }
		        //! 次の階層データ準備中
                if (!floor_data_mgr_.Done)
                {
                    // It also waits for the look-ahead floor-data request started in BG_LOAD.
                    break;
                }
		        //! 移送完了次第開始
                BattleStart();
		        //! ゲーム状態を更新
                Playing = true;
                // Playing is true only from here until an ending, so InGameBG scrolls only during
                // actual battle.
                ModeState = State.MAIN;
                break;

            case State.MAIN:
		        //! イベント発生中
                if (Event.Manager.Active)
                {
                    // A running event moves the mode to EVENT. Otherwise a pending ChangeFloor
                    // request stops play and starts the fade-out.
                    ModeState = State.EVENT;
                }
			    //! フロア遷移フラグチェック
                else if (floor_change_)
                {
                    Playing = false;
                    ModeState = State.CHANGE_FLOOR;
                }

                // This runs every MAIN frame after the checks above; because it comes last, any
                // mode it sets replaces the one just chosen.
                CheckFloorChange();
                break;

            case State.EVENT:
                // Drives the event manager until it reports inactive, then resumes MAIN.
                Event.Manager.Update();
                if (Event.Manager.Active)
                {
                    break;
                }
                ModeState = State.MAIN;
                break;

            case State.LOSE_WAIT:
                // The countdown uses scaled deltaTime. The 0.5 s set in CheckFloorChange takes
                // about 0.25 real seconds when Main has set timeScale to 2.
                time_ -= Time.deltaTime;
                if (time_ <= 0.0f)
                {
                    event_lose_.Start();
                    ModeState = State.LOSE;
                }
                break;

            case State.LOSE:
                event_lose_.Update();
                if (!event_lose_.Done)
                {
                    break;
                }
                // A lose event ends in FLOOR_END with whatever floor_next_ currently holds.
                ModeState = State.FLOOR_END;
                break;

            case State.VICTORY:
                time_ -= Time.deltaTime;
                if (time_ <= 0.0f)
                {
			        //! 次の階層設定
                    floor_next_ = CommonData.Floor + 1;
                    // Random.value lies in 0..1, so the chance to skip a floor equals Skip1FRate.
                    // For example, from floor 3 with a rate of 0.2, the next floor is 4, or 5
                    // about one time in five.
                    if (Random.value < CommonData.Skip1FRate)
                    {
                        floor_next_++;
                    }
                    ModeState = State.CHANGE_FLOOR;
                }
                break;

            case State.RETURN_1F_START:
                // Playing is cleared before the return event so the background stops following
                // heroes.
                Playing = false;
                event_return_1f_.Start();
                ModeState = State.RETURN_1F_UPDATE;
                break;

            case State.RETURN_1F_UPDATE:
                event_return_1f_.Update();
                if (!event_return_1f_.Done)
                {
                    break;
                }
                ModeState = State.FLOOR_END;
                break;

            case State.CHANGE_FLOOR:
                // Uses the full-screen fade if one is armed, otherwise the black animation.
                InGameFade.Out();
                ModeState = State.CHANGE_FLOOR_FADE_OUT;
                break;

            case State.CHANGE_FLOOR_FADE_OUT:
                if (!InGameFade.Done)
                {
                    break;
                }
                // HeroData is told of the floor change only once the screen is fully faded out.
                HeroData.FloorChange();
                ModeState = State.FLOOR_END;
                break;

            case State.FLOOR_END:
		        //! 送信中ならフロア遷移しない
                if (Web.System.Active)
                {
                    break;
                }
                foreach (CharacterHero hero in hero_)
                {
                    // Every hero slot is reset, Ready or not.
                    hero.Reset();
                }
                SpineManager.ChangeFloor();
                floor_change_ = false;
                // floor_next_ was set by VICTORY, ChangeFloor or Return1f, and becomes the current
                // floor here.
                CommonData.Floor = floor_next_;
                UnsentData.ChangeFloor();
                // The save happens after the floor and unsent data are updated, so it stores the
                // new floor.
                SaveData.Save(true);
                // Loops back to load the new floor.
                ModeState = State.BG_LOAD;
                break;
        }
    }

    /// <summary> 階層変更 </summary>
    public static void ChangeFloor(int floor)
    {
        // Only records the request; it takes effect when MAIN next sees floor_change_.
        floor_next_ = floor;
        floor_change_ = true;
    }

    /// <summary> キャラ1Fに戻って階層を変更 </summary>
    public static void Return1f()
    {
        ChangeFloor(1);

        // Forces the mode directly from any state. It clears pause_ so the pause gate in Update
        // lets RETURN_1F_START run.
        ModeState = State.RETURN_1F_START;

        //! ポーズ解除
        pause_ = false;
    }

    /// <summary>開始チュートリアルを表示</summary>
    public static void StartOpening()
    {
        // Consumed at the next CHARA_INIT.
        opening_ = true;
    }

    /// <summary>描画</summary>
    public void Disp()
    {
        // The render texture is drawn every frame at the in-game camera y, before any mode logic
        // runs.
        Garrimex.Sprite.Disp(render_texture_, 0, Config.IN_GAME_CAMERA_Y, Garrimex.Attribute.NORMAL);
    }

    /// <summary>キャラを作る</summary>
    void CreateObject()
    {
        // Only the first ENEMY_MAX entries of the floor's list get a character.
        EnemyData[] enemy_data = EnemyData.GetList(CommonData.Floor);

        for (int i = 0; i < ENEMY_MAX; ++i)
        {
            if (i < enemy_data.Length)
            {
                // Known enemy types get their own subclass, and any other type gets a plain enemy
                // of default size.
                switch (enemy_data[i].Origin.EnemyType)
                {
                    case ID.ENEMY_TYPE.LICH:    enemy_[i] = new Lich(); break;          //ガイコツ
                    case ID.ENEMY_TYPE.DRAGON:  enemy_[i] = new Dragon(); break;        //ドラゴン
                    case ID.ENEMY_TYPE.GOLEM:   enemy_[i] = new Golem(); break;         //ゴーレム

                    default: enemy_[i] = new CharacterEnemy(Config.CHARA_DEFAULT_SIZE); break;             //ノーマルエネミー
                }
       
                //! プレイヤーが更新待ちでも演出できるようにHPを初期化しておく
                enemy_data[i].Hp = enemy_data[i].HpMax;
                // HP was reset to max just above, before Create.
                enemy_[i].Create(enemy_data[i].Id);
            }
            else
            {
                // Unused slots get a plain enemy on which Create is not called, so later loops
                // never meet null.
                enemy_[i] = new CharacterEnemy(Config.CHARA_DEFAULT_SIZE);
            }
        }

		//　フクロウの出現判定
        if(GameCalc.IsOwlAppear() == true)
        {
            // The owl is created only when GameCalc.IsOwlAppear returns true.
            OwlObject.Create();
        }
    }

    /// <summary>新しい階層の準備（最初の1回でもこれを通す）</summary>
    void StartFloor()
    {
        // The dead count restarts each floor. CheckFloorChange compares it with
        // GAMEOVER_DEAD_COUNT, and InGameStatus shows it as hearts.
        CommonData.DeadCount = 0;

        for (int i = 0; i < hero_.Length; i++)
        {
            // StartFloor is called on every slot, whether Ready or not.
            hero_[i].StartFloor();
        }
        for (int i = 0; i < enemy_.Length; i++)
        {
            enemy_[i].StartFloor();
        }
    }

    /// <summary>移送中のキャラがいるかどうかチェック</summary>
    public bool CheckCharacterIdle()
    {
        for (int i = 0; i < hero_.Length; i++)
        {
            // Non-Ready slots are skipped, so unused enemy slots never block the start.
            if (!hero_[i].Ready)
            {
                continue;
            }
            if (!hero_[i].IsStartPos)
            {
                return false;
            }
        }
        for (int i = 0; i < enemy_.Length; i++)
        {
            if (!enemy_[i].Ready)
            {
                continue;
            }
            if (!enemy_[i].IsStartPos)
            {
                return false;
            }
        }
        // Returns true when every Ready character is at its start position, including when none
        // are Ready.
        return true;
    }

    /// <summary>戦闘開始</summary>
    public void BattleStart()
    {
        for (int i = 0; i < hero_.Length; i++)
        {
            if (!hero_[i].Ready)
            {
                continue;
            }
            // Only Ready characters are told to start fighting.
            hero_[i].BattleStart();
        }
        for (int i = 0; i < enemy_.Length; i++)
        {
            if (!enemy_[i].Ready)
            {
                continue;
            }
            enemy_[i].BattleStart();
        }
    }

    /// <summary>次の階層へ進むか、最初に戻る処理</summary>
    void CheckFloorChange()
    {
        //! ヒロイン全滅
        if (CheckExistence(hero_) || CommonData.DeadCount >= Config.GAMEOVER_DEAD_COUNT)
        {
            // The loss check comes first, so if both sides are wiped out in the same frame the
            // game counts it as a loss. It triggers when every Ready hero is dead or DeadCount
            // reaches GAMEOVER_DEAD_COUNT.
            foreach (CharacterEnemy enemy in enemy_)
            {
                if (!enemy.Ready)
                {
                    continue;
                }
                enemy.Victory();
            }
            Playing = false;
            // A loss waits 0.5 s before the lose event, and a victory waits 1.5 s before the next
            // floor is set.
            time_ = 0.5f;
            ModeState = State.LOSE_WAIT;
        }
        //! エネミー全滅
        else if (CheckExistence(enemy_))    //敵全滅した
        {
            foreach (CharacterHero hero in hero_)
            {
                if (!hero.Ready)
                {
                    continue;
                }
                hero.Victory();
            }
            time_ = 1.5f;
            Playing = false;
            ModeState = State.VICTORY;
        }
    }

    /// <summary>キャラ作成中のチェック</summary>
    bool ObjLoadingCheck()
    {
        // Returns false as soon as any hero or any enemy is still Loading.
        bool flag = true;
        foreach (CharacterHero hero in hero_)
        {
            if (hero.Loading)
            {
                flag = false;
                break;
            }
        }
        foreach (CharacterEnemy enemy in enemy_)
        {
            if (enemy.Loading)
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>全滅で使用</summary>
    bool CheckExistence(Character[] character)
    {
        // Returns true when every Ready character is dead. With no Ready characters it also
        // returns true, so a floor with no Ready enemy counts as an enemy wipe-out.
        foreach (Character i in character)
        {
            if (!i.Ready)
            {
                continue;
            }
            if (!i.IsDead)
            {
                return false;
            }
        }
        return true;
    }

}
