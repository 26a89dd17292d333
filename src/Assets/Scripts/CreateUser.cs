/*
 * Runs a sign-up or account-takeover flow as a state machine that advances one step per Update
 * call. CreateUserData arms it; the flow then opens a web page, waits for that page's JSON
 * callback, and sends Web.ApiCreate with the returned smile id. On success, both ids are saved to
 * PlayerPrefs and save data is set up before Done is raised. A cancel callback also raises Done
 * but leaves CreateComplete false. A callback state of 0 shows an error popup, then fades out and
 * loads the restart scene. Create stays true from CreateUserData until END, so a second request
 * during that span is refused.
 */
using UnityEngine;

//=============================================================================
/**
 * ユーザ作成処理
 */
//=============================================================================
public class CreateUser
{
	/// <summary>
	/// READY waits for Create, and END loops back to READY so the object can run again. NONE is
	/// reached only after the restart scene is loaded, and no case handles it, so Update then does
	/// nothing.
	/// </summary>
	private enum State
	{
		NONE = -1,
		READY,
		FORM,
		INPUT,
		CREATE,
		WARNING_DIALOG,
		CANCEL,
		SIGNIN_ERROR,
		FADE_OUT,
		END,
	}
	
	/// <summary>
	/// The callback's int "state" is cast straight to this enum. 0 is handled as failure and 5 as
	/// cancel; any other value, including one outside this list, goes on to account creation.
	/// </summary>
	private enum CallBackState
	{
		STATE_NONE = 0,
		STATE_LOGIN,
		STATE_CREATE_YOUTOBE,
		STATE_CREATE_SX,
		STATE_CREATE_SX_NONE_PASS,
		STATE_CANCEL,
	}
	
	/// <summary>
	/// Filled by JsonUtility, which matches fields to JSON keys by name, so these names must equal
	/// the page's keys.
	/// </summary>
	private class CallBackJson
	{
		public int state;
		public string smile_id;
	}
	
	State              state_ = State.NONE;
	InputText          input_text_;
	string             smile_id_;
	string             user_id_;
	Web.ApiCreate      api_create_;
	Popup.OneWindow    win_;
	/// <summary>
	/// Page paths passed to WebViewManager; the FORM state appends the language as a "country"
	/// query parameter.
	/// </summary>
	const  string      SIGNUP_VIEW  = "Login/signup_index";
	const  string      TAKEOVER_VIEW = "Login/input";
	/// <summary>
	/// Scene loaded after a sign-in error so the game starts over.
	/// </summary>
	const  string      RESTART = "Restart";
	bool               is_takeover_ = false;
	CallBackState      callback_state_;

	/// <summary>
	/// Starts in READY but stays idle until CreateUserData sets Create.
	/// </summary>
	public CreateUser(InputText input_text)
	{
		input_text_  = input_text;
		Done         = false;
		Create       = false;
		
		state_       = State.READY;
	}

	//-------------------------------------------
	// 終了チェック
	//-------------------------------------------
	public bool Done { get; private set; }

	//-------------------------------------------
	// サインイン許可申請
	//-------------------------------------------
	public bool Create { get; private set; }

	//-------------------------------------------
	// サインイン処理完了
	//-------------------------------------------
	public bool CreateComplete { get; private set; }

	//-------------------------------------------
	// スマイルID取得
	//-------------------------------------------
	public string SmileId { get { return smile_id_; } }

	//-------------------------------------------
	// ユーザID取得
	//-------------------------------------------
	public string UserId  { get { return user_id_;  } }

	//-------------------------------------------
	// サインイン開始
	//-------------------------------------------
	public bool CreateUserData( bool is_takeover = false )
	{
		// Refuses a new request while one is in progress; Create is cleared only in the END state.
		if( Create ) {
			return( false );
		}
		// Clears the previous run's results, so SmileId and UserId read empty until this run fills
		// them.
		smile_id_       = string.Empty;
		user_id_        = string.Empty;
		is_takeover_    = is_takeover;
		callback_state_ = CallBackState.STATE_NONE;

		// Dropping the old request and popup makes the CREATE state send a fresh request.
		api_create_ = null;
		win_        = null;
		Done        = false;
		Create      = true;
		CreateComplete  = false;
		
		return( true );
	}

