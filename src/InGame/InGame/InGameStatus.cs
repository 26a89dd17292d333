/*
 * Draws the in-game status panel: level, name and floor texts, life hearts, skill crest slots and
 * the return-to-1F button. Init copies the current CommonData values and sets the panel up. Each
 * Update then compares those cached copies with CommonData and rewrites only what changed before
 * drawing. Tapping the return button hands control to the Return1F helper until it reports done.
 * ChangeLanguage rebuilds the localised texts from the cached values.
 */
using System.Collections.Generic;
using UnityEngine;

/*! @ingroup VitalizeGirl
    @addtogroup InGame
    @{
*/

/// <summary>ゲーム中ステータス表示</summary>
public class InGameStatus
{
    enum Step
    {
        FREE,
        RETURN,     //! 1Fに戻るボタン押下で、ポータンファイターの帰りの処理
        END,
    }

    /// <summary>動作ステップ</summary>
    Step step_;

    /// <summary>アトラスポインタ</summary>
    Garrimex.Atlas atlas_;

    /// <summary>アニメーションプレイヤー</summary>
    Garrimex.AePlayer ae_status_;

    /// <summary>スキルクレストアニメーションプレイヤー</summary>
    Garrimex.AePlayer ae_skillcrest_;

    /// <summary> スキルクレスト表示レイヤーテーブル </summary>
    int[] frame_tbl_ = new int[] { 16, 14, 12, 10, 8, 6, 4, 2, 0 };
    /// <summary>
    /// These are layer indices in the skill animation: crest frames sit on even layers from 16 down
    /// to 0, and stones on odd layers from 17 down to 1. Entry i of each table belongs to slot i.
    /// </summary>
    int[] stone_tbl_ = new int[] { 17, 15, 13, 11, 9, 7, 5, 3, 1 };

    /// <summary> スキルポイント保持 </summary>
    int skill_crest_;
    int skill_crest_max_;
    /// <summary>
    /// LifeUpdate compares this with ActiveHeroCount, and Reset zeroes it each floor so the hearts
    /// are recomputed.
    /// </summary>
    int active_hero_num_ = 0;

    /// <summary>レベル</summary>
    int user_lv_ = 1;

    /// <summary>名前</summary>
    string user_name_ = string.Empty;

    /// <summary>倒れた数</summary>
    int dead_count_ = 6;

    /// <summary>現在の階層</summary>
    int floor_ = 1;

    //! 1Fに戻るボタン押下で、1Fに戻る処理
    Return1F return_1f_;

    /// <summary>テキストの実体</summary>
    Garrimex.Text.Environment env_;

    /// <summary>言語変更通知用 </summary>
    public void ChangeLanguage()
    {
        ae_status_[AeInGameStatus.LEVELTEXT].String = OriginSysText.GetData("INGAME_LV").Text + user_lv_.ToString();
        ae_status_[AeInGameStatus.STAGETEXT].String = OriginSysText.GetData("INGAME_STAGE").Text;
        ae_status_[AeInGameStatus.FLOORTEXT].String = floor_.ToString() + OriginSysText.GetData("INGAME_F").Text;
    }

    /// <summary> コンストラクタ</summary>
    public InGameStatus()
    {
        // Both animation players share the STATUS atlas.
        atlas_ = Loader.Atlas.Load(Id.Atlas.STATUS);
        ae_status_ = Loader.AePlayer.Load(Id.Ae.INGAMESTATUS, atlas_, false);
        ae_skillcrest_ = Loader.AePlayer.Load(Id.Ae.SKILL, atlas_, false);
    }

