/*
 * Plays the opening. It pauses OutGame, runs the OPEN script, then shows the footer tutorial and
 * then the quest tutorial, each after a wait of time_ (1.0 seconds) in WAIT. WAIT is shared by
 * both popups, and next_ and type_ decide which state and window follow it. The pause is lifted
 * only when the quest popup is done.
 */
using UnityEngine;

namespace Event
{
	// 曖昧wiki基盤資料備考.xlsx
	// 『6-4A6-4. 0層開始イベント再生条件』
	public struct Opening
	{
	    public enum State
	    {
	        OPENING,
	        WAIT,
	        FOTTER,
	        QUEST,
	        END,
	    }
	    
	    
	    bool done_; public bool Done { get{ return done_; } private set{ done_ = value; } }
	    public State state_, next_;
	    Popup.TutorialWindow tutorial_;
	    Popup.TutorialWindow.Type type_;
	    // 待機時間
	    float now_, time_;
	    
		// 起動する瞬間
	    public void Start()
	    {
	    	OutGame.Pause = true;
	        Script.Player.Start( Id.Bytes.OPEN );
			Done = false;
			time_ = 1.0f;
	        state_ = State.OPENING;
	    }
	    
		// 更新する
	    public void Update()
	    {
	        switch( state_ )
	        {
	        case State.OPENING:
	            if( !Script.Player.Active )
	            {
					now_ = 0.0f;
					state_ = State.WAIT;
					next_ = State.FOTTER;
	            	type_ = Popup.TutorialWindow.Type.FOOTER;
	            }
	            break;
	        case State.WAIT:
				// 待機時間が過ぎたらポップアップを見せる
				now_ += Time.deltaTime;
				// now_ is reset to 0 before each WAIT, so the popup opens on the first frame where
				// the summed deltaTime exceeds 1.0.
				if( now_ > time_ && next_ != State.END )
				{
					state_ = next_;
					tutorial_ = new Popup.TutorialWindow( type_ );
				}
	        	break;
	        case State.FOTTER:
				if( tutorial_.Done )
				{	now_ = 0.0f;
					state_ = State.WAIT;
					next_ = State.QUEST;
	            	type_ = Popup.TutorialWindow.Type.QUEST;
					tutorial_.Delete();
					// 待つ間もポーズを維持
					OutGame.Pause = true;
				}
	        	break;
	        case State.QUEST:
				if( tutorial_.Done )
				{
					Done = true;
					state_ = State.END;
					tutorial_.Delete(); tutorial_ = null;
					OutGame.Pause = false;
				}
	        	break;
	        }
	    }
	}
}
