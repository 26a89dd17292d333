/*
 * Test scene that sends one version-check request with an empty argument, waits for it to finish,
 * then idles.
 */
using Garrimex;

//=============================================================================
/**
 * テスト場
 */
//=============================================================================
public class TestWeb : BaseScene
{
	/// <summary>
	/// START is state_'s default value, so the request goes out on the first frame; NONE has no
	/// case.
	/// </summary>
	private enum State
	{
		START,
		WAIT,
		NONE,
	}
	
	State               state_;
	Web.ApiCheckVersion api_;

	public override void UpdateMain()
	{
		switch(state_) {
			case State.START:
				api_   = new Web.ApiCheckVersion(string.Empty);
				state_ = State.WAIT;
				break;
			
			case State.WAIT:
				if(api_.Done){ state_ = State.NONE; }
				break;
		}
	}
}