    /// <summary>初期化処理</summary>
    public void Init()
    {
        user_lv_ = CommonData.Lv;
        user_name_ = CommonData.Name;
        skill_crest_ = CommonData.SkillCrest;
        skill_crest_max_ = CommonData.MaxSkillCrest;
        dead_count_ = CommonData.DeadCount;
        floor_ = CommonData.Floor;
        ae_status_[AeInGameStatus.LEVELTEXT].String = OriginSysText.GetData("INGAME_LV").Text + user_lv_.ToString();
        ae_status_[AeInGameStatus.NAMETEXT].String = user_name_;
        ae_status_[AeInGameStatus.STAGETEXT].String = OriginSysText.GetData("INGAME_STAGE").Text;
        ae_status_[AeInGameStatus.FLOORTEXT].String = floor_.ToString() + OriginSysText.GetData("INGAME_F").Text;
        ae_status_.Loop = false;
        // Frame 0 shows every heart; LifeUpdate later plays the frame matching the losses.
        ae_status_.Play(0);             //ハートを全て点灯

        //! 使えないスキルのえさを非表示
        for(int i = 0; i < (Config.SKILLCREST_MAX - skill_crest_max_); i++)
        {
            // Hides the frame layers of unearned slots. For example, with SKILLCREST_MAX of 9 and
            // a max of 4, layers 0, 2, 4, 6 and 8 are hidden, which are slots 4 to 8.
            ae_skillcrest_[i * 2].Visible = false;
        }

        //! 残弾数表示更新
        for (int i = 0; i < Config.SKILLCREST_MAX; i++)
        {
            if (skill_crest_ > i)
            {
                // 17 - i*2 is the same layer as stone_tbl_[i]. Stones for slots below the
                // remaining crest count are shown.
                ae_skillcrest_[17 - i * 2].Visible = true;
            }
            else
            {
                ae_skillcrest_[17 - i * 2].Visible = false;
            }
        }
        //! スキルの入手数だけ残弾数枠を表示
        ae_skillcrest_.Loop = false;
        // Playing frame skill_crest_max_ shows that many slot frames.
        ae_skillcrest_.Play(skill_crest_max_);

        step_ = Step.FREE;

        //! テキスト用
        env_ = new Garrimex.Text.Environment(64, TextAlignment.Center, 0, 0, true);
        env_.FontSize = 22;
        // This text setup is for the return button label and is applied in Disp.
        env_.SetEdge(4, Garrimex.ColorEx.White);
    }

    /// <summary>フロア毎の初期化</summary>
    public void Reset()
    {
        active_hero_num_ = 0;
    }

    /// <summary>更新処理</summary>
    public void Update()
    {
        UserLvUpdate();
        UserNameUpdate();
        FloorUpdate();
        LifeUpdate();
        SkillCrestUpdate();
        Disp();
    }

    /// <summary>破棄処理</summary>
    public void OnDestroy()
    {
        if (atlas_ != null)
        {
            atlas_ = null;
        }
        if (ae_status_ != null)
        {
            ae_status_.Delete();
            ae_status_ = null;
        }
        if (ae_skillcrest_ != null)
        {
            ae_skillcrest_.Delete();
            ae_skillcrest_ = null;
        }
        env_ = null;
    }

    /// <summary>ゲーム中ステータス表示の再生</summary>
    void Play()
    {
        if (ae_status_ != null)
        {
            ae_status_.Play();
        }
        if (ae_skillcrest_ != null)
        {
            ae_skillcrest_.Play();
        }
    }

    /// <summary>ゲーム中ステータス表示の停止</summary>
    void Stop()
    {
        if (ae_status_ != null)
        {
            ae_status_.Stop();
        }
        if (ae_skillcrest_ != null)
        {
            ae_skillcrest_.Stop();
        }
    }

