/*
 * Confirms sending a hero back, showing its name, a Spine icon and the popularity it would add.
 * Update forces Main.Pause on every frame, then steps through the states. CREATE fills the labels
 * and plays once. WAIT runs until the last frame, then creates the icon. LOAD_ICON places the icon
 * once it has loaded, and MAIN takes yes or no. Either answer destroys the icon, stops the player
 * and sets Done. END then clears the pause that the top of that same frame forced on.
 */
namespace Popup
{
	using Garrimex;
	using global::System;
	using UnityEngine;

	public class ReturnCharaWindow : PauseWindow
	{
		private HeroData unit_;
		private SpineController icon_;

		private enum State
		{
			START,
			CREATE,
			WAIT,
			LOAD_ICON,
			MAIN,
			END,

			NONE = -1
		}

		private State state_ = State.NONE;

		public ReturnCharaWindow( HeroData data )
				: base( Id.Atlas.UNIT, Id.Ae.UNSUMMON_DIALOG )
		{
			unit_ = data;
			// Layer 26 is wrapped in AeLayerNumberAbbr before CREATE assigns any string to it.
			ae_[26] = new AeLayerNumberAbbr(ae_[26]);
			state_ = State.CREATE;
		}

		public Boolean Result { get; private set; }

		public override void Update()
		{
			Main.Pause = true;

			Vector3 vec;

			switch( state_ )
			{
				case State.START:
					state_ = State.CREATE;
					break;

				case State.CREATE:
					if( ae_.Ready && !Garrimex.Touch.Push(0) )
					{
						ae_[29].String = OriginSysText.GetData("DIALOG_HERO_RETURN").Text;
						ae_[24].String = OriginSysText.GetData("DIALOG_RETURN_CAUTION").Text;
						ae_[23].String = OriginSysText.GetData("DIALOG_RETURN_TEXT").Text;
						ae_[27].String = unit_.Name;
						ae_[26].String = GameCalc.NumLimitCheckConversion( 5, CommonData.Popular );
						// Example: hero Popular 30 and current 100 give layer 22 the converted 130
						// with "(+30)".
						var val = unit_.Popular + CommonData.Popular;
						ae_[22].String = GameCalc.NumLimitCheckConversion( 5, val ) + "(+" + unit_.Popular.ToString() + ")";
						ae_[17].String = UserText.YES;
						ae_[19].String = UserText.NO;

						Result = false;
						ae_.Loop = false;
						ae_.Play();
						state_ = State.WAIT;
					}
					break;

				case State.WAIT:
					if( ae_.EndFrame )
					{
						icon_ = SpineController.Create( unit_, Garrimex.Layer.DIALOG, ID.MOTION.IDLE );
						state_ = State.LOAD_ICON;
					}
					break;

				case State.LOAD_ICON:
					if( icon_.Ready )
					{
						icon_.Visible = true;
						// The icon is positioned at layer 28's coordinates offset by 70 on X and
						// 20 on Y.
						vec = new Vector3(ae_[28].X+70, ae_[28].Y+20);
						icon_.SetInit(vec, OutFrame.BaseFrame.SPINE_ICON_SIZE);
						state_ = State.MAIN;
					}
					break;

				case State.MAIN:
					if( ae_[18].Tap )	// いいえ
					{
						Result = false;
						icon_.Destroy();
						icon_ = null;
						ae_.Stop();
						state_ = State.END;
						Done = true;
					}
					else
					{
						if( ae_[16].Tap )	// はい
						{
							Result = true;
							icon_.Destroy();
							icon_ = null;
							ae_.Stop();
							state_ = State.END;
							Done = true;
						}
					}
					break;

				case State.END:
					Main.Pause = false;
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
