/*
 * Shows the item screen, with a weapon list, an item list and a hero equip list sharing one swipe
 * area and one tab header. Init resets the header, leaves equip mode and queues TAB_INIT, whose
 * first Update initializes the tabs against the swipe layer and shows weapons. In NORMAL, header
 * taps switch tabs or open the sort popup. SetEquipMode(true) swaps to the equip tab and hides the
 * weapon and item buttons, leaving layer 10 as the way back. EquipTab uses Instance_ and
 * HaveEquipProv to get the weapon and to end equip mode.
 */
using UnityEngine;

public class BaggagePage : BasePage
{
	/// <summary>
	/// TAB_INIT runs once after Init to set up the tabs, NORMAL handles header taps, and SORT waits
	/// for the sort popup to close.
	/// </summary>
	private enum Step
	{
		NONE	=-1,
		TAB_INIT= 0,
		NORMAL,
		SORT,
	}
	private Step		step_	= Step.NONE;

	private enum Type
	{
		WEAPON 	= 0,
		ITEM,
	}
	private Type		type_;

	/// <summary>
	/// Weapon waiting to be equipped. EquipTab reads it in its START mode and sets it back to null
	/// after a finished equip.
	/// </summary>
	public WeaponData	HaveEquipProv			{ get; set; }
	private bool		is_equip_mode_			= false;
	private Garrimex.AePlayer	tab_menu_ae_			= null;

	private WeaponTab	tab_weapon_				= null;
	private ItemTab		tab_item_				= null;
	private EquipTab	tab_equip_				= null;

	private Garrimex.AeLayer
		range_layer_	= null;

	/// <summary>
	/// Set in the constructor and cleared in Destroy; EquipTab reaches this page through it.
	/// </summary>
	public	static BaggagePage Instance_	= null;

	//共通ポップアップ
	private Popup.ListSortWindow tab_sort_		= null;

	/**
	 * @brief コンストラクタ
	 */
	public BaggagePage()
	{
		atlas_		 = Loader.Atlas.Load(Id.Atlas.ITEM_LIST);
		ae_bg_		 = Loader.AePlayer.Load(Id.Ae.BG, atlas_, false);
		tab_menu_ae_ = Loader.AePlayer.Load(Id.Ae.LIST, atlas_, false);
		tab_weapon_  = new WeaponTab(atlas_);
		tab_item_	 = new ItemTab(atlas_);
		tab_equip_	 = new EquipTab(atlas_);
		HaveEquipProv= null;

		Instance_	 = this;
		ae_bg_.Loop	 = false;
		ae_bg_.Play();
	}

	/**
	 * @brief コンストラクタで作成したインスタンスの破棄
	 */
	public override void Destroy()
	{
		tab_equip_.Destroy();
		tab_equip_	= null;

		tab_item_.Destroy();
		tab_item_	= null;

		tab_weapon_.Destroy();
		tab_weapon_	= null;

		if(tab_menu_ae_ != null)
		{
			tab_menu_ae_.Delete();
			tab_menu_ae_ = null;
		}

		base.Destroy();
		Instance_	= null;
	}

	/**
	 * @brief 初期化
	 */
	public override void Init()
	{	//タブの文字を設定
		tab_menu_ae_[ 3].String	=
			OriginSysText.GetData("OG_HERO_WEAPON").Text;
		tab_menu_ae_[ 6].String	=
			OriginSysText.GetData("OG_HERO_ITEM"  ).Text;
		// Layer 10 is the button that leaves equip mode; it stays hidden until SetEquipMode(true).
		tab_menu_ae_[10].Visible = false;
		tab_menu_ae_.Loop		 = false;
		tab_menu_ae_.Play();
		//装備モードの無効化、装備情報のOFF
		SetEquipMode(false);
		//画面移行時は武器のタブに移る
		ChangeTabCursor(Type.WEAPON);
		// The tabs' Init is deferred to the first Update, where each tab receives range_layer_.
		step_ = Step.TAB_INIT;
	}

	//スワイプ範囲のレイヤーを設定する
	protected override void SetSwipeRect()
	{
		// Layer 3 of the background is the swipe area handed to every tab's Init.
		range_layer_ = ae_bg_[3];
		SetSwipeLayer(range_layer_);
	}