    /// <summary>描画</summary>
    void Disp()
    {
        if (ae_status_ != null)
        {
            //! テキスト
            ae_status_.Disp();
            // The label and its environment are reapplied every frame, so a language change shows
            // up without extra work.
            ae_status_[AeInGameStatus.FLOORBACK_TEXT].Environment = env_;
            ae_status_[AeInGameStatus.FLOORBACK_TEXT].String = OriginSysText.GetData("MENU_1F_RETURN").Text;
            switch (step_)
            {
                case Step.FREE:
                    // Taps are ignored while OutGame.PauseTab is set. During RETURN the button is
                    // not checked, so one return runs to completion.
                    if (ae_status_[AeInGameStatus.FLOORBACKBUTTON].Tap && !OutGame.PauseTab)
                    {
                        return_1f_.Start();
                        step_ = Step.RETURN;
                    }
                    break;
                case Step.RETURN:
                    return_1f_.Update();
                    if (return_1f_.Done)
                    {
                        step_ = Step.FREE;
                    }
                    break;
            }
        }

        if (ae_skillcrest_ != null)
        {
            //! スキルクレスト
            ae_skillcrest_.Disp();
        }
    }

    void UserLvUpdate()
    {
        if (user_lv_ == CommonData.Lv)
        {
            return;
        }
        user_lv_ = CommonData.Lv;
        ae_status_[AeInGameStatus.LEVELTEXT].String = OriginSysText.GetData("INGAME_LV").Text + user_lv_.ToString();
    }

    void UserNameUpdate()
    {
        if (user_name_ == CommonData.Name)
        {
            return;
        }
        user_name_ = CommonData.Name;
        ae_status_[AeInGameStatus.NAMETEXT].String = user_name_;
    }

    void FloorUpdate()
    {
        if (floor_ == CommonData.Floor)
        {
            return;
        }
        floor_ = CommonData.Floor;
        ae_status_[AeInGameStatus.FLOORTEXT].String = floor_.ToString() + OriginSysText.GetData("INGAME_F").Text;
    }

    void LifeUpdate()
    {
        // Skips the update when neither the dead count nor the active hero count has changed.
        if (dead_count_ == CommonData.DeadCount && active_hero_num_ == ActiveHeroCount())
        {
            return;
        }
        dead_count_ = CommonData.DeadCount;
        if(dead_count_ > 6) {
            dead_count_ = 6;
        }
        int frame = dead_count_;
        active_hero_num_ = ActiveHeroCount();
        // The frame is the dead count capped at 6, unless fewer heroes are active than 6 minus
        // dead. For example, DeadCount 1 with 3 active heroes gives 3 < 5, so frame 3.
        if (active_hero_num_ < (6 - dead_count_))
        {
            frame = 6 - active_hero_num_;
        }
        ae_status_.Play(frame);
    }

    void SkillCrestUpdate()
    {
        //! スキル獲得数の更新
        if (skill_crest_max_ != CommonData.MaxSkillCrest)
        {
            skill_crest_max_ = CommonData.MaxSkillCrest;
            // Replays the animation at the new max, then forces the newest slot's frame visible.
            // MaxSkillCrest must be between 1 and 9 here, or frame_tbl_ is indexed outside its
            // range.
            ae_skillcrest_.Play(skill_crest_max_);

            //! 一番上の数を強制的に表示
            ae_skillcrest_[frame_tbl_[skill_crest_max_ - 1]].Visible = true;
        }

        //! 残スキル回数の更新
        if (skill_crest_ != CommonData.SkillCrest)
        {
            skill_crest_ = CommonData.SkillCrest;

            int l = 0;
            //! 表示
            for(; l < skill_crest_; l++)
            {
                // The first skill_crest_ stones are shown and the rest up to the max are hidden.
                // For example, 2 of 5 shows layers 17 and 15 and hides 13, 11 and 9.
                ae_skillcrest_[stone_tbl_[l]].Visible = true;
            }
            //! 消去
            for (; l < skill_crest_max_; l++)
            {
                ae_skillcrest_[stone_tbl_[l]].Visible = false;
            }
        }

    }

    int ActiveHeroCount()
    {
        List<HeroData> list = HeroData.GetList();
        int count = 0;
        foreach (var hero in list)
        {
            // Counts heroes that are alive and have EscapeFloor at 0.
            if (hero.IsDead || hero.EscapeFloor != 0)
            {
                continue;
            }
            count++;
        }       

        return count;
    }
}
