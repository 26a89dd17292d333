/*
 * Asks whether to return to the first floor and lists the bonuses that apply. The constructor
 * starts at CREATE, which waits until the player is ready and touch 0 is not held. It then fills
 * the labels and stats from CommonData, SaveData and GameCalc. The dialog loops until the layer 18
 * or layer 16 button is tapped, and Result records false or true. END stops playback and sets
 * Done. The class derives from OutGameWindow directly, so PauseWindow's pause handling does not
 * apply.
 */
namespace Popup
{
	using global::System;

	public class Return1FWindow : OutGameWindow
	{
		private const Int32 TIME = 60;
		private const Single PERCENT = 100;

		private enum State
		{
			START,
			CREATE,
			WAIT,
			MAIN,
			END,

			NONE = -1
		}

		private State state_ = State.NONE;

		public Return1FWindow()
			: base( Id.Atlas.FLOORBACK, Id.Ae.DIALOG )
		{
			state_ = State.CREATE;
		}

		public Boolean Result { get; private set; }

		public override void Update()
		{
			switch( state_ )
			{
				case State.START:
					state_ = State.CREATE;
					break;

				case State.CREATE:
					if( ae_.Ready && !Garrimex.Touch.Push(0) )
					{
						ae_[44].String = OriginSysText.GetData( "MENU_1F_RETURN" ).Text;
						ae_[43].String = OriginSysText.GetData( "DIALOG_RESTART_BONUS" ).Text;
						ae_[42].String = OriginSysText.GetData( "DIALOG_MUSOU" ).Text;
						ae_[38].String = OriginSysText.GetData( "DIALOG_TIMER" ).Text;
						ae_[34].String = OriginSysText.GetData( "DIALOG_ESCAPE" ).Text;
						ae_[30].String = OriginSysText.GetData( "DIALOG_SKILL_COUNT" ).Text;
						ae_[20].String = OriginSysText.GetData( "DIALOG_ASK_RETURN" ).Text;
						ae_[41].String = CommonData.Kill + OriginSysText.GetData("OG_COM_DOWN_COUNT").Text;
						ae_[40].String = CommonData.Kill + OriginSysText.GetData( "OG_COM_PERCENT" ).Text;

						// TIME is seconds per minute: PlaySec 3725 gives min 62 and sec 5, shown
						// as "62:05".
						Int32 min = ( Int32 )SaveData.PlaySec/TIME;
						Int32 sec = ( Int32 )SaveData.PlaySec%TIME;
						ae_[37].String = min.ToString( "00" ) + ":" + sec.ToString( "00" );
						// Integer division awards 2 for each full 15 minutes: 62 minutes gives
						// 62/15 = 4, times 2 = 8.
						Int32 time = min / 15 * 2; 
						ae_[36].String = time + OriginSysText.GetData("OG_COM_PERCENT").Text;
						ae_[33].String = CommonData.Escape + OriginSysText.GetData("OG_COM_DOWN_COUNT").Text;
						ae_[32].String = GameCalc.GetEscapeBonus( CommonData.Escape ) + OriginSysText.GetData( "OG_COM_PERCENT" ).Text;
						ae_[29].String = CommonData.UseSkill + OriginSysText.GetData("OG_COM_COUNT").Text;
						ae_[28].String = GameCalc.GetSkillBonus( CommonData.UseSkill ) + OriginSysText.GetData( "OG_COM_PERCENT" ).Text;
						ae_[25].Visible = false;
						ae_[24].Number = CommonData.Popular;
						ae_[23].Number = CommonData.Popular + GameCalc.GetReturn1fBonus();

						ae_[19].String = UserText.NO;
						ae_[17].String = UserText.YES;

						// Result starts false, so a read before any tap reports no.
						Result = false;

						state_ = State.WAIT;
					}
					break;

				case State.WAIT:
					ae_.Loop = true;
					ae_.Play();
					state_ = State.MAIN;
					break;

				case State.MAIN:
					// No is checked first, so it wins if both buttons report a tap in the same
					// frame.
					if( ae_[18].Tap )		// いいえ
					{
						Result = false;
						state_ = State.END;
					}
					else
					{
						if( ae_[16].Tap )	// はい
						{
							Result = true;
							state_ = State.END;
						}
					}
					break;

				case State.END:
					ae_.Stop();
					Done = true;
					break;
			}
			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}
		}
	}
}
