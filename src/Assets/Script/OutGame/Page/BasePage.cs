/*
 * Base class for pages inside a book. It owns a background animation player and an atlas, and
 * draws the background every frame. Only once the background is ready does it let the derived page
 * build its swipe area and run its own Update and Disp. Derived pages must assign ae_bg_ before
 * Start, End or DispAll are called. They switch sub-tabs through ChangeTab, which ends the old tab
 * before starting the new one.
 */
using UnityEngine;
using Popup;

/*! @ingroup VitalizeGirl
    @addtogroup OutGame
    @{
*/
/// <summary>BaseBook内で使われる基底クラス</summary>
public class BasePage
{
    /// <summary>派生クラスにアクセス可能</summary>
    protected BaseTab tab_;

    /// <summary>派生クラスにアクセス可能</summary>
    protected Garrimex.Atlas atlas_;

    protected Garrimex.AePlayer ae_bg_;
    protected bool create_swipe_;

    protected Garrimex.Rect swipe_rect_;

    protected TutorialWindow tutorial_;

    protected BasePage()
    {
    }

    #region "関数"
    public virtual void Init()
    {

    }
    /// <summary>処理 </summary>
    public void UpdateAll()
    {
        // The derived Update is skipped until DispBg has seen the background ready and has built
        // the swipe area.
        if (!create_swipe_)
        {
            return;
        }
        Update();
    }
    protected virtual void Update()
    {

    }

    public void DispAll()
    {
        // Background and page content draw on the BACK layer, and the layer is put back to MAIN
        // afterwards so later drawing is unaffected.
        Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
        DispBg();
        if (create_swipe_)
        {
            Disp();
        }
        Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
    }
    protected virtual void Disp()
    {

    }
    private void DispBg()
    {
        if (!ae_bg_.Ready)
        {
            return;
        }
        ae_bg_.Disp();
        if (!create_swipe_)
        {
            // This runs once per ready background; ResetSwipeRect clears the flag so the next
            // drawn frame calls SetSwipeRect again.
            SetSwipeRect();
            create_swipe_ = true;
        }
    }
    protected virtual void SetSwipeRect()
    {

    }
    protected void ResetSwipeRect()
    {
        create_swipe_ = false;
    }
    protected void SetSwipeLayer(Garrimex.AeLayer layer)
    {
        // Width comes from X1-X0 and height from Y3-Y0. For example, X0=10, X1=110, Y0=20, Y3=220
        // gives a rect at (10,20) of size 100x200.
        swipe_rect_ = new Garrimex.Rect(layer.Pos.X0, layer.Pos.Y0, layer.Pos.X1 - layer.Pos.X0, layer.Pos.Y3 - layer.Pos.Y0);
    }
    /// <summary>破棄</summary>
    public virtual void Destroy()
    {
        if (ae_bg_ != null)
        {
            ae_bg_.Delete();
            ae_bg_ = null;
        }

        if (atlas_ != null)
        {
            atlas_.Delete();
            atlas_ = null;
        }
    }

    /// <summary>開始</summary>
    public virtual void Start()
    {
        ae_bg_.Play();
    }

    protected void ChangeTab(BaseTab next)
    {
        // Passing the current tab does nothing, while passing null ends the current tab and leaves
        // none active.
        if (tab_ == next)
        {
            return;
        }
        if (tab_ != null)
        {
            tab_.End();
        }
        tab_ = next;
        if (tab_ != null)
        {
            tab_.Start();
        }
    }

    /// <summary>終了</summary>
    public virtual void End()
    {
        ae_bg_.Stop();
    }

    public virtual void ChangeLanguage()
    {

    }


    #endregion

}
/*! @} */
