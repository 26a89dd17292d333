/*! @ingroup VitalizeGirl
    @addtogroup OutFrame
    @{
*/

namespace OutFrame
{
    /// <summary>基底クラス</summary>
    public class BaseFrame
    {
        //! フレームのスパインを1グリッド枠にぴったりに収める場合
        public const float SPINE_ICON_SIZE = 0.75f;

        protected Garrimex.Atlas atlas_;          //!< アトラス
        protected Garrimex.AePlayer ae_;          //!< アニメーションプレイヤー
        
        /// <summary>
        /// Horizontal position of the animation, handed on to GridView.
        /// </summary>
        public float AE_X { get; set; }     //!< プロパティ・AEのX座標これをGridViewに渡す
        public bool Done { get; set; }      //!< 終了フラグ

        protected BaseFrame(Garrimex.Atlas atlas, Id.Ae id)
        {
            atlas_ = atlas;
            // Loads the animation player from the given atlas. Clear later deletes that atlas as
            // well, so the frame takes ownership of it.
            ae_ = Loader.AePlayer.Load(id, atlas_, false);
        }

        /*! 更新 */
        public virtual void Update()
        {

        }

        /*! 描画 */
        public virtual void Disp(float pos)
        {

        }

        /*! 破棄 */
        public virtual void Destroy()
        {

        }

        /// <summary>
        /// Releases the atlas and the player; nulling them makes a second call do nothing. The base
        /// Destroy does not call this.
        /// </summary>
        protected void Clear()
        {
            if (atlas_ != null)
            {
                atlas_.Delete();
                atlas_ = null;
            }
            if (ae_ != null)
            {
                ae_.Delete();
                ae_ = null;
            }
        }


    }
}
