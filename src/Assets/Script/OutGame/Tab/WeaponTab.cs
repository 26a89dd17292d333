/*
 * Lists owned weapons with a pool of reusable frames and runs equip, sell and level-up flows as a
 * per-frame mode machine. The display list is a separate copy of the owned list that can be
 * filtered by arm type and sorted by the stored sort settings. A dirty flag makes Update rebuild
 * it from the owned list. Requests are polled each frame, while popups and requests hold
 * Main.Pause or OutGame.Command until they finish.
 */
using System.Collections.Generic;
using System.Linq;

public class WeaponTab : BaseTab
{
	public enum ListSortType
	{
		LV =0,
		RARE,
		ATK,
		ID,
		RANK
	}
	public enum ListEquip
	{
		OFF =0,
		ON
	}
	public enum ListOrder
	{
		HIGH =0,
		LOW
	}
	private enum Mode
	{
		WAIT = 0,
		FREE,
		DIRECT_EQUIP,
		DEATIL,
		DEATIL2,
		SELL,
		SELL_WAIT,
		RARE_SELL,
		RARE_SELL2,
	}

	/// <summary>
	/// Holds the most recently constructed tab.
	/// </summary>
	public static WeaponTab Instance_ = null;

	private Mode mode_ = Mode.FREE;

	/// <summary>
	/// Set by ListAdd with NONE, after a sale, or when equip is tapped with no hero selected;
	/// cleared by ListAdd with a specific type. While it is set, Update rebuilds the list every
	/// frame and equip taps hand the weapon to the baggage page instead of equipping it.
	/// </summary>
	private bool DispUpdateFlag = false;

	private OutFrame.WeaponFrame[] frames_ = new OutFrame.WeaponFrame[FRAME_MAX];
	private WeaponData fetch_data_ = null;
	private Popup.WeaponDetailWindow detail_win_ = null;
	private Popup.TwoWindow win2_ = null;
	private Web.ApiWeaponLvUp api_lv_up_ = null;
	private Web.ApiWeaponSell api_sale_ = null;
	private Web.ApiWeaponEquip api_equip_ = null;
	
	private List<WeaponData> ref_disp_weapons_ = null;
	private List<WeaponData> ref_have_weapons_ = null;

	public WeaponTab(Garrimex.Atlas atlas)
	{
		for(int i = 0; i < FRAME_MAX; i++) frames_[i] = new OutFrame.WeaponFrame(atlas);

		Instance_ = this;
		mode_ = Mode.FREE;

		ref_have_weapons_ = WeaponData.GetList();
		// A copy, so sorting and filtering leave the owned list's order alone.
		ref_disp_weapons_ = new List<WeaponData>(ref_have_weapons_);
		fetch_data_ = null;
	}

	public override void Destroy()
	{
		foreach(OutFrame.WeaponFrame frame in frames_) { frame.Destroy(); }

		base.Destroy();
	}

	public override void Init(Garrimex.AeLayer range_layer)
	{
		SwipeInit(range_layer, 0.25f);
		SetItemCount(ref_disp_weapons_.Count, VIEW_COUNT);

		is_ready_ = true;
	}

	public override void Start()
	{
		if(ref_disp_weapons_.Count != item_count_ )
		{
			SetItemCount(ref_disp_weapons_.Count, VIEW_COUNT);
		}
	}
	public override void End()
	{
		IconHidden();
	}

