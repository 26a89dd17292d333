/*
 * Collects a short text string from the player, through the platform touch-screen keyboard when
 * TouchScreenKeyboard.isSupported is true and otherwise through an IMGUI window. Awake records
 * which path applies and resets the state. Open clears the result flags and picks the path.
 * Update, run each frame, polls the keyboard or trims the window's text, and sets IsDone or
 * IsCancel. UpdateOnGUI draws the window, so it has to be called from the owner's OnGUI. Callers
 * poll the flags and then read Text.
 */
using UnityEngine;

/// <summary>
/// 入力テキスト用
/// </summary>
public class InputText : MonoBehaviour {

	/// <summary>
	/// Length cap that Awake installs; it stays in force until Open is given a positive max_length.
	/// </summary>
	private const int DEFAULT_MAX_LENGTH = 12;
	
	//	ステート
	private enum State {
		INIT,
		MAIN,
		SUPPORTED,
		UNSUPPORTED,
		ERR_DIALOG,
		END,
	}
	
	private int 	max_length_;					//文字数
	private bool 	is_open_;						//入力中
	private bool 	is_supported_;					//OpenSoftKeyboardが使用可能かどうか
	/// <summary>
	/// True while the surrogate error dialog is pending; the SUPPORTED and UNSUPPORTED branches of
	/// Update return early while it is set.
	/// </summary>
	private bool 	is_input_error_;				//入力エラー状態
	private TouchScreenKeyboard 	keyboard_;		//キーボード
	private Popup.OkWindow			dialog_;		//エラー時ダイアログ
	
	private State 					state_;
	
	public GUISkin			skin_;					//スキン
	public string			label_text_ = "入力してください。";
	private string			default_text_ = string.Empty;
	
	/// <summary>
	/// 入力結果文字列
	/// </summary>
	/// <value>The text.</value>
	public string Text { get; set; }
	
	/// <summary>
	/// 入力キャンセルフラグ
	/// </summary>
	/// <value><c>true</c> if this instance is cancel; otherwise, <c>false</c>.</value>
	public bool IsCancel { get; private set; }
	
	/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
	public bool IsEmpty {
		get{
			return string.IsNullOrEmpty( Text );
		}
	}
	
	/// <summary>
	/// 入力完了
	/// </summary>
	/// <value><c>true</c> if done; otherwise, <c>false</c>.</value>
	public bool IsDone { get; private set; }
	
