/*
 * Runs the title scene as a state machine that UpdateMain steps once a frame. Start loads the
 * title atlas and animation, fills its text layers and fades in. In MAIN, a start tap goes to
 * CREATE when no UserId is stored and to PRE_LOGIN otherwise; a takeover tap also goes to CREATE.
 * PRE_LOGIN sends any stored unsent JSON first, then starts the login and mail-list calls
 * together. LOGIN waits for both and copies the results into the game's data classes. FADE_OUT
 * loads the Main scene once the fade ends.
 */
using UnityEngine;

/// <summary>タイトルシーン (アカウント作成・引き継ぎ・ログイン・問い合わせ)</summary>
public class Title : Garrimex.BaseScene
{
	enum State
	{
		MAIN,
		CREATE,
		PRE_LOGIN,
		LOGIN,
		FADE_OUT,
		END,
	}

	State state_;
	Garrimex.Atlas atlas_;
	Garrimex.AePlayer ae_;
	CreateUser create_user_;
	Inquiry inquiry_ = new Inquiry();
	bool new_user_;

	Web.ApiUnsendDataPreLogin api_unsent_;
	Web.ApiLogin api_login_;
	Web.ApiGetMailList api_mail_;

	void Start()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.TITLE);
		ae_ = Loader.AePlayer.Load(Id.Ae.TITLE, atlas_);
		ae_.Play(AeTitle.IN, AeTitle.LOOP);
		ae_[AeTitle.START].String = OriginSysText.GetData("TITLE_START").Text;
		ae_[AeTitle.TAKEOVER].String = OriginSysText.GetData("TITLE_TAKEOVER").Text;
		ae_[AeTitle.INQUIRY].String = OriginSysText.GetData("TITLE_INQUIRY").Text;
		ae_[AeTitle.SMILEID].String = "Smile ID";
		ae_[AeTitle.VER].String = "Ver.";
		ae_[AeTitle.VERNUM].String = Application.version;
		create_user_ = new CreateUser(gameObject.AddComponent<InputText>());
		Garrimex.Fade.In(0.5f);
	}

	public override void OnDestroy()
	{
		if (ae_ != null) {
			ae_.Delete();
			ae_ = null;
		}
		base.OnDestroy();
	}

	public override void UpdateMain()
	{
		// The Smile ID is read again every frame, so a value stored in PlayerPrefs while this
		// scene is running shows without any extra code.
		ae_[AeTitle.IDNUM].String = PlayerPrefs.GetString("SmileId", "");
		ae_.Disp();

		switch (state_) {
		case State.MAIN:
			if (ae_[AeTitle.BTN_START].Tap) {
				if (PlayerPrefs.GetString("UserId", "") == "") {
					new_user_ = true;
					create_user_.CreateUserData(false);
					state_ = State.CREATE;
				} else {
					state_ = State.PRE_LOGIN;
				}
			} else if (ae_[AeTitle.BTN_TAKEOVER].Tap) {
				new_user_ = false;
				create_user_.CreateUserData(true);
				state_ = State.CREATE;
			} else if (ae_[AeTitle.BTN_INQUIRY].Tap) {
				inquiry_.OpenInquiryPage();
			}
			break;

		case State.CREATE:
			create_user_.Update();
			if (create_user_.Done) {
				// If creation finishes without completing, the scene goes back to MAIN and the
				// buttons can be used again.
				state_ = create_user_.CreateComplete ? State.PRE_LOGIN : State.MAIN;
			}
			break;

		case State.PRE_LOGIN:
			//ログイン前に残っている未送信データを送る
			if (api_unsent_ == null && UnsentData.ExistJsonFile) {
				string json = UnsentData.JsonFile;
				if (json != null) {
					api_unsent_ = new Web.ApiUnsendDataPreLogin(PlayerPrefs.GetString("UserId"), json);
					break;
				}
			}
			if (api_unsent_ != null && !api_unsent_.Done) break;
			// The stored file is deleted only after the send call reports Done.
			if (api_unsent_ != null) UnsentData.DeleteJsonFile();
			api_login_ = new Web.ApiLogin(PlayerPrefs.GetString("UserId"), new_user_);
			api_mail_ = new Web.ApiGetMailList();
			state_ = State.LOGIN;
			break;

		case State.LOGIN:
			if (!api_login_.Done || !api_mail_.Done) break;
			SetData(api_login_.Result);
			MailData.AddData(api_mail_.Result.mail_list);
			// The opening starts only for an account created on this screen, not for a takeover.
			if (new_user_) InGame.StartOpening();
			Garrimex.Fade.Out(0.5f);
			state_ = State.FADE_OUT;
			break;

		case State.FADE_OUT:
			if (Garrimex.Fade.Check()) break;
			GameManager.LoadScene("Main");
			// END has no case, so later frames only redraw while the scene loads.
			state_ = State.END;
			break;
		}
	}

	//ログインの結果を各データに入れる
	static void SetData(Web.ApiLogin.ResultData result)
	{
		CommonData.Name = result.name;
		CommonData.Lv = result.lv;
		// Money and popularity come as strings and are parsed to long; a non-numeric value throws
		// FormatException.
		CommonData.Money = long.Parse(result.money);
		CommonData.Popular = long.Parse(result.popular);
		CommonData.SkillCrest = result.skill_crest;
		CommonData.MaxSkillCrest = result.skill_crest_max;
		CommonData.Floor = result.floor;
		CommonData.HeroMax = result.hero_max;
		CommonData.ItemMax = result.item_max;
		CommonData.WeaponMax = result.weapon_max;
		CommonData.UpdateSmileCoin(result.sx_coin);

		foreach (var unit in result.unit) HeroData.AddData(unit);
		HeroData.Sort();
		foreach (var weapon in result.weapon) {
			WeaponData.AddWeapon(weapon);
			// Only weapons with an equip_hero_id of 0 or more are recorded as equipped.
			if (weapon.equip_hero_id >= 0) EquipData.UpdateEquip(weapon.equip_hero_id, weapon.server_id);
		}
		foreach (var item in result.item) ItemData.UpdateData(item);
		QuestData.AddData(result.quest);
		// QuestData.AddData runs first so that GetData can find each label here.
		foreach (var quest in result.quest) QuestData.GetData(quest.label).UpdateParam(quest.count);
		ShopData.AddData(result.shop.list);
		PayShopData.AddData(result.pay_shop.list);
		foreach (var effect in result.shop_effect) ShopEffect.System.SetActive(effect);
		SummonListData.AddData(result.summon);
		SaveData.SaveOption(result.bgm, result.se, result.lang, true);
	}
}