	/// <summary>
	/// 更新処理
	/// 画面遷移、各ボタンの設定
	/// </summary>
	protected override void Update()
	{	//ページのステートによって処理を分岐
		switch(step_)
		{
		case Step.TAB_INIT:
			//各タブの初期化関数を呼ぶ
			tab_weapon_.Init(range_layer_);
			tab_item_.Init(range_layer_);
			// 装備タブ
			tab_equip_.Init(range_layer_);
			//表示するタブ
			tab_	= tab_weapon_;
			//ステップを更新
			step_	= Step.NORMAL;
			//アイテム画面のチュートリアルが出現していなければ
			//チュートリアルを表示
			if(UnityEngine.PlayerPrefs.GetInt(
				SaveData.TUTORIAL + Popup.TutorialWindow.Type.ITEM.ToString()) == 0)
			{
				// The tutorial opens only while the PlayerPrefs key built from SaveData.TUTORIAL
				// and the ITEM type name reads 0, which GetInt also returns when the key is
				// absent.
				tutorial_ = new Popup.TutorialWindow(Popup.TutorialWindow.Type.ITEM);
			}
			break;
		//通常状態
		case Step.NORMAL:
			//開いているタブの更新処理を呼ぶ
			tab_.Update();
			//ポーズ中はスルー
			if(!OutGame.PauseTab)
			{	//武器装備状態でなければ
				// Outside equip mode, layers 1, 4 and 12 select the weapon list, the item list or
				// sort. In equip mode only layer 10 counts, and it returns to the weapon list.
				if(!is_equip_mode_)
				{	//タブの切り替え、カーソルの移動
					//武器一覧
					if(tab_menu_ae_[1].Tap)
					{
						ChangeTab(tab_weapon_);
						SetEquipMode(false);
						ChangeTabCursor(Type.WEAPON);
					}
					else if(tab_menu_ae_[4].Tap)
					{	//アイテム一覧
						ChangeTab(tab_item_);
						ChangeTabCursor(Type.ITEM);
					}
					else if(tab_menu_ae_[12].Tap)
					{	//ソート
						// The sort button is hidden on the item tab, so a tap there leaves the
						// switch without opening the popup.
						if(!tab_menu_ae_[12].Visible)
						{
							break;
						}
						// The popup is always for the weapon list; SORT waits for Done and then
						// deletes it.
						tab_sort_	= new Popup.ListSortWindow(Popup.ListSortWindow.ListType.WEAPON);
						step_		= Step.SORT;
					}
				}
				else if(tab_menu_ae_[10].Tap)
				{	//装備を外すタブに遷移した時
					ChangeTab(tab_weapon_);
					SetEquipMode(false);
					ChangeTabCursor(Type.WEAPON);
				}
			}
			break;
		case Step.SORT:
			if(tab_sort_.Done)
			{
				step_ = Step.NORMAL;
				tab_sort_.Delete();
				tab_sort_ = null;
			}
			break;
		}

		if(tab_menu_ae_ != null)
		{	//現在装備を行っていないか
			// Counts are rewritten every frame. On the weapon tab, layer 9 gets
			// WeaponTab.Instance_.Count and layer 7 gets CommonData.WeaponMax; on the item tab
			// they get the item count and ItemMax. In equip mode both are blanked and layer 8 is
			// hidden.
			if(!is_equip_mode_)
			{	//値を更新
				switch(type_)
				{
				case Type.WEAPON:
					tab_menu_ae_[ 9].String = WeaponTab.Instance_.Count.ToString();
					tab_menu_ae_[ 7].String = CommonData.WeaponMax.ToString();
					tab_menu_ae_[ 8].Visible= true;
					break;
				case Type.ITEM:
					tab_menu_ae_[ 9].String = ItemData.GetList().Count.ToString();
					tab_menu_ae_[ 7].String = CommonData.ItemMax.ToString();
					tab_menu_ae_[ 8].Visible= true;
					break;
				}

			}
			else
			{	//装備モード中は所持数を表示しない
				tab_menu_ae_[ 9].String = string.Empty;
				tab_menu_ae_[ 7].String = string.Empty;
				tab_menu_ae_[ 8].Visible= false;
			}
		}
	}

	//アニメーションの表示
	protected override void Disp()
	{
		if(tab_ != null)
		{	//各タブがnullでなければ処理を呼ぶ
			tab_.Disp();
		}

		if(tab_menu_ae_ != null)
		{	//タブメニューをメインレイヤーに表示
			// The header is drawn on the MAIN layer, and drawing is switched back to BACK so that
			// whatever is drawn after this continues there.
			Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			tab_menu_ae_.Disp();
			Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
		}
	}

