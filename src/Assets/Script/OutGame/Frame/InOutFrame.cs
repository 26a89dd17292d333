using UnityEngine;

namespace OutFrame
{
	/**
	 * @brief 素材・アイテムのフレーム用の基底クラス
	 */
	public class InOutFrame : BaseFrame
	{
		/**
		 * @brief IN-OUT画面移動時に用いるプロパティ
		 */
		protected float		X		{ get; private set; }
		/**
		 * @brief IsMovingフラグ
		 */
		public bool		IsMoving	{ get; set; }
		private float	add_;    //!< 移動量
		private float	base_;   //!< 開始位置
		private float	time_;   //!< 経過時間
		private bool	sin_;    // In-Outフラグ
		/// <summary>
		/// UpdatePos advances time_ by four times real time, so a move lasts 1 / 4 = 0.25 s.
		/// </summary>
		public const float TIME = 0.25f;

		/**
		 * @brief 素材・アイテムのフレーム用の基底クラス
		 * @param atlas atlasファイル
		 * @param id リソースファイルパス
		 */
		protected InOutFrame(
			Garrimex.Atlas	atlas,
			Id.Ae	id
			) : base(atlas, id)
		{
			IsMoving= false;
			X		= 0.0f;
		}
		
		/**
		 * @brief Inアニメ用処理
		 * @param x 方向 	1（右へ移動）or ー１（左へ移動）*/
		public void In(float x)
		{
			add_	= Garrimex.Graphic.ScreenW * x;
			// In starts one screen width off-screen and ends at 0. With ScreenW 1080 and x = 1, X
			// goes from -1080 to 0. Out goes from 0 to add_.
			X		= base_ = -add_;
			time_	= 0.0f;
			sin_	= true;
			IsMoving= true;
		}
		
		/**
		 * @brief Outアニメ用処理
		 * @param x 方向 	1（右へ移動）or ー１（左へ移動）*/
		public void Out(float x)
		{
			add_	= Garrimex.Graphic.ScreenW * x;
			X		= base_ = 0.0f;
			time_	= 0.0f;
			sin_	= false;
			IsMoving= true;
		}
		
		/**
		 * @brief 位置の更新用処理
		 */
		public void UpdatePos()
		{
			// Unscaled time keeps the slide running when Time.timeScale changes.
			time_ += Time.unscaledDeltaTime * 4;
			
			if(time_ > 1.0f)
			{
				// time_ is clamped at 1, and X is still computed on that frame, so the frame lands
				// exactly on its end position.
				time_	= 1.0f;
				IsMoving= false;	//完全に移動しきったらfalse
			}

			float t = sin_ ? Garrimex.Math.Sin(time_ * 16384) : 1 - Garrimex.Math.Cos(time_ * 16384);
			

			X = base_ + add_ * t;
		}
	}
}
