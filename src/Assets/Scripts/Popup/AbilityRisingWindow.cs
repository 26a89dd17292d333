/*
 * Popup that shows a hero's stats and skill over the detail dialog animation. Its Update draws the
 * dialog and an HP gauge every frame, then moves through CREATE, WAIT, LOAD_ICON and MAIN. It
 * fills the texts once the animation is ready and touch 0 is not pushed, plays the opening once,
 * loads the character's Spine icon after the last frame, places it, and waits for the back button,
 * which destroys the icon and sets Done. mode_ only picks the heading text.
 */
using UnityEngine;
using Garrimex;


namespace Popup
{
	/// <summary>
	/// 能力表示画面（召喚・進化・武器付与のあと、召喚候補の詳細）
	/// </summary>
	public class AbilityRisingWindow : OutGameWindow
	{
		/// <summary>
		/// 表示する場面
		/// </summary>
		public enum Situation
		{
			/// <summary>召喚・詳細</summary>
			DEFAULT,
			/// <summary>進化</summary>
			EVO,
			/// <summary>武器付与</summary>
			GIVE,
		}

		/// <summary>
		/// ウィンドウの状態
		/// </summary>
		enum State
		{
			/// <summary>初期化</summary>
			CREATE,
			/// <summary>待機</summary>
			WAIT,
			/// <summary>アイコン読み込み</summary>
			LOAD_ICON,
			/// <summary>メイン</summary>
			MAIN,
			/// <summary>終了</summary>
			END,
		}

		/// <summary>
		/// 属性アルバムアイコン
		/// </summary>
		static int[] icon_no = { 69, 70, 71, 72, 73, 74 };


		// -----------------------------------------------


		HeroData		data_;			//	キャラクターデータ
		Situation		mode_;			//	表示する場面
		SpineController	icon_;			//	アイコン素材
		State			state_;			//	ウィンドウの状態

		// -----------------------------------------------
		//	コンストラクタ
		// -----------------------------------------------
		public AbilityRisingWindow( HeroData unit, Situation mode ) : base( Id.Atlas.UNIT, Id.Ae.DETAIL_DIALOG )
		{
			data_ = unit;
			mode_ = mode;
			state_ = State.CREATE;

			// The gauge layers of the animation are hidden because the HP bar is drawn by HpGauge
			// in Update instead.
			ae_[AeDetail_Dialog.GAUGEBAR].Visible = false;
			ae_[AeDetail_Dialog.GAUGEBASE].Visible = false;
			ae_[AeDetail_Dialog.GAUGEFRAME].Visible = false;

			// レベルアップ・進化の欄は使わない
			for ( int i = AeDetail_Dialog.SLA2; i <= AeDetail_Dialog.LEVELUPTITLE_TEXT; i++ )
			{
				// Every layer index from SLA2 through LEVELUPTITLE_TEXT, both ends included, is
				// hidden, so this relies on the animation's layer order.
				ae_[i].Visible = false;
			}
		}

