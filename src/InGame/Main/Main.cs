/*
 * Scene entry that owns the in-game and out-game halves. Start builds both and starts the music.
 * UpdateMain advances shop effects, applies any pending speed change, updates InGame and then
 * OutGame, and adds play time while unpaused.
 */
using UnityEngine;
using Web;
using Garrimex;

/// <summary>メインシーン</summary>
public class Main : BaseScene
{
    #region フィールド

    #region [InGame]

    [HeaderAttribute("InGame")]
    [SerializeField]
    private Texture InGameRender;

    /// <summary>3D背景</summary>
    [SerializeField]
    private GameObject InGameBG;

    #endregion
    /// <summary>インゲーム</summary>
    InGame ingame_;

    /// <summary>アウトゲーム</summary>
    OutGame outgame_;

    /// <summary>ポーズフラグ</summary>
    public static bool Pause
    {
        get
        {
            return InGame.Pause || OutGame.Pause;
        }
        set
        {
            // Setting writes both sides. Reading is true if either side is paused, which includes
            // InGame's event and error cases.
            InGame.Pause = OutGame.Pause = value;
        }
    }

    //! ゲームスピードの変更
    static float speed_ = 1.0f;
    static bool change_speed_ = false;

    /// <summary>ゲームスピードの変更関数</summary>
	public static void ChangeSpeed()
    {
        // The speed is the product of the two rates, for example 1.5 and 2 give 3x. It is applied
        // on the next UpdateMain.
        speed_ = (CommonData.GameSpeedRate * CommonData.ShopGameSpeedRate);
        change_speed_ = true;
    }
    #endregion

    /// <summary>Unity開始</summary>
    public void Start()
    {
        ingame_ = new InGame(InGameBG, InGameRender);
        outgame_ = new OutGame();
        Pause = false;

        //! BGM再生
        BgmPlayer.Play(Id.Bgm.YOUTOBE_BGM_01, 0.5f, true);
        HpGauge.Init();
    }

    /// <summary>Unity終了</summary>
    public override void OnDestroy()
    {
        HpGauge.Destroy();
        ingame_.OnDestroy();
        outgame_.OnDestroy();
        // Restores normal speed so a changed timeScale does not outlive the scene.
        Time.timeScale = 1.0f;
    }

    /// <summary>更新</summary>
    public override void UpdateMain()
    {
        ShopEffect.System.Update();

        if (change_speed_)
        {
            // timeScale also scales deltaTime, so InGame's countdowns, background easing and
            // PlaySec all run faster at higher speed.
            change_speed_ = false;
		    //ゲームスピード変更
            Time.timeScale = speed_;
        }
		
		//ゲーム進行
        ingame_.Update();
        //アウトゲーム更新
        outgame_.Update();

        if (!Pause)
        {
            SaveData.PlaySec += Time.deltaTime;
        }
    }
}
