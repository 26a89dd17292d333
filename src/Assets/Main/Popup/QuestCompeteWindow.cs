/*
 * Shows a quest-completion dialog that closes on a tap. Update advances one state per frame. It
 * waits for the animation player and the quest data, fills the text layers, starts a single
 * non-looping play, then waits for layer 20 to be tapped, which stops playback and sets Done.
 * After the state step the dialog is drawn on the front layer, and the main layer is restored
 * afterward.
 */
namespace Popup
{
	using Garrimex;
	using UnityEngine;
	
	public class QuestCompeteWindow : PauseWindow
	{
		private QuestData data_ = null;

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

		public QuestCompeteWindow( QuestData data )
			: base( Id.Atlas.QUEST, Id.Ae.QUEST_DIALOG )
		{
			data_ = data;
			state_ = State.START;
		}


		public override void Update()
		{
			switch( state_ )
			{
				case State.START:
					if (ae_.Ready && data_ != null )
					{
						state_ = State.CREATE;
					}
					break;

				case State.CREATE:
					ae_[24].String = OriginSysText.GetData("DIALOG_QUEST_COMP").Text;
					ae_[23].String = data_.Name;
					switch (data_.Origin.Type)
					{
						case ID.QUEST_TYPE.QTYP_0100:
							ae_[19].Visible = true;
							ae_[17].Visible = true;
							ae_[18].String =  GameCalc.NumLimitCheckConversion(5,CommonData.Popular);
							// Example: Popular 100 and Effect.Value 20 give layer 16 the converted
							// 120 followed by "(+20)".
							var val = CommonData.Popular + data_.Effect.Value;
							ae_[16].String = GameCalc.NumLimitCheckConversion(5, val) + "(+" + data_.Effect.Value.ToString() + ")";
							break;
						default:
							ae_[19].Visible = false;
							ae_[17].Visible = false;
							ae_[18].String = string.Empty;
							ae_[16].String = string.Empty;
							break;
					}
					ae_[22].String = data_.Text;
					ae_[21].String = OriginSysText.GetData("DIALOG_QUEST_CHECK").Text;

					state_ = State.WAIT;
					break;

				case State.WAIT:
					ae_.Loop = false;
					ae_.Play();
					state_ = State.MAIN;
					break;

				case State.MAIN:
					if( ae_[20].Tap )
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
