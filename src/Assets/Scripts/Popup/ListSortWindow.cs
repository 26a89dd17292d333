/*
 * Lets the player pick a sort key, a direction and a sortie filter for the hero or weapon list,
 * then saves the choice and re-sorts that list. The constructor reads the saved type_, order_ and
 * sortie_ for the list's SortData label. Update draws first. In START it sets each button layer's
 * visibility and text from the three ButtonData tables and highlights the current choices through
 * the three *ButtonAct helpers. In MAIN, taps change the working values. Only a yes tap (Result
 * true) lets END write them back to SortData and call Sort on the matching tab; no leaves the
 * saved settings unchanged.
 */
namespace Popup
{
	using Garrimex;
	using global::System;
	using UnityEngine;

	public class ListSortWindow : OutGameWindow
	{
		public ListType list_type_;
		private State state_;
		/// <summary>
		/// Index into SelectButton: 0 LV, 1 RARE, 2 ATK, 3 HP.
		/// </summary>
		private int type_;
		/// <summary>
		/// 0 for HighLowButton.HIGH, 1 for LOW.
		/// </summary>
		private int order_;
		/// <summary>
		/// 0 for SortieButton.OFF, 1 for ON.
		/// </summary>
		private int sortie_;

		/// <summary>
		/// The first four entries start hidden and are indexed by SelectButton in SelectButtonAct,
		/// which shows only the selected one; the last four start visible. Each Text is fetched
		/// from OriginSysText when the window is constructed.
		/// </summary>
		private readonly ButtonData[] select_data_ = new ButtonData[]
		{
			new ButtonData(false, 43, OriginSysText.GetData("INGAME_SORT_LV").Text),
			new ButtonData(false, 40, OriginSysText.GetData("INGAME_SORT_RARE").Text),
			new ButtonData(false, 37, OriginSysText.GetData("INGAME_SORT_ATK").Text),
			new ButtonData(false, 34, OriginSysText.GetData("INGAME_SORT_HP").Text),

			new ButtonData(true, 42, OriginSysText.GetData("INGAME_SORT_LV").Text),
			new ButtonData(true, 39, OriginSysText.GetData("INGAME_SORT_RARE").Text),
			new ButtonData(true, 36, OriginSysText.GetData("INGAME_SORT_ATK").Text),
			new ButtonData(true, 33, OriginSysText.GetData("INGAME_SORT_HP").Text)
		};

		/// <summary>
		/// Entries 0 and 1 (layers 29 and 27) are the hidden highlight layers indexed by
		/// HighLowButton; entries 2 and 3 start visible.
		/// </summary>
		private readonly ButtonData[] highlow_data_ = new ButtonData[]
		{
			new ButtonData(false, 29, OriginSysText.GetData("INGAME_SORT_UP").Text),
			new ButtonData(false, 27, OriginSysText.GetData("INGAME_SORT_DOWN").Text),

			new ButtonData(true, 28, OriginSysText.GetData("INGAME_SORT_UP").Text),
			new ButtonData(true, 26, OriginSysText.GetData("INGAME_SORT_DOWN").Text)
		};

		/// <summary>
		/// Same layout as highlow_data_: layers 24 and 22 are the highlight layers indexed by
		/// SortieButton.
		/// </summary>
		private readonly ButtonData[] sortie_data_ = new ButtonData[]
		{
			new ButtonData(false, 24, OriginSysText.GetData("INGAME_SORT_ALL").Text),
			new ButtonData(false, 22, OriginSysText.GetData("INGAME_SORT_PARTY").Text),

			new ButtonData(true, 23, OriginSysText.GetData("INGAME_SORT_ALL").Text),
			new ButtonData(true, 21, OriginSysText.GetData("INGAME_SORT_PARTY").Text)
		};

		public Boolean Result { get; private set; }

		/// <summary>
		/// Disp is the layer's initial visibility, Id the player layer index and Text the label
		/// written to it.
		/// </summary>
		private struct ButtonData
		{
			public Boolean Disp;
			public Int32 Id;
			public String Text;

			public ButtonData(Boolean disp, Int32 id, String text)
			{
				Disp = disp;
				this.Id = id;
				Text = text;
			}
		}


		public enum ButtonAct
		{
			OFF,
			ON
		}

		private enum SelectButton
		{
			LV,
			RARE,
			ATK,
			HP
		}

		private enum HighLowButton
		{
			HIGH,
			LOW
		}

		private enum SortieButton
		{
			OFF,
			ON
		}

		private enum State
		{
			START,
			PLAY,
			MAIN,
			END
		}

