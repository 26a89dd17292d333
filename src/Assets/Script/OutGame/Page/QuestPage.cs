/*
 * Sets up the quest screen. It loads the quest atlas and background, and creates a QuestTab as the
 * page's tab. Init prefetches quest icons and moves to TAB_INIT. The next Update initializes the
 * tab with the swipe layer from SetSwipeRect, and later Updates forward to the tab.
 */
using UnityEngine;
using Garrimex;
using Id;

using OutFrame;
using Popup;

public class QuestPage : BasePage
{
	private enum Step {
		NONE = -1,
		TAB_INIT = 0
		,MAIN
		
	}
	private QuestTab quest_tab_;
	private AeLayer range_layer_;
	private Step step_ = Step.NONE;

	public QuestPage() {
		atlas_ = Loader.Atlas.Load( Id.Atlas.QUEST );
		ae_bg_ = Loader.AePlayer.Load( Ae.QUEST_BG, atlas_, false );

		quest_tab_ = new QuestTab( atlas_ );
		tab_ = quest_tab_;

		ae_bg_.Loop = false;

		ae_bg_.Play();
	}

	/************************************************************/
	/** リリース処理 */
	public override void Destroy() {
		// The tab is released before base.Destroy.
		quest_tab_.Destroy();
		quest_tab_ = null;
		base.Destroy();
	}

	/************************************************************/
	/** 初期化処理 */
	public override void Init() {
		for( int n = 0; n < QuestData.GetList().Count; ++n ) {
			Loader.Atlas.LoadAsync( OriginQuest.GetData( QuestData.GetList()[ n ].Label ).Icon );
		}

		step_ = Step.TAB_INIT;
	}

	/************************************************************/
	/** スワイプ領域を指定してください */
	protected override void SetSwipeRect() {
		// Background layer 5 is the swipe area; TAB_INIT hands this field to the tab, so it must
		// be set before that step runs.
		range_layer_ = ae_bg_[5];
		SetSwipeLayer( range_layer_ );
	}

	protected override void Update() {
		switch( step_ ) {
		// Before Init the step is NONE, so Update does nothing.
		case Step.TAB_INIT:	//ここでスワイプの初期設定
			quest_tab_.Init( range_layer_ );
			step_ = QuestPage.Step.MAIN;
			break;
		case Step.MAIN:
			tab_.Update();
			break;
		}
	}

	protected override void Disp() {
		if( tab_ != null ) { tab_.Disp(); }
	}

	public override void Start() {
		ae_bg_.Play();
	}

	public override void End() {
		ae_bg_.Stop();
	}
}
