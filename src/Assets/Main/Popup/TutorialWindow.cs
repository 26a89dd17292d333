/*
 * Shows one tutorial page chosen by Type and records it as seen once closed. Update holds
 * Main.Pause until END and draws the dialog before stepping the state. It fills the title and body
 * from text_list when the player is ready and touch 0 is released. It loops until layer 19 is
 * tapped. In END it stops playback, calls SaveData.SaveTutorial and sets Done.
 */
namespace Popup
{
	using Garrimex;
	using global::System;
	using UnityEngine;

	/// <summary>
	/// チュートリアルウィンドウクラス
	/// </summary>
	public class TutorialWindow : OutGameWindow 	// ポップ・アップ
	{
		private State state_;

		private Type type_;
		/// <summary>
		/// Rows follow Type order, so Type.SHOP (4) reads "TUT_TITLE_SHOP" and "TUT_SHOP". MAX
		/// sizes the array at 5 rows.
		/// </summary>
		private readonly String[ , ] text_list = new String[(int)Type.MAX , 2]  {
			{ "TUT_TITLE_BEGIN" , "TUT_BEGIN"},
			{"TUT_TITLE_QUEST" , "TUT_QUEST"},
			{"TUT_TITLE_HERO" , "TUT_HERO"},
			{"TUT_TITLE_ITEM" , "TUT_ITEM"},
			{ "TUT_TITLE_SHOP" , "TUT_SHOP" }
		};

		private enum State
		{
			START,
			PLAY,
			MAIN,
			END,
		}

		public enum Type
		{
			FOOTER,
			QUEST,
			HERO,
			ITEM,
			SHOP,
			MAX
		}

		public TutorialWindow(Type type) :
			 base(Id.Atlas.TUTORIAL, Id.Ae.TUTORIAL)
		{
			type_ = type;
			state_ = State.START;
		}

		public override void Update()
		{
			Main.Pause = !(state_ == State.END);

			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}

			switch (state_)
			{
				case State.START:
					if (ae_.Ready && !Garrimex.Touch.Push(0))
					{
						ae_[15].String = OriginSysText.GetData(text_list[(int)type_, 0]).Text;
						ae_[16].String = OriginSysText.GetData(text_list[(int)type_, 1]).Text;
						ae_[20].String = UserText.YES;
						ae_[18].Number = (int)type_;
						ae_.Loop = true;
						ae_.Play();
						state_ = State.MAIN;
					}
					break;

				case State.MAIN:
					if (ae_[19].Tap)
					{
						state_ = State.END;
					}
					break;

				case State.END:
					if (ae_ != null)
					{
						ae_.Stop();
					}
					SaveData.SaveTutorial(type_);
					Done = true;
					break;
			}
		}

	}
}
