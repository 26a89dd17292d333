using Id;
using Garrimex;
using UnityEngine;

/// <summary>
/// タブメニュー.
/// </summary>
public class TabMenu
{
    private Garrimex.Atlas atlas_;
    private Garrimex.AePlayer ae_;


    /// <summary>
    /// 描画優先度.
    /// </summary>
    public enum RenderPriority : int
    {
        MAIN = 0,
        TOP,

        MAX,
    }

    /// <summary>
    /// タブの種類.
    /// </summary>
    public enum Tab : int
    {
        /// <summary>
        /// Tap returns NONE when nothing was tapped. The other values are 0-based tab indices, and
        /// MAX is their count.
        /// </summary>
        NONE = -1,

        NEWS,				//!< お知らせ.
        INVESTMENT,			//!< 投資.
        BRAVE,				//!< 勇者.
        SUMMONS,			//!< 召喚.
        SHOP,				//!< 商店.
        BELONGINGS,			//!< 所持品.
        MAX
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public TabMenu()
	{
	}

    /// <summary>
    /// タブメニューをロード.
    /// </summary>
    public void Load(Id.Atlas atlas, Id.Ae ae)
    {
        atlas_ = Loader.Atlas.Load(atlas);
        ae_ = Loader.AePlayer.Load(ae, atlas_, false);
    }

    /// <summary>
    /// 再生.
    /// </summary>
    public void Play()
    {
        // Play and Disp do nothing until Load has run.
        if (ae_ == null) { return; }
        ae_.Play();
    }

    /// <summary>
    /// 描画.
    /// </summary>
    public void Disp()
    {
        if (ae_ == null) { return; }
        ae_.Disp();
    }

    /// @brief	TAB(タップされた物の)押下チェック.
    /// @retval	押されたタブ　押されて無ければ -1.
    public int Tap()
    {
        for (int i = 0; i < (int)Tab.MAX; i++) {
            if (ae_["レイヤー名"].Tap) return i;
        }
        return (int)Tab.NONE;
    }
}
