/// <summary>
/// Lists the player's mails with a pool of six reusable frames and handles reward claims as a
/// per-frame mode machine. A tap on a reward button leads to an error popup, a reward dialog or an
/// external page. The dialog's answer leads to a claim request, a read request or back to idle.
/// Request results update MailData locally, and the popups pause Main until they are closed.
/// </summary>
public class MailTab : BaseTab
{
	const int MAIL_VIEW_MAX = 5;
	const int MAIL_FRAME_MAX = 6;
	public bool WebViewDone { get; private set; }
	public bool WebViewOpen { get; private set; }

	enum Mode
	{
		NONE = -1,
		FREE = 0,
		REWARD_DIALOG,
		GET_REWARD,
		MAIL_READ,
		WEB_VIEW_OPEN,
		WEB_VIEW_WAIT,
		WEB_VIEW_END,
		GET_POPUP,
		ERR_POPUP
	}

	Mode mode_= Mode.FREE;

	OutFrame.MailFrame[] frames_ = new OutFrame.MailFrame[MAIL_FRAME_MAX];
	Popup.MailWindow mail_win_ = null;
	Popup.OneWindow err_win_ = null;
	Popup.OneWindow win_ = null;
	Web.ApiGetMailReward api_get_mail_reward_ = null;
	Web.ApiReadMail api_read_mail_ = null;
	MailData fetch_data_ = null;

	System.Collections.Generic.List<MailData> ref_mails_ = null;
	public MailTab(Garrimex.Atlas atlas)
	{
		for (int i = 0; i < frames_.Length; i++) { frames_[i] = new OutFrame.MailFrame(atlas); }

		mode_ = Mode.FREE;
		frame_height_ = 0.0f; // 他のTABから呼ばれた時の為
		ref_mails_ = MailData.GetList();
		fetch_data_ = null;
	}

	private class CallBackJson
	{
		public int bgm;
		public int se;
		public string lang;
	}

	public override void Destroy()
	{
		foreach (OutFrame.MailFrame frame in frames_) { frame.Destroy(); }

		base.Destroy();
	}

	public override void Init(Garrimex.AeLayer range_layer)
	{
		// The item count uses MAIL_VIEW_MAX here but one less in Start.
		SwipeInit(range_layer, 0.2f);
		SetItemCount(ref_mails_.Count, MAIL_VIEW_MAX);

		is_ready_ = true;
	}

	public override void Start()
	{
		SetItemCount(ref_mails_.Count, MAIL_VIEW_MAX - 1);
	}
	public override void End() { }

	public override void Update()
	{
		if (is_ready_ == false) return;

		swipe_.Update();

		switch (mode_)
		{
			case Mode.FREE:
				for (int i = 0; i < frames_.Length; i++)
				{
					if (frames_[i].TapRewardBtn == false)
					{
						continue;
					}
					// A tap outside the swipe area ends this update without acting on it.
					if (SwipeAreaTouchCheck() == false)
					{
						return;
					}

					fetch_data_ = frames_[i].DispData;
					// Type 2 mails carry a reward, and state 3 is treated as already received. Any
					// other type opens the external page and stays in FREE.
					switch (frames_[i].DispData.Type)
					{
						case 2:
							if (frames_[i].DispData.State == 3)
							{
								Main.Pause = true;
								err_win_ = new Popup.OneWindow(OriginSysText.GetData("MAIL_MESSAGE_GET_ALREADY").Text, UserText.QUIT_CLOSE);
								mode_ = Mode.ERR_POPUP;
							}
							else
							{
								mail_win_ = new Popup.MailWindow(frames_[i].DispData);
								mode_ = Mode.REWARD_DIALOG;
							}
							break;
						default:
							UnityEngine.Application.OpenURL("https://news.example/?page_id=62");
							mode_ = Mode.FREE;
							break;
					}
				}
				break;

			case Mode.ERR_POPUP:
				if (err_win_.Done == false)
				{
					break;
				}
				err_win_ = null;
				Main.Pause = false;
				mode_ = Mode.FREE;
				break;

			case Mode.GET_POPUP:
				if (win_.Done == false)
				{
					break;
				}
				win_ = null;
				Main.Pause = false;
				mode_ = Mode.FREE;
				break;

			case Mode.REWARD_DIALOG:
				if (mail_win_.Done)
				{
					if (mail_win_.Result)
					{
						mode_ = Mode.GET_REWARD;
					}
					else
					{
						// Declining sends a read request only for mails in state 1 or lower; later
						// states go straight back to FREE.
						if (fetch_data_.State > 1)
						{
							fetch_data_ = null;
							mode_ = Mode.FREE;
						}
						else
						{
							mode_ = Mode.MAIL_READ;
						}
					}
					mail_win_ = null;
				}
				break;

			case Mode.GET_REWARD:
				// The first pass sends the claim, and later passes poll it until it is done.
				if (api_get_mail_reward_ == null)
				{
					api_get_mail_reward_ = new Web.ApiGetMailReward(fetch_data_.ID);
				}
				else if (api_get_mail_reward_.Done)
				{
					string txt = GetReward(api_get_mail_reward_.Result);
					Main.Pause = true;
					// An empty text means no reward was granted. For result codes 1 to 4,
					// GetReward has already built a specific error window; otherwise a generic
					// failure window is made here.
					if (txt != string.Empty)
					{
						MailData.UpdateData(api_get_mail_reward_.Result.id, api_get_mail_reward_.Result.state);
						win_ = new Popup.OneWindow(txt + "\n"
							+ OriginSysText.GetData("MAIL_MESSAGE_PRESENT2").Text, UserText.QUIT_CLOSE);
						mode_ = Mode.GET_POPUP;
					}
					else
					{
						if (err_win_ == null)
						{
							err_win_ = new Popup.OneWindow(OriginSysText.GetData("MAIL_MESSAGE_FAILED").Text, UserText.QUIT_CLOSE);
						}
						mode_ = Mode.ERR_POPUP;
					}
					// Both are cleared on either path so the next claim starts a fresh request.
					fetch_data_ = null;
					api_get_mail_reward_ = null;
				}
				break;

			case Mode.MAIL_READ:
				if (api_read_mail_ == null)
				{
					api_read_mail_ = new Web.ApiReadMail(fetch_data_.ID);
				}
				else if (api_read_mail_.Done)
				{
					MailData.UpdateData(api_read_mail_.Result.id, api_read_mail_.Result.state);
					api_read_mail_ = null;
					fetch_data_ = null;
					mode_ = Mode.FREE;
				}
				break;
		}
	}