		// -----------------------------------------------
		//	更新
		// -----------------------------------------------
		public override void Update()
		{
			if( ae_ != null )
			{
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp();

				// The gauge and the icon are placed relative to the CHARA_POS layer, so they
				// follow it if that layer moves.
				float x = ae_[AeDetail_Dialog.CHARA_POS].X + 85;
				float y = ae_[AeDetail_Dialog.CHARA_POS].Y + 5;
				HpGauge.Disp( x, y, data_.Hp, data_.HpMax );

				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			}

			switch ( state_ )
			{
			case State.CREATE:
				if ( ae_.Ready && !Garrimex.Touch.Push(0) )
				{
					// The texts and numbers are filled only here, so later changes to data_ do not
					// show in an open window.
					DispUpDate();

					ae_[AeDetail_Dialog.BACKBUTTON_TEXT].String = UserText.BACK;

					//終了フレームで止めておく
					ae_.Loop = false;
					ae_.Play();
					state_ = State.WAIT;
				}
				break;

			case State.WAIT:
				if ( ae_.EndFrame )
				{
					// The icon is created only after the opening reaches its end frame, then
					// polled in LOAD_ICON until it is ready.
					icon_ = SpineController.Create( data_, Garrimex.Layer.DIALOG, ID.MOTION.IDLE );
					state_ = State.LOAD_ICON;
				}
				break;

			case State.LOAD_ICON:
				if ( icon_.Ready )
				{
					icon_.Visible = true;
					Vector3 pos = new Vector3( ae_[AeDetail_Dialog.CHARA_POS].X + 70, ae_[AeDetail_Dialog.CHARA_POS].Y + 20 );
					icon_.SetInit( pos, OutFrame.BaseFrame.SPINE_ICON_SIZE );
					state_ = State.MAIN;
				}
				break;

			case State.MAIN:
				// 閉じる
				if ( ae_[AeDetail_Dialog.BACKBUTTON].Tap )
				{
					ae_.Stop();
					// The icon was created by this window, so it is hidden and destroyed here on
					// close; nothing more happens in state END.
					icon_.Visible = false;
					icon_.Destroy();
					icon_ = null;
					state_ = State.END;
					Done = true;
				}
				break;
			}
		}

		private void DispUpDate()
		{
			// 進化のあとは進化の見出し
			ae_[119].String = OriginSysText.GetData( mode_ == Situation.EVO ? "DIALOG_DETAIL_EVOLUTION" : "DIALOG_HERO_DETAIL" ).Text;
			ae_[123].String = data_.Rare.ToString();
			ae_[122].String = data_.Lv.ToString();
			ae_[115].String = data_.Name;
			ae_[114].Number = data_.Hp;
			ae_[112].String = OriginSysText.GetData( "OG_HERO_JOB" ).Text;
			ae_[113].String = data_.JobStr;
			ae_[116].Number = data_.Origin.Element;
			ae_[118].Number = ( long )data_.Origin.Equip1;
			ae_[117].Number = ( long )data_.Origin.Equip2;

			// With no weapon the weapon layers are hidden, but layer 110 still gets the SW type,
			// so its number is set either way.
			ae_[110].Visible = data_.Weapon != null;		//何か装備してる場合のみ表示
			ae_[93].Visible = data_.Weapon != null;		//何か装備してる場合のみ表示
			ae_[110].Number = ( long )( data_.Weapon != null ? data_.Weapon.Origin.Type : ID.ARM_TYPE.SW );
			ae_[111].String = data_.Weapon != null ? data_.Weapon.Origin.Rare.ToString() : string.Empty;
			ae_[109].String = data_.Weapon != null ? data_.Weapon.Name : string.Empty;

			int power = GameCalc.PowerRank( data_.Power );
			ae_[102].String = OriginSysText.GetData( "OG_COM_ATK_POWER" ).Text;
			ae_[101].Number = power;
			int find = GameCalc.FindRank( data_.Find );
			ae_[100].String = OriginSysText.GetData( "OG_COM_FIND_POWER" ).Text;
			ae_[99].Number = find;

			OriginSkill skill = data_.Origin.OriginSkill;

			ae_[87].String = OriginSysText.GetData( "OG_COM_SKILL" ).Text;
			ae_[86].String = skill.Name;
			ae_[85].String = OriginSysText.GetData( "OG_HERO_ELEMENT" ).Text;
			ae_[84].String = skill.OriginElement.Name;
			ae_[83].String = OriginSysText.GetData( "DIALOG_HERO_POWER" ).Text;
			ae_[82].Number = skill.Power;
			ae_[81].String = OriginSysText.GetData( "DIALOG_DESCRIPTION" ).Text;
			ae_[80].String = skill.Text;
			int range = data_.SkillEffect.RangeType;
			// RangeType indexes icon_no, so it must be 0 to 5. Example: range 2 picks icon_no[2] =
			// 71, which is then used as the atlas sub-texture index.
			ae_[88].Texture = atlas_[ icon_no[ range ] ];
		}
	}
}
