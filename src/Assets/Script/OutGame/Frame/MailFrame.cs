/*
 * Draws one row of the mail list from a MailData and reports taps on its reward button. The owning
 * tab calls SetData and then Disp with the row's position each frame, and SetData starts loading
 * the reward icon that Disp shows once loaded.
 */
namespace OutFrame
{
	public class MailFrame : BaseFrame
	{
		MailData data_ = null;
		Garrimex.Atlas icon_atlas_ = null;
		Id.Atlas icon_id_;

		public MailFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.MAILLIST)
		{
			data_ = null;
			ae_.Play();
		}

		public MailData DispData { get { return data_; } }

		public bool TapRewardBtn
		{
			get
			{
				// Stays false until SetData has assigned a mail, so an empty frame never reports a
				// tap.
				if (ae_ == null || data_ == null) return false;
				return ae_[12].Tap;
			}
		}

		public override void Destroy()
		{
			data_ = null;
			Clear();
		}

		public override void Update() { }

		public void SetData(MailData data)
		{
			data_ = data;

			if (data != null)
			{
				// 無い場合はNONEが入ってる
				icon_id_ = data.Reward.Icon;
				icon_atlas_ = Loader.Atlas.LoadAsync(icon_id_);
			}
		}

		public override void Disp(float pos)
		{
			if (ae_ == null || data_ == null) return;

			ae_.Y = pos;

			ae_[11].Visible = data_.State == 1;
			ae_[10].String = data_.Title;
			ae_[8].String = data_.Time.ToString("yyyy/MM/dd");

			// Only type 2 mails get the limit text built from Limit; other types clear that layer.
			string str = (data_.Type == 2) ?
				string.Format(OriginSysText.GetData("MAIL_MESSAGE_LIMIT").Text, data_.Limit)
				: string.Empty;
			ae_[5].String = str;

			if(data_.Reward.Label != null )
			{
				if (icon_atlas_.Ready)
				{
					ae_[3].Visible = true;
					ae_[4].Texture = icon_atlas_[0];
				}
			}
			else
			{
				ae_[3].Visible = false;
				ae_[4].Texture = null;
			}

			ae_[6].Visible = (data_.Type == 2 && data_.State == 3);
			ae_.Disp();
		}
	}
}