	public override void Update()
	{
		if (is_ready_ == false) return;

		swipe_.Update();

		if (DispUpdateFlag)
		{
			ref_have_weapons_ = WeaponData.GetList();
			ListAdd(ID.ARM_TYPE.NONE);
		}
		switch (mode_)
		{
			case Mode.WAIT:
				mode_ = Mode.FREE;
				break;

			case Mode.FREE:
				if (ref_disp_weapons_.Count != item_count_) SetItemCount(ref_disp_weapons_.Count, VIEW_COUNT);

				for (int i = 0; i < frames_.Length; i++)
				{
					// A touch outside the swipe area ends the update.
					if (!SwipeAreaTouchCheck()) return;

					if(DispUpdateFlag == false)
					{
						if (frames_[i].TapEquip)
						{
							// With a hero already picked on the brave page, the weapon is equipped
							// straight away; otherwise the flag switches later taps to the baggage
							// equip flow.
							HeroData hero = BravePage.Instance_.HaveHeroProv;

							if (hero != null)
							{
								fetch_data_ = frames_[i].DispData;
								api_equip_ = new Web.ApiWeaponEquip(fetch_data_, hero);
								OutGame.Command = true;
								mode_ = Mode.DIRECT_EQUIP;
							}
							else
							{
								DispUpdateFlag = true;
							}
						}
					}
					else
					{
						if(frames_[i].TapEquip)
						{
							BaggagePage.Instance_.HaveEquipProv = frames_[i].DispData;
							BaggagePage.Instance_.SetEquipMode(true);
							break;
						}
					}

					if (frames_[i].TapSell)
					{
						fetch_data_ = frames_[i].DispData;
						// Rarity 4 and up needs a confirmation first, e.g. rarity 4 opens the
						// dialog while rarity 3 sends the sale request at once.
						if(fetch_data_.Origin.Rare >= 4)
						{
							Main.Pause = true;
							win2_ = new Popup.TwoWindow(
								OriginSysText.GetData("OG_ITEM_SALE_RARE_WEP").Text,
								UserText.BACK, UserText.YES);
							mode_ = Mode.RARE_SELL;
						}
						else
						{
							api_sale_ = new Web.ApiWeaponSell(fetch_data_);
							Main.Pause = true;
							OutGame.Command = true;
							mode_ = Mode.SELL;
						}
						break;
					}

					if (frames_[i].TapDetail)
					{
						BaggagePage.Instance_.HaveEquipProv = frames_[i].DispData;
						Main.Pause = true;
						detail_win_ = new Popup.WeaponDetailWindow(BaggagePage.Instance_.HaveEquipProv);
						mode_ = Mode.DEATIL;
						break;
					}
				} // end of for ( int i
				break;

			case Mode.DEATIL:
				if (detail_win_.Done)
				{
					Main.Pause = false;

					// Only a positive level-up count sends a request, e.g. TotalUp 3 asks for
					// three levels on the weapon stored in HaveEquipProv.
					if (detail_win_.TotalUp > 0)
					{
						Main.Pause = true;
						api_lv_up_ = new Web.ApiWeaponLvUp(BaggagePage.Instance_.HaveEquipProv, detail_win_.TotalUp);
						mode_ = Mode.DEATIL2;
					}
					else
					{
						mode_ = Mode.FREE;
					}
					detail_win_ = null;
				}
				break;
			case Mode.DEATIL2:
				if (api_lv_up_.Done == false) break;

				// Applies the returned weapon, then refreshes the level-up item's local data.
				WeaponData.UpdateWeapon(api_lv_up_.Result.weapon);

				// アイテムの情報を変更
				ItemData item = ItemData.GetData(BaggagePage.Instance_.HaveEquipProv.Origin.LvUpItem.Label);
				ItemData.UpdateSell(item);

				api_lv_up_ = null;
				Main.Pause = false;
				mode_ = Mode.FREE;
				break;

			case Mode.SELL:
				if(api_sale_.Done)
				{
					mode_ = Mode.SELL_WAIT;
				}
				break;
			case Mode.SELL_WAIT:
				// 通貨を更新し、武具情報を初期化
				CommonData.Money += fetch_data_.Origin.SellPrice;
				WeaponData.Remove(fetch_data_);
				SetItemCount(ref_disp_weapons_.Count, VIEW_COUNT);
				fetch_data_ = null;
				OutGame.Command = false;
				mode_ = Mode.WAIT;
				Main.Pause = false;
				DispUpdateFlag = true;
				break;
			case Mode.RARE_SELL:
				if (win2_.Done)
				{
					// Confirming sends the sale as the direct path does; declining returns to
					// FREE.
					if(win2_.Result)
					{
						Main.Pause = false;
						api_sale_ = new Web.ApiWeaponSell(fetch_data_);
						OutGame.Command = true;
						mode_ = Mode.SELL;
					}
					else
					{
						Main.Pause = false;
						mode_ = Mode.FREE;
					}
				}
				break;
			case Mode.RARE_SELL2:
				break;
			case Mode.DIRECT_EQUIP:
				if(api_equip_.Done)
				{
					HeroData heroProv = BravePage.Instance_.HaveHeroProv;
					// Read before EquipData.UpdateEquip runs, so this is the weapon's holder as
					// known before this request; that hero's party weapon, icon and spine are then
					// refreshed.
					HeroData heroArm = fetch_data_.Hero;
					// 武具情報に装備した武具を保存
					EquipData.UpdateEquip(api_equip_.Result);

					// 武具から装備している英雄を取得し、上塗りしているだけかもしれないので、装備情報を更新させる
					if (heroArm != null)
					{
						// パーティに居る場合、パーティ上の武器を読み直す
						if (heroArm.PartyIndex >= 0)
						{
							InGame.HeroList[heroArm.PartyIndex].ChangeWeapon();
						}
						heroArm.UpdateIcon();
						heroArm.IconSpine.Visible = false;
					}

					// パーティに居る場合、パーティ上の武器を読み直す
					if (heroProv.PartyIndex >= 0)
					{
						InGame.HeroList[heroProv.PartyIndex].ChangeWeapon();
					}
					// 英雄情報を更新
					heroProv.UpdateIcon();
					BaggagePage.Instance_.HaveEquipProv = null;
					api_equip_ = null;
					fetch_data_ = null;
					OutGame.Command = false;
					mode_ = Mode.FREE;
				}
				break;
		}
	}