	//-------------------------------------------
	// サインイン処理
	//-------------------------------------------
	public void	Update()
	{
		switch( state_ )
		{
		case State.READY:
			if(!Create){ break; }
			state_ = State.FORM;
			break;

		case State.FORM:
			// With takeover the URL becomes "Login/input?country=" followed by CommonData.Language
			// as a string; otherwise the signup page is used.
			string viewname = (is_takeover_) ? TAKEOVER_VIEW : SIGNUP_VIEW;
			WebViewManager.Init();
			WebViewManager.OpenWebView(viewname + "?country=" + CommonData.Language.ToString());
			// Fills the same 1080x1920 virtual area that Touch coordinates are given in.
			WebViewManager.SetRect(new Vector2(0, 0), new Vector2(1080, 1920));
			state_ = State.INPUT;
			break;

		case State.INPUT:
			// Polled every frame; the state stays INPUT until the page posts a callback string.
			if(WebViewManager.call_back_ != null)
			{
				var callbackJson = JsonUtility.FromJson<CallBackJson>(WebViewManager.call_back_);
				smile_id_ = callbackJson.smile_id;
				callback_state_ = (CallBackState)callbackJson.state;
				// Cancel is checked first; smile_id_ is still overwritten even on cancel.
				if( callback_state_  == CallBackState.STATE_CANCEL ) { 
					state_ = State.CANCEL;
					break;
				}
				// State 0 closes the page and opens an error popup, whose Done flag the
				// SIGNIN_ERROR state polls.
				if(callback_state_ == CallBackState.STATE_NONE)
				{
					WebViewManager.CloseWebView();
					win_ = new Popup.OneWindow(UserText.WEB_USER_CREATE_ERROR_TEXT, UserText.WEB_API_ERROR_BTN2);
					state_ = State.SIGNIN_ERROR;
					break;
				}
				else
				{
					state_ = State.CREATE;
				}
			}
			break;
			
		case State.CREATE:
			// The first frame in CREATE only sends the request; later frames poll its Done flag.
			if( api_create_ == null ) {
				api_create_ = new Web.ApiCreate( smile_id_ );
				break;
			}
			if (!api_create_.Done){ break; }
			// The response hash becomes the user id, and both ids are stored under the "SmileId"
			// and "UserId" keys.
			user_id_    = api_create_.Result.hash;
			PlayerPrefs.SetString("SmileId", smile_id_);
			PlayerPrefs.SetString("UserId",  user_id_ );
			SaveData.InitParty(); //スマイル先生モード判定のためここでパーティを作る
			SaveData.SaveOption();
			WebViewManager.CloseWebView();
			// Set before any warning popup, so callers see success while the dialog is still open.
			CreateComplete = true;
			// The no-password variant builds a warning from three text entries and waits for it to
			// close before END.
			if (callback_state_ == CallBackState.STATE_CREATE_SX_NONE_PASS)
			{
				win_ = new Popup.OneWindow(OriginSysText.GetData("TITLE_WARNING_NONE_PASS_1").Text + "\n\n" +
					OriginSysText.GetData("TITLE_WARNING_NONE_PASS_2").Text + OriginSysText.GetData("TITLE_WARNING_NONE_PASS_3").Text,
					OriginSysText.GetData("TITLE_DIALOG_START").Text);
				state_ = State.WARNING_DIALOG;
				break;
			}
			else
			{
				state_ = State.END;
				break;
			}

		case State.WARNING_DIALOG:
			if (!win_.Done) break;
			win_ = null;
			state_ = State.END;
			break;
		
		// Cancel also ends with Done true, so callers must read CreateComplete to tell success
		// from cancel.
		case State.CANCEL:
			WebViewManager.CloseWebView();
			CreateComplete = false;
			state_ = State.END;
			break;
		
		case State.SIGNIN_ERROR:
			// Once the popup is closed, a 0.3-second fade-out starts.
			if( !win_.Done ) break;
			win_ = null;
			CreateComplete = false;
			Garrimex.Fade.Out( 0.3f );
			state_ = State.FADE_OUT;
			break;

		case State.FADE_OUT:
			// When Fade.Check reports false, the restart scene is loaded and the object is parked
			// in NONE.
			if( !Garrimex.Fade.Check() ){
				GameManager.LoadScene(RESTART);
				state_ = State.NONE;
			}
			break;

		// Done reports completion, and clearing Create lets CreateUserData start another run from
		// READY.
		case State.END:
			Done   = true;
			Create = false;
			state_ = State.READY;
			break;
		}
	}
}
