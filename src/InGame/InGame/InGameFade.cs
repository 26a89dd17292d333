/*! @ingroup VitalizeGirl
    @addtogroup InGame
    @{
*/

/// <summary>全体フェード管理静的クラス</summary>
public static class InGameFade
{
    /// <summary> タスク </summary>
    static Garrimex.Task task_;

    /// <summary> フェードインフラグ </summary>
    static bool in_;

    /// <summary> パターン再生終了フラグ </summary>
    static bool done_;

    /// <summary> 画面全体フェードが終わったかどうか取るフラグ </summary>
    static bool all_done_;

    /// <summary> 画面全体フェード追加フラグ（１回） </summary>
    static bool all_;

    /// <summary> 黒フェードアニメーションプレイヤー </summary>
    static Garrimex.AePlayer ae_ = null;

    /// <summary>画面全体フェードを掛ける</summary>
    public static void SetAll()
    {
        // Arms one full-screen fade: the next In or Out uses Garrimex.Fade instead of the black
        // animation and disarms it.
        all_ = true;
    }
    public static void In()
    {
        //! フラグ反映
        all_done_ = all_;
        // all_done_ records which mechanism this call used, so Done polls the matching one.
        if (all_)
        {
            all_ = false;
            Garrimex.Fade.In(Config.FADE_SPEED);
        }
        else
        {
            //! 準備
            if (null == ae_)
            {
                Init();
            }

            in_ = true;
            // Fade-in plays animation 1 and fade-out plays animation 0, both on the same lazily
            // created player; done_ is set later by Disp.
            ae_.Play(1);
            done_ = false;
        }
    }

    public static void Out()
    {
        //! フラグ反映
        all_done_ = all_;
        if (all_)
        {
            all_ = false;
            Garrimex.Fade.Out(Config.FADE_SPEED);
        }
        else
        {
            //! 準備
            if (null == ae_)
            {
                Init();
            }

            in_ = false;
            ae_.Play(0);
            done_ = false;
        }
    }

    public static bool Done
    {
        // A full-screen fade counts as done once Fade.Check returns false; otherwise Done reports
        // the done_ value set by Disp.
        get { return all_done_ ? !Garrimex.Fade.Check() : done_; }
    }

    public static void Clear()
    {
        Destroy();
    }

    /// <summary>黒の幕あけタスク</summary>
    static void Init()
    {
        if (null == ae_)
        {
            Garrimex.Atlas atlas = Loader.Atlas.Load(Id.Atlas.FADE);
            ae_ = Loader.AePlayer.Load(Id.Ae.FADE, atlas, true);
            ae_.Loop = false;
            // The task calls Disp every frame for as long as the player exists.
            task_ = new Garrimex.Task(Disp, Garrimex.Priority.USER_INGAME_FADE);
        }
    }

    /// <summary>メンバ破棄</summary>
    static void Destroy()
    {
        if (null != ae_)
        {
            ae_.Delete();
            ae_ = null;
            task_.Clear();
            task_ = null;
        }
    }

    /// <summary>描画</summary>
    static void Disp()
    {
        Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
        ae_.Disp();
        // done_ is set on the first frame that reaches the end frame.
        if (!done_ && ae_.EndFrame)
        {
            done_ = true;

            //! イン終了時は削除
            if (in_)
            {
                // After a fade-in, the player and its task are freed. After a fade-out they stay
                // and keep drawing each frame until Clear or the next fade-in finishes.
                Destroy();
            }
        }
        Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
    }
}
