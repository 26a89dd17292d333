/*
 * Asks whether to give a weapon to a hero, showing the hero's power and attack now beside the
 * values returned by GetEquipPower and GetEquipAttack for that weapon. CREATE waits until the data
 * is ready and touch 0 is not held, fills every layer and plays the animation in the same frame. A
 * tap in MAIN sets Result and Done. Giving the weapon is left to the caller, which reads Result.
 */
using UnityEngine;
using Garrimex;


namespace Popup
{
	/// <summary>
	/// 武器を渡す確認画面
	/// </summary>
	public class GiveWeaponWindow : PauseWindow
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


		HeroData		unit_;	//	渡すキャラクターデータ
		OriginWeapon	give_;	//	渡す武器データ
		State			state_ = State.NONE;	//	ウィンドウの状態

		/// <summary> 終了時の結果（渡すかどうか） </summary>
		public bool Result { get; private set; }

		// -----------------------------------------------
		//	コンストラクタ
		// -----------------------------------------------
		/// <param name="unit"> 渡すキャラクターデータ </param>
		/// <param name="give"> 渡す武器データ </param>
		public GiveWeaponWindow( HeroData unit, OriginWeapon give ) : base( Id.Atlas.DIALOG, Id.Ae.GIVE )
		{
			unit_ = unit;
			give_ = give;
			state_ = State.CREATE;
		}


		// -----------------------------------------------
		//	更新
		// -----------------------------------------------
		public override void Update()
		{
			switch ( state_ )
			{
			case State.START:
				state_ = State.CREATE;
				break;

			case State.CREATE:
				// Setup waits for ready data and no held touch 0, so the texts are filled once.
				if ( ae_.Ready && !Garrimex.Touch.Push(0) )
				{
					//ウィンドウ表示初期設定
					ae_[24].String  = unit_.Name + OriginSysText.GetData( "DIALOG_GIVE_INTO"   ).Text;
					ae_[23].String  = give_.Name + OriginSysText.GetData( "DIALOG_GIVE_TO"     ).Text;
					ae_[22].String = OriginSysText.GetData( "DIALOG_GIVE_YOU"    ).Text;
					ae_[21].String = OriginSysText.GetData( "OG_COM_ATK_POWER"  ).Text;
					ae_[20].String = OriginSysText.GetData( "OG_COM_ATK"        ).Text;
					// Each pair shows the current value first and the value with give_ equipped
					// second.
					ae_[19].Number = unit_.Power;
					ae_[18].Number = unit_.GetEquipPower( give_ );
					ae_[16].Number   = unit_.Attack;
					ae_[15].Number = unit_.GetEquipAttack( give_ );
					ae_[13].String  = UserText.NO;
					ae_[11].String  = UserText.YES;

					ae_.Loop = false;
					ae_.Play();
					state_ = State.MAIN;
				}
				break;

			case State.MAIN:
				// Both buttons stop the animation and set Done in the same frame. There is no END
				// case, so later Updates only draw the dialog.
				if ( ae_[12].Tap )
				{
					ae_.Stop();
					state_ = State.END;
					Result = false;
					Done = true;
				}
				else if ( ae_[10].Tap )
				{
					ae_.Stop();
					Result = true;
					state_ = State.END;
					Done = true;
				}
				break;
			}

			if ( ae_ != null )
			{
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp();
				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			}
		}
	}
}
