/*
 * Shows a mail with its reward and asks whether to accept it. Update draws first, then waits for
 * the player and the mail data. It fills the title, body and prompt, starts an async load of the
 * reward icon and shows Reward.Param. Once the icon atlas is ready it plays once and puts the
 * first icon frame on layer 22. A tap on layer 18 or 16 stops playback, sets Result to false or
 * true and sets Done. END has no case, so later frames only draw.
 */
namespace Popup
{
	using Garrimex;
	using global::System;

	public class MailWindow : PauseWindow
	{
		private Garrimex.Atlas icon_atlas_;

		private MailData data_;

		private enum State
		{
			START,
			CREATE,
			WAIT,
			MAIN,
			END,

			NONE = -1
		}

		public Boolean Result { get; private set; }

		private State state_ = State.NONE;

		public MailWindow( MailData data )
			: base( Id.Atlas.MAIL, Id.Ae.MAIL_DIALOG )
		{
			data_ = data;
			state_ = State.START;
		}


		public override void Update()
		{
			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}

			switch (state_)
			{
				case State.START:
					if (ae_.Ready && data_ != null)
					{
						this.Result = false;
						this.state_ = State.CREATE;
					}
					break;

				case State.CREATE:
					ae_[25].String = data_.Title;
					ae_[24].String = data_.Text;
					ae_[20].String = OriginSysText.GetData("MAIL_MESSAGE_ASK_PRESENT").Text;
					ae_[17].String = UserText.YES;
					ae_[19].String = UserText.NO;

					icon_atlas_ = Loader.Atlas.LoadAsync(data_.Reward.Icon);
					ae_[23].String = data_.Reward.Param.ToString();

					state_ = State.WAIT;
					break;

				case State.WAIT:
					if (icon_atlas_ != null && icon_atlas_.Ready)
					{
						ae_.Loop = false;
						ae_.Play();
						state_ = State.MAIN;
						ae_[22].Texture = icon_atlas_[0];
					}
					break;

				case State.MAIN:
					if (ae_[18].Tap)	// いいえ
					{
						ae_.Stop();
						state_ = State.END;
						Result = false;
						this.Done = true;
					}
					else
					{
						if (ae_[16].Tap)	// はい
						{
							ae_.Stop();
							state_ = State.END;
							Result = true;
							this.Done = true;
						}
					} 
					break;

			}
		}
	}
}
