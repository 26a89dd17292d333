/*
 * Shows a point-gain result and closes on a tap. The constructor starts at CREATE, which waits for
 * the player and a released touch 0. It then fills the labels, shows popularity before and after
 * adding get_, and plays once. Taps on layer 10 count only after the last frame is reached; the
 * tap stops playback and sets Done.
 */
namespace Popup
{
	using global::System;

	public class PointGetWindow : PauseWindow
	{
		private Int64 get_;
		

		private enum State
		{
			START,
			CREATE,
			WAIT,
			RECV,
			MAIN,
			END,

			NONE = -1
		}

		private State state_ = State.NONE;

		public PointGetWindow()
			: base( Id.Atlas.DIALOG, Id.Ae.POINT )
		{
			state_ = State.CREATE;

			// Nothing in this class changes get_, so layers 14 and 13 receive the same value.
			get_ = 0;
		}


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
						ae_[ 11 ].String = OriginSysText.GetData( "DIALOG_QUEST_CHECK" ).Text;
						ae_[ 17 ].String = OriginSysText.GetData( "DIALOG_ADV_POINT_GET" ).Text;
						ae_[ 16 ].String = get_ + OriginSysText.GetData( "DIALOG_ADV_POINT" ).Text;
						ae_[ 14 ].Number = CommonData.Popular;
						ae_[ 13 ].Number = CommonData.Popular + get_;
						ae_.Loop = false;
						ae_.Play();
						state_ = State.WAIT;
					}
					break;

				case State.WAIT:
					if( ae_.EndFrame ) 
					{
						state_ = State.MAIN;
					}
					break;

				case State.MAIN:
					if( ae_[ 10 ].Tap )
					{
						ae_.Stop();
						state_ = State.END;
						Done = true;
					}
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
