/*
 * Confirms raising a hero or a weapon by levels_ levels; the constructor used picks the type.
 * START waits for readiness, and CREATE fills the title, the cost and the money left after paying,
 * then WAIT plays the animation. On Yes the cost is stored in BuyCost, LevelUp is applied, a
 * weapon also uses levels_ units of its material, and TotalUp is set to levels_. Money is not
 * deducted here; the caller subtracts BuyCost, as CharaDetailWindow does. On Back, BuyCost and
 * TotalUp stay 0.
 */
using UnityEngine;
using Garrimex;

namespace Popup
{
	/// <summary>
	/// レベルアップ画面
	/// </summary>
	public class LevelUpWindow : OutGameWindow
	{
		/// <summary>
		/// ウィンドウの状態
		/// </summary>
		enum State
		{
			/// <summary>初期化宣言</summary>
			START,
			/// <summary>初期化</summary>
			CREATE,
			/// <summary>待機</summary>
			WAIT,
			/// <summary>メイン</summary>
			MAIN,
			/// <summary>終了</summary>
			END,
			/// <summary>なし</summary>
			NONE = -1,
		}

		enum Type
		{
			/// <summary>キャラ強化</summary>
			HERO,
			/// <summary>アイテム強化</summary>
			ITEM,
		}


		State			state_ = State.NONE;	//	ウィンドウの状態
		Type			type_;                  //  【0:キャラ強化】【1:アイテム強化】 
		int				levels_;					//	レベルアップするレベル
		HeroData		hero_data_ = null;		//	キャラステータス
		WeaponData		weapon_data_ = null;	//	武器ステータス
		ItemData		item_data_ = null;		//  アイテムステータス
		SecurityInt		total_up_ = new SecurityInt(0);	// レベルアップで上がった値の合計

		/// <summary> レベルアップによって上がった値の合計 </summary>
		public int TotalUp { get { return total_up_.Value; } private set { total_up_.Value = value; } }

		/// <summary> 購入した費用 </summary>
		public long BuyCost { get; private set; }

		// -----------------------------------------------
		//	キャラ用コンストラクタ
		// -----------------------------------------------
		/// <param name="data"> パラメータアップ対象のキャラデータ </param>
		/// <param name="levels"> パラメータアップさせたいレベル </param>
		public LevelUpWindow( HeroData data, int levels ) : base( Id.Atlas.UNIT, Id.Ae.LEVELUP_DIALOG )
		{
			type_ = Type.HERO;
			hero_data_ = data;
			levels_ = levels;
			BuyCost = 0;
			TotalUp = 0;
			state_ = State.START;
		}


		// -----------------------------------------------
		//	武器用コンストラクタ
		// -----------------------------------------------
		/// <param name="data"> パラメータアップ対象の武器データ </param>
		/// <param name="item"> パラメータアップ対象の武器素材データ </param>
		/// <param name="levels"> パラメータアップさせたいレベル </param>
		public LevelUpWindow( WeaponData data, ItemData item, int levels ) : base( Id.Atlas.UNIT, Id.Ae.LEVELUP_DIALOG )
		{
			type_ = Type.ITEM;
			weapon_data_ = data;
			item_data_ = item;
			levels_ = levels;
			BuyCost = 0;
			TotalUp = 0;
			state_ = State.START;
		}


		// -----------------------------------------------
		//	更新
		// -----------------------------------------------
		public override void Update()
		{
			// The dialog is drawn before the state switch every frame.
			if ( ae_ != null )
			{
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp();
				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			}

			switch ( state_ )
			{
			case State.START:
				if ( ae_.Ready )
				{ 
					state_ = State.CREATE;
				}
				break;
			
			case State.CREATE:
				if( !ae_.Ready )
				{
					return;
				}

				// The state is set before the texts are filled, so the next frame goes straight to
				// playing.
				state_ = State.WAIT;

				ae_[29].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TITLE" ).Text;
				ae_[17].String = UserText.YES;
				ae_[19].String = UserText.BACK;

				// 共通確認文
				switch ( type_ )
				{
				case Type.HERO:
					// levels_ is passed as a long into the format string.
					string text1 = string.Format( OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT1" ).Text, ( long )levels_ );
					ae_[28].String = text1;
					long money1 = GameCalc.HeroLvUpCost( hero_data_, levels_ );
					ae_[27].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT2" ).Text;
					ae_[26].String = money1.ToString();
					ae_[23].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT3" ).Text;
					// The money left after paying is shown unclamped and can be negative.
					ae_[22].String = ( CommonData.Money - money1 ).ToString();
					break;

				case Type.ITEM:
					string text2 = string.Format( OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT1" ).Text, ( long )levels_ );
					// Adds the material's name, its held count and levels_ as the amount needed,
					// matching the levels_ units removed on Yes.
					text2 += "\n\n" + item_data_.Name + " x " + item_data_.Num.ToString() + " / " + levels_.ToString();
					ae_[28].String = text2;
					long money2 = GameCalc.WeaponLvUpCost( weapon_data_, levels_ );
					ae_[27].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT2" ).Text;
					ae_[26].String = money2.ToString();
					ae_[23].String = OriginSysText.GetData( "DIALOG_HERO_LVUP_TEXT3" ).Text;
					ae_[22].String = ( CommonData.Money - money2 ).ToString();
					break;
				}
				break;

			case State.WAIT:
				ae_.Loop = false;
				ae_.Play();
				state_ = State.MAIN;
				break;

			case State.MAIN:
				// Back only closes the window, so BuyCost and TotalUp keep the 0 set in the
				// constructor.
				if ( ae_[18].Tap )
				{
					ae_.Stop();
					state_ = State.END;
					Done = true;
				}
				else if ( ae_[16].Tap )
				{
					ae_.Stop();
					state_ = State.END;
					Done = true;

					// 共通処理（強化）
					switch ( type_ )
					{
					case Type.HERO:
						// 購入
						BuyCost = GameCalc.HeroLvUpCost( hero_data_, levels_ );

						// レベルアップ
						hero_data_.LevelUp( levels_ );
						TotalUp = levels_;
						break;

					case Type.ITEM:
						// 購入
						BuyCost = GameCalc.WeaponLvUpCost( weapon_data_, levels_ );

						// レベルアップ
						item_data_.Num -= levels_;
						weapon_data_.LevelUp( levels_ );
						TotalUp = levels_;
						break;
					}
				}
				break;
			}
		}
	}
}
