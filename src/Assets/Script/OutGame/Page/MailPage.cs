/// <summary>
/// Mail page that loads the mail atlas and background, owns a MailTab and sets it as the page's
/// tab. After Init, the first Update initialises the tab with the swipe layer chosen in
/// SetSwipeRect, and later updates pass through to the tab.
/// </summary>
public class MailPage : BasePage
{
	MailTab mail_tab_ = null;
	Garrimex.AeLayer range_layer_ = null;

	enum Step
	{
		NONE = -1,
		TAB_INIT,
		MAIN
	}
	Step step_ = Step.NONE;


	public MailPage()
	{
		atlas_ = Loader.Atlas.Load(Id.Atlas.MAIL);
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.MAIL_BG, atlas_, false);

		mail_tab_ = new MailTab(atlas_);
		tab_ = mail_tab_;

		ae_bg_.Loop = false;
		ae_bg_.Play();

	}

	public override void Destroy()
	{
		mail_tab_.Destroy();
		mail_tab_ = null;

		base.Destroy();
	}

	public override void Init()
	{
		step_ = Step.TAB_INIT;
	}

	protected override void SetSwipeRect()
	{
		range_layer_ = ae_bg_[1];
		SetSwipeLayer(range_layer_);
	}

	protected override void Update()
	{
		switch (step_)
		{
			case Step.TAB_INIT:
				// Passes range_layer_ as it stands, so SetSwipeRect must have run before this
				// step.
				mail_tab_.Init(range_layer_);
				step_ = Step.MAIN;
				break;

			case Step.MAIN:
				tab_.Update();
				break;
		}
	}

	protected override void Disp()
	{
		if (tab_ != null) tab_.Disp();
	}

	public override void Start() { ae_bg_.Play(); }
	public override void End() { ae_bg_.Stop(); }
}