	/// <summary>
	/// 画面切り替え時の開幕処理
	/// </summary>
	public override void Start()
	{	//初期演出の再生
		// tab_ must already be set, through TAB_INIT or SetEquipMode. Start runs on the current
		// tab before SetEquipMode(false) returns to the weapon tab, so opening the page always
		// leaves equip mode.
		ae_bg_.Play();
		//表示している画面の開幕処理を呼ぶ（武器、アイテム、装備）
		tab_.Start();
		SetEquipMode(false);
	}
	/// <summary>
	/// 画面切り替え時の閉幕処理
	/// </summary>
	public override void End()
	{//初期演出の停止
		ae_bg_.Stop();
		//表示している画面の閉幕処理を呼ぶ（武器、アイテム、装備）

		tab_.End();
	}

	/// <summary>
	/// 武器のソートを行う
	/// </summary>
	public void WeaponSort()
	{	//並び順を入れ替える関数
		tab_weapon_.Sort();
	}

	/// <summary>
	/// 武器リストの追加
	/// 引数が存在し、指定された武器のみを表示
	/// </summary>
	public void ListAdd(ID.ARM_TYPE type = ID.ARM_TYPE.NONE)
	{	//各武器の情報を追加、サーチを行っている
		tab_weapon_.ListAdd(type);
	}

	/// <summary>
	/// 武器リストタブのリストのみを削除
	/// </summary>
	public void ListClear()
	{	//武器タブを選択した状態に合わせる
		// The cursor moves to weapons first, so the header matches the list being rebuilt.
		ChangeTabCursor(Type.WEAPON);
		tab_weapon_.ListClear();
	}

	/// <summary>
	/// 武器装備のモードがONかOFF
	/// 装備時は武器タブとアイテムタブを無効化
	/// 武器装備画面を表示する
	/// </summary>
	/// <param name="equip">ON or OFF</param>
	public void SetEquipMode(bool equip)
	{
		// Equip mode hides the weapon and item buttons (layers 1, 2, 4) and blanks their labels,
		// and it shows layer 10 with its text on layer 11. Leaving equip mode reverses all of this
		// and switches back to the weapon tab.
		is_equip_mode_ = equip;
		
		//装備モードOFF
		if(!equip)
		{
			ChangeTab(tab_weapon_);
			tab_menu_ae_[10].Visible = false;
			tab_menu_ae_[11].String  = string.Empty;
			tab_menu_ae_[ 4].Visible = true;
			tab_menu_ae_[ 6].String = OriginSysText.GetData("OG_HERO_ITEM").Text;
			tab_menu_ae_[ 1].Visible = true;
			tab_menu_ae_[ 2].Visible = true;
			tab_menu_ae_[ 3].String = OriginSysText.GetData("OG_HERO_WEAPON").Text;
		}
		//装備ONタブ
		else
		{
			ChangeTab(tab_equip_);
			tab_menu_ae_[10].Visible = true;
			tab_menu_ae_[11].String = OriginSysText.GetData("DIALOG_QUEST_CHECK").Text;
			tab_menu_ae_[ 4].Visible = false;
			tab_menu_ae_[ 6].String = string.Empty;
			tab_menu_ae_[ 1].Visible = false;
			tab_menu_ae_[ 2].Visible = false;
			tab_menu_ae_[ 3].String = string.Empty;
		}
	}

	/// <summary>
	/// 言語変更用処理
	/// </summary>
	public override void ChangeLanguage()
	{
		tab_menu_ae_[3].String = OriginSysText.GetData("OG_HERO_WEAPON").Text;
		tab_menu_ae_[6].String = OriginSysText.GetData("OG_HERO_ITEM").Text;
	}

	/// <summary>
	/// ヘッダー部分のタブカーソルを、指定したタブに合わせて強調
	/// その他、Visibleで画面に表示されているかを、値で画面に表示されている文字を変更している
	/// </summary>
	/// <param name="type">武器のタブかアイテムのタブ</param>
	private void ChangeTabCursor(Type type)
	{	//現在開いているタブを指定したタブに変更
		// type_ also decides which counts Update writes into the header.
		type_ = type;

		switch (type)
		{
			case Type.WEAPON:
				tab_menu_ae_[ 2].Visible= true;
				tab_menu_ae_[ 5].Visible= false;
				// The sort button (12) and its label (13) exist only on the weapon tab; the item
				// tab hides and blanks them.
				tab_menu_ae_[12].Visible= true;
				tab_menu_ae_[13].String	= OriginSysText.GetData("INGAME_SORT").Text;
				break;
			case Type.ITEM:
				tab_menu_ae_[ 2].Visible= false;
				tab_menu_ae_[ 5].Visible= true;
				tab_menu_ae_[12].Visible= false;
				tab_menu_ae_[13].String	= string.Empty;
				break;
			default:
				break;
		}
	}
}
