/*
 * Runs a payment terms screen as a small state machine. Start pauses Main and moves to OPEN. Each
 * Update then opens Terms, polls it until Finish, and at END sets Done, clears Open and unpauses
 * Main. Without Start, the default INIT state makes Update do nothing.
 */
using UnityEngine;
using Id;
using Garrimex;

using Popup;
public struct Payment
{
	private enum State
	{
		INIT = 0,
		OPEN,
		WAIT,
		END
	}
	public void Start() {
		Done = false;
		Open = true;
		state_ = State.OPEN;

		Main.Pause = true;
	}

	/************************************************************/
	/** 終了しているか */
	public bool Done { get; private set; }

	/************************************************************/
	/** 開いているか */
	public bool Open { get; private set; }

	/************************************************************/
	/** 更新処理 */
	public void Update()
	{

		switch( state_ )
		{
		case State.OPEN:
			Terms.OpenShikin();
			state_ = State.WAIT;
			break;

		case State.WAIT:

			Terms.Update();
			if( Terms.Finish ) { state_ = State.END; }
			break;

		case State.END:
			Done = true;
			Open = false;
			Main.Pause = false;
			break;
		}
		
	}
	
	
	private OneWindow                win1_;
	

	private State  state_;
}