	public override void Disp()
	{
		// Icon loads are requested for every owned weapon on each call, even before the tab is
		// ready.
		foreach (WeaponData weapon in WeaponData.GetList())
		{
			Loader.Atlas.LoadAsync(weapon.Icon);
		}

		if (is_ready_ == false) return;

		int i = 0;
		float pos = SwipeY;
		foreach (WeaponData data in ref_disp_weapons_)
		{
			HeroData hero = data.Hero;
			// Rows are matched to frames in list order. Held weapons outside the visible rows or
			// beyond the frame pool have their hero spine hidden.
			if (i < FRAME_MAX && IsDispRange(pos))
			{
				frames_[i].SetData(data);
				if(hero != null) hero.IconSpine.Visible = true;
				frames_[i++].Disp(pos);
			}
			else
			{
				if (hero != null) hero.IconSpine.Visible = false;
			}

			pos -= frame_height_;
		}

		// 一応、操作を装備しないようにしておく
		for (; i < frames_.Length;)
		{
			// A frame with no data reports no taps, so leftover frames cannot act on stale rows.
			frames_[i++].SetData(null);
		}

		swipe_.DispScrollBar();
	}

	public ListEquip Equip
	{
		// Each property reads the stored sort setting afresh, so the sort lambdas see the current
		// value.
		get{ return (ListEquip)SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.ALL);}
	}
	public ListOrder Order
	{
		get { return (ListOrder)SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.ORDER); }
	}
	public ListSortType Type
	{
		get { return (ListSortType)SortData.GetValue(SortData.LABEL.ITEM, SortData.ITEM.TYPE); }
	}

	public void Sort()
	{
		// 並び替えの対象が0以下だった場合、処理を飛ばす。
		if (ref_disp_weapons_.Count < 0) return;

		// 装備している武具も設定する場合
		if (Equip == ListEquip.ON)
		{
			// Equipped weapons come first, since true ranks above false in descending order, and
			// then the key decides. HIGH sorts the key ascending and LOW descending, e.g. levels
			// 3, 7, 5 under HIGH become 3, 5, 7.
			var list = new List<WeaponData>(ref_disp_weapons_);
			IOrderedEnumerable<WeaponData> sort_list;
			if (Order != ListOrder.LOW)
			{
				sort_list = list.OrderByDescending(a => a.Hero != null).ThenBy(a =>
				{
					switch(Type)
					{
						case ListSortType.LV: return a.Lv;
						case ListSortType.ID: return a.Id;
						case ListSortType.ATK: return a.Power;
						case ListSortType.RANK: return a.Origin.Rank;
						case ListSortType.RARE: return a.Origin.Rare;
						default:break;
					}
					return a.Lv;
				});
			}
			else
			{
				sort_list = list.OrderByDescending(a => a.Hero != null).ThenByDescending(a =>
				{
					switch (Type)
					{
						case ListSortType.LV: return a.Lv;
						case ListSortType.ID: return a.Id;
						case ListSortType.ATK: return a.Power;
						case ListSortType.RANK: return a.Origin.Rank;
						case ListSortType.RARE: return a.Origin.Rare;
						default:break;
					}
					return a.Lv;
				});
			}

			ref_disp_weapons_.Clear();
			foreach (WeaponData data in sort_list)
			{
				ref_disp_weapons_.Add(data);
			}
			list.Clear();
			list = null;
		}
		else
		{
			// Without the equip grouping only the key counts. List.Sort is not stable, so equal
			// keys may change places, unlike the LINQ path.
			ref_disp_weapons_.Sort((a, b) =>
			{
				switch (Type)
				{
					case ListSortType.LV: return (Order != ListOrder.HIGH) ? (b.Lv - a.Lv) : (a.Lv - b.Lv);
					case ListSortType.ID: return (Order != ListOrder.HIGH) ? (b.Id - a.Id) : (a.Id - b.Id);
					case ListSortType.ATK: return (Order != ListOrder.HIGH) ? (b.Power - a.Power) : (a.Power - b.Power);
					case ListSortType.RANK: return (Order != ListOrder.HIGH) ? (b.Origin.Rank- a.Origin.Rank) : (a.Origin.Rank - b.Origin.Rank);
					case ListSortType.RARE: return (Order != ListOrder.HIGH) ? (b.Origin.Rare - a.Origin.Rare) : (a.Origin.Rare - b.Origin.Rare);
					default:break;
				}
				return b.Lv - a.Lv;
			});
		}
	}
	public void ListClear()
	{
		ref_disp_weapons_.Clear();
	}
	/// <summary>
	/// setアイテム武具を並び替え用リストに追加
	/// 追加する際、リストには入ってないが、装備している場合は除いて追加
	/// </summary>
	/// <param name="type"></param>
	public void ListAdd(ID.ARM_TYPE type)
	{
		// NONE rebuilds the display copy from the owned list and sorts it only when the two counts
		// differ, e.g. 10 owned and 4 shown; with equal counts the current order is kept. Any
		// other type appends owned weapons of that type that are not yet listed, without sorting.
		switch (type)
		{
			case ID.ARM_TYPE.NONE:
				DispUpdateFlag = true;
				
				if(ref_have_weapons_.Count != ref_disp_weapons_.Count)
				{
					ref_disp_weapons_ = null;
					ref_disp_weapons_ = new List<WeaponData>(ref_have_weapons_);
					Sort();
				}
				break;
			default:
				if(ref_have_weapons_.Count > 0 )
				{
					DispUpdateFlag = false;

					foreach (WeaponData data in ref_have_weapons_)
					{
						// リスト上に含まれているか
						if (ref_disp_weapons_.Contains(data) == false)
						{
							if (data.Origin.Type != type) continue;

							ref_disp_weapons_.Add(data);
						}
					}
				}
				break;
		}
	}

	public int Count
	{
		get
		{
			// Falls back to the global weapon count when no display list exists.
			if (ref_disp_weapons_ != null) return ref_disp_weapons_.Count;
			return WeaponData.Count();
		}
	}

	// フレームアイコン非表示
	private void IconHidden()
	{
		// Called from End so spine icons do not stay visible after the tab is left.
		foreach (WeaponData data in ref_disp_weapons_)
		{
			HeroData hero = data.Hero;
			if (hero != null) hero.IconSpine.Visible = false;
		}
	}
}