	/// <summary>
	/// Returns true at the first UTF-16 unit that is a high or low surrogate, which is how
	/// characters outside the Basic Multilingual Plane (many emoji) are stored; an empty string
	/// returns false.
	/// </summary>
	public bool SurrogateCheck( string str )
	{
		for( int i = 0 ; i < str.Length ; ++i ){
			if(char.IsSurrogate( str[i] )){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 特定文字の置き換え
	/// このプラットフォームでは#だと何かしらのエラーが発生するので、
	/// 全角に置き換える
	/// </summary>
	/// <returns>The symbol.</returns>
	/// <param name="str">String.</param>
	public string ReplaceSymbol( string str )
	{
		// Every ASCII '#' becomes a single full-width '＃', so "a#b" becomes "a＃b" and the length
		// is unchanged for the later max_length_ trim.
		if( str.IndexOf("#") >= 0 ){
			str = str.Replace("#", "＃");
		}
		return str;
	}

	public void Clear()
	{
		Text = string.Empty;
	}
	
	/// <summary>
	/// Drops both references only; no method is called on the keyboard or the dialog.
	/// </summary>
	public void Delete()
	{
		keyboard_ = null;
		dialog_ = null;
	}
	
	/// <summary>
	/// A max_length of zero or less keeps the previous limit, so a limit set once carries over to
	/// later Opens. Both result flags are cleared first so a caller never reads a previous input's
	/// outcome.
	/// </summary>
	public void Open( int max_length=-1, TouchScreenKeyboardType type=TouchScreenKeyboardType.Default, 
	                 bool autocorrection=true, bool multiline=false, bool secure=false,
	                 bool alert=false, string text_placeholder="" )
	{
		IsCancel	= false;
		IsDone		= false;
		
		if( max_length > 0 ){
			max_length_ = max_length;
		}
		
		if( !is_supported_ )
		{
			is_open_	= true;
			state_ 		= State.UNSUPPORTED;
		}
		else
		{
			is_open_ = true;
			// The current Text is passed as the keyboard's starting contents, so calling Clear
			// first gives an empty field.
			keyboard_ = TouchScreenKeyboard.Open( Text, type, autocorrection, multiline, secure,
			                                       alert, text_placeholder);
			state_ = State.SUPPORTED;
		}
	}
	
	/// <summary>
	/// Draws only on the IMGUI path and only while open. Layout uses a 1080x1920 reference space
	/// scaled to the real screen; on a 540x960 screen both scales are 0.5.
	/// </summary>
	public void UpdateOnGUI()
	{
		if( is_supported_ ){
			return;
		}
		
		if( is_open_ == false ){
			return;
		}
		
		float scale_x = Screen.width / 1080.0f;
		float scale_y = Screen.height / 1920.0f;
		
		// The scale-only matrix lets every later Rect and layout value be written in reference
		// pixels.
		GUI.matrix = Matrix4x4.TRS( new Vector3(0,0,0), Quaternion.Euler(0,0,0), new Vector3(scale_x,scale_y,1) );

		//	画面中央にウィンドウを配置する
		GUILayout.Window( 1, 
		                 new Rect( (1080 - skin_.window.fixedWidth)*0.5f, (1920 - skin_.window.fixedHeight)*0.5f, skin_.window.fixedWidth, skin_.window.fixedHeight ),
		                 OnWindow, label_text_, skin_.window );
	}
	
	/// <summary>
	/// Window body: a centred text field row, then OK and back buttons. OK closes the window, sets
	/// IsDone and cuts Text to max_length_, so 15 characters with a limit of 12 keep the first 12.
	/// Back closes the window and sets IsCancel.
	/// </summary>
	private void OnWindow( int window_id )
	{
		GUILayout.Space( 200 );
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		//入力欄
		Text = GUILayout.TextField( Text, skin_.textField );
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		//ボタン表示
		GUILayout.Space( 100 );
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		//	Ok
		if( GUILayout.Button( "決定", skin_.button ) )
		{
			is_open_ = false;
			IsDone = true;
			
			//文字数超過
			if( Text.Length > max_length_ ){
				Text = Text.Substring( 0, max_length_ );
			}
		}
		
		GUILayout.Space( 30 );
		
		//	Cancel
		if( GUILayout.Button( "戻る", skin_.button ) )
		{
			is_open_ = false;
			IsCancel = true;
		}
			
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space( 20 );
	}
	
	/// <summary>
	/// Runs before any Open, so max_length_, Text and is_supported_ are ready. is_supported_ is
	/// read only here and fixes the path for the object's lifetime.
	/// </summary>
	void Awake()
	{
		max_length_			= DEFAULT_MAX_LENGTH;
		Text 				= default_text_;
		is_open_ 			= false;
		is_input_error_		= false;
		is_supported_	 	= TouchScreenKeyboard.isSupported;
		IsDone 				= false;
	}
	
	//	メイン
	void Update()
	{
		switch( state_ )
		{
		case State.INIT:
			break;
			
		case State.SUPPORTED:
			{
				if( is_input_error_ ){
					return;
				}
				
				// done means the keyboard has closed. A cancel sets IsCancel and IsDone together.
				if( keyboard_.done )
				{
					if( keyboard_.wasCanceled )
					{
						is_open_ = false;
						IsCancel = true;
						IsDone = true;
					}
					else if( SurrogateCheck( keyboard_.text ) )
					{
						// Rejected input empties the keyboard text, blocks both input branches
						// through is_input_error_, and shows a dialog whose text comes from
						// OriginSysText.
						keyboard_.text = string.Empty;
						is_input_error_ = true;
						dialog_ = new Popup.OkWindow( OriginSysText.GetData( "INPUT_TEXT_ERR" ).Text );
						state_ = State.ERR_DIALOG;
					}
					else
					{
						// Accepted text gets the '#' replacement before the length cut, so the cut
						// counts the replaced characters.
						Text = ReplaceSymbol( keyboard_.text );
						
						//文字数超過
						if( Text.Length > max_length_ ){
							Text = Text.Substring( 0, max_length_ );
						}
						
						is_open_ = false;
						IsDone = true;
					}
				}
			}
			break;
			
		case State.UNSUPPORTED:
			{
				// Each frame on the IMGUI path, Text is trimmed to max_length_ and IsDone follows
				// is_open_. It turns true once OnWindow closes the window, through OK or back, so
				// a cancel also reports IsDone here.
				if( is_input_error_ ){
					return;
				}
				
				//文字数超過
				if( Text.Length > max_length_ ){
					Text = Text.Substring( 0, max_length_ );
				}
				
				//表示終了なら完了
				IsDone = ( is_open_ == false );
			}
			break;
			
		case State.ERR_DIALOG:
			// Dismissing the dialog marks the input as cancelled, clears the error block and
			// returns to SUPPORTED.
			if( dialog_.Done )
			{
				IsCancel = true;
				is_input_error_ = false;
				dialog_ = null;
				state_ = State.SUPPORTED;
			}
			break;

		case State.END:
			label_text_="入力してください。";
			break;

		}
	}

}
