/*
 * Runs the out-of-game screen through a step machine in Update. The LOAD step creates five pages.
 * INIT waits until Loader.System.Loading is false, then initializes the pages and picks the saved
 * tab. Each MAIN frame refreshes the currency bar, the rotating info text and the unread-mail
 * badge, then updates the current page and reacts to footer taps. Init must run before MAIN is
 * reached, because it creates foot_ae_ and common_ae_, which MAIN uses every frame. ChangePage
 * records the tab in SaveData.OutGameTab, and that value also decides which info list InfoInit and
 * InfoUpdate read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フッターメニュー用クラス
/// ・画面移動を実現する
/// ・フッターの常時表示を実現する
/// </summary>
public class FooterMenu
{
	#region private変数
	/// <summary>
	/// LOAD creates the pages, INIT waits for loading and initializes them, MAIN is normal
	/// operation, and OPTION hands control to option_ until it reports Done.
	/// </summary>
	private enum Step
	{
		NONE	= -1,
		LOAD	= 0,
		INIT,
		MAIN,
		OPTION,
	}
	// フッターのページ番号
	private enum FooterPage
	{
		/// <summary>
		/// These values index the bases array in Update and are also what SaveData.OutGameTab
		/// stores, so their order must match that array (quest, brave, baggage, shop, mail).
		/// </summary>
		QUEST	= 0,
		BRAVE,
		ITEM,
		SHOP,
		MAIL,
	}
	// フッターアイコンの変数
	private Step			step_		= Step.NONE;
	private Garrimex.Atlas		common_atlas_;
	//表示する各ページの変数
	private BasePage		page_;
	private QuestPage		quest_page_;
	private BravePage		brave_page_;
	private BaggagePage		baggage_page_;
	private ShopPage		shop_page_;
    private MailPage		mail_page_;
	// フッターメインメニュー
	private Garrimex.AePlayer		foot_ae_;
	//共通UI
	private Garrimex.AePlayer		common_ae_;
	//フッター文字色等共通変数
	private Garrimex.Text.Environment	env_;
	// フッターアイコンレイヤー
	private int[]			layers	= new int[] { 16, 15, 14, 13, 12, 11, };
	/// <summary>
	/// Entry i is the text key for layer layers[i]; both arrays are walked with the same index, so
	/// they must keep the same length and order.
	/// </summary>
	private string[]		str		= new string[]
	{
		"MENU_MAIL",
		"MENU_QUEST", "MENU_HERO",
		"MENU_ITEM", "MENU_SHOP",
		"MENU_OPTION",
	};
	// オプション
	private Option			option_;

	// フッターInfo配列
	private int				draw_str_no_;
	/// <summary>
	/// Seconds left before InfoUpdate swaps the info text; it is reloaded from the chosen entry's
	/// Time.
	/// </summary>
	private float			time_;
	public struct InfoData
	{	//インフォ配列データ
		public string	Text;
		public int		Time;
	}
	public List<InfoData>	info_normal_;
	public List<InfoData>	info_mail_;
    #endregion

	/// <summary>
	/// フッターメニュー用クラスのコンストラクタ
	/// </summary>
	public FooterMenu()
	{	//ステップをロードに初期化
		// The edge and font size of this environment are set later in Init, just before it is
		// handed to the footer labels.
		env_ = new Garrimex.Text.Environment(
		64, TextAlignment.Center, 0.0f, 0.0f, true);
		step_= Step.LOAD;
		//インスタンス
		Instance_ = this;
	}

	/// <summary>
	/// 現在表示しているページを取得する
	/// </summary>
	public BasePage	NowPage
	{	//現在表示しているページを返却
		get
		{
			return page_;
		}
	}

	/// <summary>
	/// 表示しているフッター画面の言語を変更する
	/// フッターアイコン、各画面表示で表示している内容を都度変更する
	/// </summary>
	public void ChangeLanguage()
	{
		//フッターのアイコン文字の更新、フッターアイコンレイヤー数だけ変更
		for(int i=0; i<layers.Length; i++)
		{
			foot_ae_[layers[i]].String = OriginSysText.GetData(str[i]).Text;
		}

		//アイテム使い方の変更
		int num = UnityEngine.Random.Range(0, OriginInformation.Count);
		// Layer 1 is the info line and is not in layers. Here the pick is random over all
		// OriginInformation entries, without InfoInit's normal/mail split; with Count 10, the
		// integer Range yields 0 to 9.
		foot_ae_[1].String = OriginInformation.GetData(num).Text;

		//各画面の言語変更関数を呼ぶ
		brave_page_.ChangeLanguage();
		baggage_page_.ChangeLanguage();
		shop_page_.ChangeLanguage();
        mail_page_.ChangeLanguage();
	}

	/// <summary>
	/// フッター画面の初期化
	/// フッター常時表示で使用するインスタンスの初期化
	/// </summary>
	public void Init()
	{
		//フッター表示用アトラスの読み込み
		common_atlas_	= Loader.Atlas.Load(Id.Atlas.COMMON);
		//フッター常時表示インスタンスの初期化
		foot_ae_		= Loader.AePlayer.Load(Id.Ae.FOOTER_MENU, common_atlas_, false);
		foot_ae_.Loop	= false;
		// The edge and font size are set on env_ before the loop below hands it to each footer
		// label.
		env_.SetEdge(5.0f, Garrimex.ColorEx.White);
		env_.FontSize	= 36;

		for(int i=0; i<layers.Length; i++)
		{	//文字色、文字表示をアイコンの数だけ代入
			foot_ae_[layers[i]].Environment	= env_;
			foot_ae_[layers[i]].String		= OriginSysText.GetData(str[i]).Text;
		}

		foot_ae_.Play();

		//通貨等の共通UIの初期化
		common_ae_ = Loader.AePlayer.Load(Id.Ae.COMMON_BAR, common_atlas_, false);
		// Called once here and then every frame in MAIN, so amounts changed elsewhere show up
		// without extra calls.
		BottomCommonSet();
		common_ae_.Loop	= false;
		common_ae_.Play();
	}

	/// <summary>
	/// 画面下見ののUIの表示に使用する
	/// </summary>
	public void BottomCommonSet()
	{	//通貨等の値が上限値を上回ったら上限値を表示
		// Each amount is clamped for display only. For example, if FOOTER_VALUE_DISP_MAX were 999
		// and Money were 1500, the label would show 999 while the stored Money stays 1500.
		common_ae_[10].Number = CommonData.Money > CommonData.FOOTER_VALUE_DISP_MAX ? CommonData.FOOTER_VALUE_DISP_MAX : CommonData.Money;
		common_ae_[8].Number = CommonData.SmileCoin > CommonData.FOOTER_VALUE_DISP_MAX ? CommonData.FOOTER_VALUE_DISP_MAX : CommonData.SmileCoin;
		common_ae_[6].Number = CommonData.Popular > CommonData.FOOTER_VALUE_DISP_MAX ? CommonData.FOOTER_VALUE_DISP_MAX : CommonData.Popular;
	}

	/// <summary>
	/// フッターメニュー用情報の初期化
	/// </summary>
	public void InfoInit()
	{
		// The index starts at 0, so the first entry of the chosen list is shown first; later picks
		// in InfoUpdate are random.
		draw_str_no_	= 0;
		info_normal_	= new List<InfoData>();
		info_mail_		= new List<InfoData>();
        

		foreach (OriginInformation information in OriginInformation.List)
		{
            InfoData data;
            data = new InfoData();
            data.Time = information.Time;
            data.Text = information.Text;

            // Only Use 0 goes to the normal list; any other value, not just 1, lands in the mail
            // list.
            if (information.Use == 0)
			{
				info_normal_.Add(data);
			}
            else
            {
                info_mail_.Add(data);
            }
		}

		// The mail tab shows mail-list entries and every other tab shows normal ones. An empty
		// list returns early, so time_ and the info text keep their old values.
		if(SaveData.OutGameTab != (int)FooterPage.MAIL)
		{
			if ((info_normal_ == null) || (info_normal_.Count == 0))
			{
				return;
			}

			time_ = info_normal_[draw_str_no_].Time;
			foot_ae_[1].String = "#FFFFFF" + info_normal_[draw_str_no_].Text;
		}
		else
		{
			if ((info_mail_ == null) || (info_mail_.Count == 0))
			{
				return;
			}

			time_ = info_mail_[draw_str_no_].Time;
			foot_ae_[1].String = "#FF0000" + info_mail_[draw_str_no_].Text;
		}
	}


	/// <summary>
	/// フッターメニュー用情報の更新
	/// </summary>
	public void InfoUpdate()
	{
		// time_ counts down by frame time. Once it drops below zero, a random entry from the
		// current tab's list replaces the text; it may be the same entry again. Its Time restarts
		// the countdown, so Time 5 swaps again after about five seconds. With an empty list, time_
		// keeps falling and nothing changes.
		time_ -= Time.deltaTime;

		// 交換
		if (0 > time_)
		{
			// The tab is read again at every swap, so after ChangePage to or from mail the next
			// swap draws from the other list.
			if(SaveData.OutGameTab != (int)FooterPage.MAIL)
			{
				if ((info_normal_ == null) || (0 == info_normal_.Count))
				{
					return;
				}

				draw_str_no_ = UnityEngine.Random.Range(0, info_normal_.Count);
				time_ = info_normal_[draw_str_no_].Time;
				foot_ae_[1].String = "#FFFFFF" + info_normal_[draw_str_no_].Text;
			}
			else
			{
				if ((info_mail_ == null) || (0 == info_mail_.Count))
				{
					return;
				}

				draw_str_no_ = UnityEngine.Random.Range(0, info_mail_.Count);
				time_ = info_mail_[draw_str_no_].Time;
				foot_ae_[1].String = "#FF0000" + info_mail_[draw_str_no_].Text;
			}
		}
	}

	//メールアイコンの表示非表示情報の更新
	public void MailIconUpdate()
	{	//読んでいないメール数の取得
		// The badge layers 17 and 18 appear only for a positive count, and layer 18 carries the
		// number; 3 unread shows "3" and 0 hides both.
		int unread = MailData.UnreadMail();
		//フッターメニューが表示されていないならリターン
		if(foot_ae_ == null)
		{
			return;
		}
		//数が１以上であれば表示
		foot_ae_[17].Visible	= unread > 0;
		foot_ae_[18].Visible	= unread > 0;
		foot_ae_[18].String		= unread.ToString();
	}

	/// <summary>
	/// フッター画面の更新
	/// </summary>
	public void Update()
	{	//現在のステップによって処理分岐
		switch(step_)
		{
		case Step.LOAD:
            // Pages are built once here; BaggagePage's constructor, for one, loads an atlas, and
            // INIT waits for Loader.System.Loading to clear before using them.
            quest_page_ = new QuestPage();
            brave_page_ = new BravePage();
            baggage_page_ = new BaggagePage();
            shop_page_ = new ShopPage();
            mail_page_ = new MailPage();
			step_ = Step.INIT;
			break;
		case Step.INIT:
			if(!Loader.System.Loading)
			{	//各画面インスタンスの配列
				BasePage[] bases =
				{
                    quest_page_,
					brave_page_,
					baggage_page_,
					shop_page_,
                    mail_page_,
				};
				//SaveDataのOutGameTabの値を
				//もしフッターのインスタンスの数よりも値が大きければOutGameTab＝０
				if(SaveData.OutGameTab > (bases.Length - 1))
				{
					// A saved tab past the last page, such as 7 with five pages, falls back to 0,
					// the quest page.
					SaveData.OutGameTab = 0;
				}
				page_ = bases[SaveData.OutGameTab];
                //各画面初期化
                mail_page_.Init();
				// Every page is initialized before page_.Start, and InfoInit comes after, so it
				// reads SaveData.OutGameTab after any reset above.
				quest_page_.Init();
				brave_page_.Init();
				baggage_page_.Init();
				shop_page_.Init();
                page_.Start();
				//info情報の取得と初期化
				InfoInit();

				//ステップを更新
				step_= Step.MAIN;
			}
			break;
		case Step.MAIN:
			// Per-frame order: currency bar, info text, mail badge, then the current page, then
			// footer input.
			BottomCommonSet();
			InfoUpdate();
			MailIconUpdate();
			page_.UpdateAll();

			// Footer taps are ignored while OutGame.PauseTab is set. The else-if chain handles at
			// most one tap per frame, checked in the order mail, quest, brave, item, shop, option.
			if(!OutGame.PauseTab)
			{	//オプション以外のポーズタブがオフであれば
                if(foot_ae_[10].Tap)
                {
                    ChangePage(mail_page_, (int)FooterPage.MAIL);
                }
                else if (foot_ae_[9].Tap)
				{
					ChangePage(quest_page_, (int)FooterPage.QUEST);
				}
				else if(foot_ae_[8].Tap)
				{
					// The hero page is put back on its list tab before it is shown.
					brave_page_.ChangeTabCursor(BravePage.Type.LIST);
					ChangePage(brave_page_, (int)FooterPage.BRAVE);
				}
				else if(foot_ae_[7].Tap)
				{
					// The weapon list is cleared, rebuilt and sorted each time the item page is
					// opened from the footer.
					baggage_page_.ListClear();
					baggage_page_.ListAdd();
					baggage_page_.WeaponSort();
					ChangePage(baggage_page_, (int)FooterPage.ITEM);
				}
				else if(foot_ae_[6].Tap)
				{
					ChangePage(shop_page_, (int)FooterPage.SHOP);
				}
				else if(foot_ae_[5].Tap)
				{
					// While in OPTION, MAIN's work stops, including page updates, until
					// option_.Done turns true.
					option_.Start();
					step_ = Step.OPTION;
				}
			}
			break;
		case Step.OPTION:
			option_.Update();
			if(option_.Done)
			{
				step_ = Step.MAIN;
			}
			break;
		}
	}

	/// <summary>
	/// Assigned in the constructor, so it holds the most recently created FooterMenu.
	/// </summary>
	public static FooterMenu	Instance_	= null;

	/// <summary>
	/// 表示
	/// </summary>
	public void Disp()
	{
		//各画面の表示
		if(page_ != null)
		{
			// Drawn in the order page, footer, common bar; each is skipped while still null, for
			// example before Init or after Destroy.
			page_.DispAll();
		}
		//フッターメニューの表示
		if(foot_ae_ != null)
		{
			foot_ae_.Disp();
		}
		//画面上部や画面下部の共通アニメの表示
		if(common_ae_ != null)
		{
			common_ae_.Disp();
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		// Pages are destroyed in the reverse of their creation order, then the players and info
		// lists. Each field is nulled, so a second call does nothing.
		if(mail_page_ != null)
		{
			mail_page_.Destroy();
			mail_page_= null;
		}
		if(shop_page_ != null)
		{
			shop_page_.Destroy();
			shop_page_= null;
		}
		if(baggage_page_ != null)
		{
			baggage_page_.Destroy();
			baggage_page_ = null;
		}
		if(brave_page_ != null)
		{
			brave_page_.Destroy();
			brave_page_ = null;
		}
		if(quest_page_ != null)
		{
			quest_page_.Destroy();
			quest_page_= null;
		}
		if(foot_ae_ != null)
		{
			foot_ae_.Delete();
			foot_ae_ = null;
		}
		if(common_ae_ != null)
		{
			common_ae_.Delete();
			common_ae_ = null;
		}
		if (info_normal_ != null)
		{
			info_normal_.Clear();
			info_normal_ = null;
		}
		if (info_mail_ != null)
		{
			info_mail_.Clear();
			info_mail_ = null;
		}
	}

	/**
     * @brief ページの遷移
     * @param next 次のページ
     * @param page_num ページ番号
     * @return なし
     */
	public void ChangePage(
		BasePage	next,
		int			page_num)
	{	//今表示しているページ終了作業
		// page_ is set only from INIT onward. The old page ends before SaveData.OutGameTab and
		// page_ change, and the new page starts last. Choosing the page already shown ends it and
		// starts it again.
		page_.End();
		//次に表示するページを代入
		//SaveData.OutGameTabにページ番号を代入
		SaveData.OutGameTab	= page_num;
		page_				= next;
		//次に表示するページの開始作業
		page_.Start();
	}
}