		public enum ListType
		{
			HERO,
			WEAPON
		}

		public ListSortWindow(ListType type) : base(Id.Atlas.UNIT, Id.Ae.SORT_DIALOG)
		{
			list_type_ = type;
			state_ = State.START;
			// A ListType other than HERO or WEAPON leaves all three values at their default of 0.
			switch (list_type_)
			{
				case ListType.HERO:
					type_ = SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.TYPE);
					order_ = SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.ORDER);
					sortie_ = SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.ALL);
					break;
				case ListType.WEAPON:
					type_ = SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.TYPE);
					order_ = SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.ORDER);
					sortie_ = SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.ALL);
					break;
			}
		}

		//更新
		public override void Update()
		{
			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}

			// 状態分岐
			switch (state_)
			{
				case State.START:  // 開始
					if (ae_.Ready && !Garrimex.Touch.Push( 0 ) )
					{
						foreach (var s in select_data_)
						{
							ae_[s.Id].Visible = s.Disp;
							ae_[s.Id].String = s.Text;
						}

						SelectButtonAct(type_);

						foreach (var h in highlow_data_)
						{
							ae_[h.Id].Visible = h.Disp;
							ae_[h.Id].String = h.Text;
						}

						HighLowButtonAct(order_);

						foreach (var s in sortie_data_)
						{
							ae_[s.Id].Visible = s.Disp;
							ae_[s.Id].String = s.Text;
						}

						SortieButtonAct(sortie_);


						// Weapons have no HP key, so its labels are blanked and its tap layer 32
						// is hidden. This matches the WEAPON branch of MAIN, which has no layer 32
						// check.
						switch (list_type_)
						{
							case ListType.HERO:
								break;
							case ListType.WEAPON:
								ae_[34].String = String.Empty;
					            ae_[33].String = String.Empty;
								ae_[32].Visible = false;
					            break;
						}

						ae_[19].String = UserText.NO;
						ae_[17].String = UserText.YES;

						state_ = State.PLAY;
					}
					break;
				case State.PLAY:  // 再生する
					ae_.Loop = true;
					ae_.Play();
					state_ = State.MAIN;
					break;
				case State.MAIN:  // メイン処理。
					// Each branch is an else-if chain, so only one option changes per frame. A key
					// tap sets type_ directly, while the order and sortie taps flip between 0 and
					// 1.
					switch (list_type_)
					{
						case ListType.HERO:
							if (ae_[41].Tap)
							{
								type_ = 0;
								SelectButtonAct(type_);
							}
							else if (ae_[38].Tap)
							{
								type_ = 1;
								SelectButtonAct(type_);
							}
							else if (ae_[35].Tap)
							{
								type_ = 2;
								SelectButtonAct(type_);
							}
							else if (ae_[32].Tap)
							{
								type_ = 3;
								SelectButtonAct(type_);
							}
							else if (ae_[( int )HighLowButton.HIGH + 25].Tap)
							{
								// Layer 25 (HIGH + 25) is the tap target. Example: order_ 0 (HIGH)
								// becomes 1 (LOW), and any other value becomes 0.
								order_ = order_ == (int)HighLowButton.HIGH ? (int)HighLowButton.LOW : (int)HighLowButton.HIGH;
								HighLowButtonAct(order_);
							}
							else if (ae_[( int )SortieButton.OFF + 20].Tap)
							{
								sortie_ = sortie_ == (int)SortieButton.OFF ? (int)SortieButton.ON : (int)SortieButton.OFF;
								SortieButtonAct(sortie_);
							}
							break;
						case ListType.WEAPON:
							if (ae_[41].Tap)
							{
								type_ = 0;
								SelectButtonAct(type_);
							}
							else if (ae_[38].Tap)
							{
								type_ = 1;
								SelectButtonAct(type_);
							}
							else if (ae_[35].Tap)
							{
								type_ = 2;
								SelectButtonAct(type_);
							}
							else if (ae_[( int )HighLowButton.HIGH + 25].Tap)
							{
								order_ = order_ == (int)HighLowButton.HIGH ? (int)HighLowButton.LOW : (int)HighLowButton.HIGH;
								HighLowButtonAct(order_);
							}
							else if (ae_[( int )SortieButton.OFF + 20].Tap)
							{
								sortie_ = sortie_ == (int)SortieButton.OFF ? (int)SortieButton.ON : (int)SortieButton.OFF;
								SortieButtonAct(sortie_);
							}
							break;
					}

				 	// Yes and no are checked after the option taps in the same frame. No is tested
				 	// first, so it wins if both register.
				 	if (ae_[18].Tap)
					{
						Result = false;
						state_ = State.END;
					}
					else
					{
						if (ae_[16].Tap)
						{
							Result = true;
							state_ = State.END;
						}
					} 
					break;
				case State.END:
					// A cancelled window skips this block, so SortData keeps the values read in
					// the constructor.
					if( Result )
					{
						switch( list_type_ )
						{
							case ListType.HERO:
									SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.TYPE,  type_ );
									SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.ORDER, order_ );
									SortData.SetValue(SortData.LABEL.BRAVE, SortData.ITEM.ALL,   sortie_ );
								ListTab.Instance_.Sort();
								break;
							case ListType.WEAPON:
									SortData.SetValue(SortData.LABEL.ITEM, SortData.ITEM.TYPE,  type_ );
									SortData.SetValue(SortData.LABEL.ITEM, SortData.ITEM.ORDER, order_ );
									SortData.SetValue(SortData.LABEL.ITEM, SortData.ITEM.ALL,   sortie_ );
								WeaponTab.Instance_.Sort();
								break;
						}
					}

					if (ae_ != null)
					{
						ae_.Stop();
					}
					Done = true;     // このウィンドウは終了するばい！
					break;
			}

		}



		/// <summary>
		/// Clears every key highlight and every tap-layer Number, then makes the chosen one visible
		/// with Number 1; weapon lists skip HP. A value outside 0..3 leaves every key
		/// unhighlighted.
		/// </summary>
		private void SelectButtonAct(Int32 type)
		{
			if (ae_ == null)
			{
				return;
			}
			ae_[select_data_[(int)SelectButton.LV].Id].Visible = false;
			ae_[41].Number = 0;
			ae_[select_data_[(int)SelectButton.RARE].Id].Visible = false;
			ae_[38].Number = 0;
			ae_[select_data_[(int)SelectButton.ATK].Id].Visible = false;
			ae_[35].Number = 0;
			if (list_type_ != ListType.WEAPON)
			{
				ae_[select_data_[(int)SelectButton.HP].Id].Visible = false;
				ae_[32].Number = 0;
			}


			switch (type)
			{
				case (int)SelectButton.LV:
					ae_[select_data_[(int)SelectButton.LV].Id].Visible = true;
					ae_[41].Number = 1;
					break;
				case (int)SelectButton.RARE:
					ae_[select_data_[(int)SelectButton.RARE].Id].Visible = true;
					ae_[38].Number = 1;
					break;
				case (int)SelectButton.ATK:
					ae_[select_data_[(int)SelectButton.ATK].Id].Visible = true;
					ae_[35].Number = 1;
					break;
				case (int)SelectButton.HP:
					ae_[select_data_[(int)SelectButton.HP].Id].Visible = true;
					ae_[32].Number = 1;
					break;
			}
		}

		/// <summary>
		/// Hides both direction highlights, then shows the chosen one and writes 0 or 1 to layer
		/// 25. Any other value hides both and leaves layer 25's Number as it was.
		/// </summary>
		private void HighLowButtonAct(Int32 type)
		{
			if (ae_ == null)
			{
				return;
			}
			ae_[highlow_data_[(int)HighLowButton.HIGH].Id].Visible = false;
			ae_[highlow_data_[(int)HighLowButton.LOW].Id].Visible = false;

			switch (type)
			{
				case (int)HighLowButton.HIGH:
					ae_[highlow_data_[(int)HighLowButton.HIGH].Id].Visible = true;
					ae_[25].Number = 0;
					break;
				case (int)HighLowButton.LOW:
					ae_[highlow_data_[(int)HighLowButton.LOW].Id].Visible = true;
					ae_[25].Number = 1;
					break;
			}
		}

		/// <summary>
		/// Same pattern as HighLowButtonAct for the sortie filter, with layer 20 carrying 0 or 1.
		/// </summary>
		private void SortieButtonAct(Int32 type)
		{
			if (ae_ == null)
			{
				return;
			}
			ae_[sortie_data_[(int)SortieButton.OFF].Id].Visible = false;
			ae_[sortie_data_[(int)SortieButton.ON].Id].Visible = false;

			switch (type)
			{
				case (int)SortieButton.OFF:
					ae_[sortie_data_[(int)SortieButton.OFF].Id].Visible = true;
					ae_[20].Number = 0;
					break;
				case (int)SortieButton.ON:
					ae_[sortie_data_[(int)SortieButton.ON].Id].Visible = true;
					ae_[20].Number = 1;
					break;
			}
		}
	}
}