	public override void Disp()
	{
		if (is_ready_ == false) return;


		int i = 0;
		float pos = SwipeY;

		// Frames are filled in list order only for rows inside the visible range. pos drops by
		// frame_height_ for every mail, visible or not, and the loop stops once all six frames are
		// used.
		foreach (MailData data in ref_mails_)
		{
			if (IsDispRange(pos))
			{
				frames_[i].SetData(data);
				frames_[i++].Disp(pos);
				if (i >= MAIL_FRAME_MAX) break;
			}

			pos -= frame_height_;
		}

		swipe_.DispScrollBar();
	}

	/// <summary>
	/// Turns a claim result into the text shown to the player. Code 0 applies the reward locally.
	/// Codes 1 to 4 set err_win_ and return empty text, and any other code returns empty text
	/// without a window.
	/// </summary>
	private string GetReward(Web.ApiGetMailReward.ResultData reward_datas)
	{
		string txt = string.Empty;
		switch (reward_datas.success)
		{
			case 0: // 成功
					// シリアル番号に紐づいた報酬
				if (fetch_data_.Reward.Type == 2)
				{
					// Money and popularity add Param locally, e.g. Param 500 adds 500 and shows
					// the money text followed by × 500.
					CommonData.Money += fetch_data_.Reward.Param;
					txt = OriginSysText.GetData("OG_COM_MONEY").Text + " × " + fetch_data_.Reward.Param;
				}
				if (fetch_data_.Reward.Type == 3)
				{
					CommonData.Popular += fetch_data_.Reward.Param;
					txt = OriginSysText.GetData("OG_COM_POPULAR").Text + " × " + fetch_data_.Reward.Param;
				}
				if (fetch_data_.Reward.Type == 0 || fetch_data_.Reward.Type == 1)
				{
					// Coin rewards take their value from the server result rather than Param,
					// though the text still shows Param.
					CommonData.UpdateSmileCoin(reward_datas.sx_coin);
					txt = OriginSysText.GetData("OG_COM_SXCOIN").Text + " × " + fetch_data_.Reward.Param;
				}
				if (reward_datas.weapon != null)
				{
					foreach (Web.Api.ResultWeaponData wep in reward_datas.weapon)
					{
						WeaponData.AddWeapon(wep);
					}
					txt = OriginWeapon.GetData(fetch_data_.Reward.Label).Name + " × " + fetch_data_.Reward.Param;
				}
				if (reward_datas.item.label != null)
				{
					ItemData.UpdateData(reward_datas.item);
					txt = OriginItem.GetData(fetch_data_.Reward.Label).Name + " × " + fetch_data_.Reward.Param;
				}
				if (reward_datas.hero != null)
				{
					foreach (Web.Api.ResultUnitData unit in reward_datas.hero)
					{
						HeroData.AddData(unit);
					}
					txt = OriginHero.GetData(fetch_data_.Reward.Label).Name + " × " + fetch_data_.Reward.Param;
				}
				break;
			case 1:
				err_win_ = new Popup.OneWindow(OriginSysText.GetData("MAIL_MESSAGE_GET_ALREADY").Text, UserText.QUIT_CLOSE);
				break;
			case 2:
				err_win_ = new Popup.OneWindow(OriginSysText.GetData("MAIL_MESSAGE_GET_OVER").Text, UserText.QUIT_CLOSE);
				break;
			case 3:
				err_win_ = new Popup.OneWindow(OriginSysText.GetData("MAIL_MESSAGE_EXPIRED").Text, UserText.QUIT_CLOSE);
				break;
			case 4:
				err_win_ = new Popup.OneWindow(OriginSysText.GetData("MAIL_MESSAGE_FAILED").Text, UserText.QUIT_CLOSE);
				break;
			default:
				break;
		}
		return txt;
	}
}
