/*
 * Base class and request types for encrypted JSON calls to one web endpoint. A subclass
 * constructor sets the model, method and body. The base constructor may first send stored unsent
 * data, then registers the call with System. The owner calls Update each frame to drive a state
 * machine: encrypt and POST, wait, then either decrypt the reply and hand its inner body to the
 * subclass's Finish, or show error popups that resend or fade out to another scene. The nested
 * classes are the JsonUtility shapes for request and reply bodies.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;
using Web;

#region api

namespace Web
{
	// 送信
	// 結果受信
	
	public abstract class Api
	{
		private const string API_METHOD				= "Api/abs_api";
		/// <summary>
		/// Every call posts to this single endpoint; the model and method inside the encrypted body
		/// select the operation.
		/// </summary>
		private const string URL					= "https://api.game.example/" + API_METHOD;
		
		/// <summary>
		/// Values written into CommonBodysData.update_flag; the base constructor defaults to the
		/// true value.
		/// </summary>
		protected const string UPDATE_FLAG_TRUE		= "1";
		protected const string UPDATE_FLAG_FALSE	= "0";
		
		/// <summary>
		/// Outer envelope, serialized in clear. hash is System.UserId. iv is a 32-character random
		/// string that encrypts bodys and later decrypts the reply. retry counts resends.
		/// </summary>
		public class CommonSendData {
			public	string			hash;
			public	string			date;
			public	string			iv;
			public	int				retry;
			public	string			bodys;
			
			public CommonSendData() {
				hash	= System.UserId;
				date	= WebUtility.GetDateString();
				iv		= AESManager.RandomString(32);
			}
		}
		
				
		/// <summary>
		/// Reply envelope. result is cast to ResultCode; bodys holds the encrypted payload on
		/// success; error carries text, or JSON for SERVER_MSG.
		/// </summary>
		public class CommonResultData {
			public int 				result;
			public string			bodys;
			public string			error;
		}

		/// <summary>
		/// Inner payload. It is serialized through JsonHelper.ToJsonList before encryption, and the
		/// reply is read back as a list whose first element is used.
		/// </summary>
		[Serializable]
		public class CommonBodysData {
			public string			model;
			public string			method;
			public string			update_flag;
			public string			body;
		}
		
		//クエスト回数
		[Serializable]
		public class QuestCountSendData {
			public	string			label;
			public	int				count;
		}
		
		//クエスト回数
		[Serializable]
		public class ResultQuestCountData {
			public	string			label;
			public	int				count;
		}
	
		[Serializable] public class ResultUnitData {
			public int				id;
			public string			label;
			public int				rank;
			public int				lv;
			public int				weapon_id;
			public int				max_hp;
			public int				hp;
			public int				sort_id;		//並び順
			public int				escape_floor;
		}
		
		public class ResultSummonData {
			public	ResultSummonListData[]	list;
			public	int				update;
		}

		[Serializable]
		public class ResultSummonListData {
			public int 				id;
			public string			label;
			public uint				sx_coin;
			public int				summoned;
		}
		
		[Serializable]
		public class ResultSxCoinData {
			public uint				pay;
			public uint				ads;
			public uint				free;
		}

		[Serializable] public class ResultWeaponData {
			public int				server_id;
			public int				local_id;		
			public string			label;		
			public int				lv;		
			public int				equip_hero_id;		//装備者が入る、いなければ-1
		}
		
		//アイテム情報
		[Serializable]
		public class ResultItemData {
			public	int				id;
			public	string			label;
			public	int				count;
		}

		//ショップ情報取得用
		[Serializable]
		public class ResultShopData {
			public string	label;
			public int		limit;
		}

		//天使の指輪用ショップ情報取得用
		[Serializable]
		public class ResultPayShopData {
			public int		id;
			public string	label;
			public string	product_id;
			public string	start_at;
			public string	end_at;
		}

		//ショップエフェクト用構造体
		[Serializable]
		public class ResultShopEffectData {
			public int		mode;		//1 はスター2 つばさ
			public int		rate;
			public int		time;
		}
		
		//サーバーメッセージ
		public class ServerMsgData {
			public string	msg;		//表示したいメッセージ
			public string	jump;		//終わったらジャンプしたい先
			public string	btn;		//ボタンのラベル
		}

		/// <summary>
		/// NONE is entered after success and makes Update do nothing.
		/// </summary>
		private enum State {
			NONE,
			INIT,
			START,
			WAIT,
			RETRY,
			ERROR_WINDOW,
			ERROR_USER_DELETE,
			ERROR_API,
			SCENE_CHANGE,
			SCENE_CHANGE_FADE,
		}
		
		/// <summary>
		/// Created with the object so subclass constructors can set Model, Method and Body before
		/// the first Update.
		/// </summary>
		private CommonBodysData			bodys_ = new CommonBodysData();
		private	CommonSendData			send_;
		
		private UnityWebRequest			uwr_;
		
		private State					state_;
		private Popup.OneWindow			win1_;
		private Popup.TwoWindow			win2_;
		/// <summary>
		/// Scene loaded in SCENE_CHANGE_FADE; every path that reaches SCENE_CHANGE sets it.
		/// </summary>
		private string					jump_;
		
		public bool Done {
			get;
			private set;
		}

		protected string Model {
			set{
				bodys_.model = value;
			}
		}

		protected string Method {
			set{
				bodys_.method = value;
			}
		}

		protected string Body {
			set{
				bodys_.body = value;
			}
		}

		protected string UpdateFlag {
			set{
				bodys_.update_flag = value;
			}
		}
		
		/// <summary>
		/// With unsent true and stored unsent JSON present, an ApiUnsendData is created before this
		/// call registers through System.SetApi. The request itself does not start until the first
		/// Update.
		/// </summary>
		protected Api( bool unsent = true ){
			UpdateFlag = UPDATE_FLAG_TRUE;
			
			//未送信データがあれば送信
			if ( unsent && UnsentData.ExistJson ) {
				new ApiUnsendData( UnsentData.Json );
			}
			
			Done	= false;
			
			System.SetApi( this );
			
			state_	= State.INIT;
		}
				
		/// <summary>
		/// Hook run once in INIT, before the envelope is built.
		/// </summary>
		protected virtual void StartWebRequest(){}
		
		/// <summary>
		/// Receives the decrypted inner body on success; subclasses parse it into their result.
		/// </summary>
		protected virtual void Finish( string bodys ){}
		
		/// <summary>
		/// 更新
		/// </summary>
		public void Update() {
			switch( state_ ) {
			case State.INIT:
				StartWebRequest();
				// One envelope per Api object, so date and iv are fixed here. Resends reuse both
				// and only bump retry.
				send_ = new CommonSendData();
				state_ = State.START;
				break;
			case State.START:
				{
					//	接続開始
					
					WWWForm form = new WWWForm();
					
					// bodys_ is wrapped as a one-element list, encrypted with send_.iv, and the
					// whole envelope is posted as the form field "post". Icon.Active is on from
					// here until the reply or error is handled.
					string bodysJson = JsonHelper.ToJsonList<CommonBodysData> ( bodys_ );
					
					//暗号化
					send_.bodys = AESManager.EncryptRJ256 ( send_.iv, bodysJson );
		            
		            string json = JsonUtility.ToJson( send_ );
		            
		            form.AddField( "post", json );
		            
					Icon.Active = true;
					uwr_ = UnityWebRequest.Post( URL, form );
					uwr_.Send();
					state_ = State.WAIT;
				}
				break;
			case State.WAIT:
				// A transport error or HTTP status of 400 or more shows a popup. Once the player
				// presses its button, RETRY resends with retry increased by one.
				if( uwr_.isError || uwr_.responseCode >= 400 )
				{
					uwr_ = null;
					Icon.Active = false;
					win1_ = new Popup.OneWindow( UserText.WEB_NORMAL_ERROR_TEXT, UserText.WEB_NORMAL_ERROR_BTN );
					System.Error = true;
					state_ = State.RETRY;
				}
				else if( uwr_.isDone )
				{
					var	str	= uwr_.downloadHandler.text;

					// A missing response text is handled the same way as a failed request.
					if (str == null) {
						uwr_ = null;
						Icon.Active = false;
						win1_ = new Popup.OneWindow( UserText.WEB_NORMAL_ERROR_TEXT, UserText.WEB_NORMAL_ERROR_BTN );
						System.Error = true;
						state_ = State.RETRY;
						return;
					}
					CommonResultData result = JsonUtility.FromJson<CommonResultData>( str );
					uwr_ = null;
					Icon.Active = false;
					
					switch( (ResultCode)result.result ) {
					case ResultCode.NORMAL:
						// The reply is decrypted with the iv this request sent. Only the first
						// list element's body reaches Finish.
						string responseDecryption = AESManager.DecryptRJ256 ( send_.iv, result.bodys );
						CommonBodysData result_bodys = JsonHelper.FromJsonList<CommonBodysData> ( responseDecryption ) [ 0 ];
						
						// Finish runs before Done is set, so a subclass's Result is filled by the
						// time a caller sees Done.
						Finish( result_bodys.body );
						Done = true;
						System.EndApi();
						state_ = State.NONE;
						break;
					case ResultCode.ERROR_API:
						win2_ = new Popup.TwoWindow( UserText.WEB_API_ERROR_TEXT + result.error, UserText.WEB_API_ERROR_BTN1, UserText.WEB_API_ERROR_BTN2 );
						System.Error = true;
						state_ = State.ERROR_API;
						break;
					// Maintenance skips any popup and fades straight to the "Restart" scene.
					case ResultCode.MAINTENANCE:
						jump_ = "Restart";
						System.Error = true;
						state_ = State.SCENE_CHANGE;
						break;
					case ResultCode.RESTART:
						win1_ = new Popup.OkWindow( UserText.WEB_RESTART_TEXT );
						jump_ = "Restart";
						System.Error = true;
						state_ = State.ERROR_WINDOW;
						break;
					// After this popup is dismissed, ERROR_USER_DELETE wipes all PlayerPrefs
					// before the scene change.
					case ResultCode.USER_ERROR:
						win1_ = new Popup.OkWindow( UserText.WEB_USER_ERROR_TEXT );
						jump_ = "Restart";
						System.Error = true;
						state_ = State.ERROR_USER_DELETE;
						break;
					case ResultCode.RETRY_ERROR:
						win1_ = new Popup.OkWindow( UserText.WEB_RETRY_ERROR_TEXT );
						jump_ = "Restart";
						System.Error = true;
						state_ = State.ERROR_WINDOW;
						break;
					// Here error holds JSON giving the message, the button label and the scene to
					// load.
					case ResultCode.SERVER_MSG:
						ServerMsgData msg=JsonUtility.FromJson<ServerMsgData>( result.error );
						win1_ = new Popup.OneWindow( msg.msg, msg.btn  );
						jump_  = msg.jump;
						System.Error = true;
						state_ = State.ERROR_WINDOW;
						break;
					}
				}
				break;
			case State.RETRY:
				if( win1_.Done ) {
					send_.retry += 1;
					System.Error = false;
					state_ = State.START;
				}
				break;
			case State.ERROR_WINDOW:
				if( win1_.Done ) {
					win1_ = null;
					System.Error = false;
					state_ = State.SCENE_CHANGE;
				}
				break;
			case State.ERROR_USER_DELETE:
				if( win1_.Done ) {
					win1_ = null;
					PlayerPrefs.DeleteAll();
					System.Error = false;
					state_ = State.SCENE_CHANGE;
				}
				break;
			case State.ERROR_API:
				if( win2_.Done ) {
					// A false Result resends with retry increased by one. True fades to the
					// "Restart" scene; System.Error stays set until SCENE_CHANGE_FADE clears it.
					if( win2_.Result == false ) {
						send_.retry += 1;
						System.Error = false;
						state_ = State.START;
					}
					else {
						//アプリ再起動
						jump_ = "Restart";
						state_ = State.SCENE_CHANGE;
					}
				}
				break;
			case State.SCENE_CHANGE:
				// BGM and screen fades start once, taking half a second. The next state waits
				// until the fade has ended and the loader is idle, then loads jump_ and clears the
				// API through System.ClearApi.
				BgmPlayer.Stop( 0.5f );
				Garrimex.Fade.Out( 0.5f );
				state_ = State.SCENE_CHANGE_FADE;
				break;
			case State.SCENE_CHANGE_FADE:
				if( Garrimex.Fade.Check() == false && Loader.System.Loading==false ) {
					System.Error = false;
					GameManager.LoadScene( jump_ );
					System.ClearApi();
					//	解放
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// 中断チェック
	/// </summary>
	public class ApiCheckAdsMovie : Api {
		private const string model		= "ad_movie";
		private const string method		= "check_ad_play";
		private const string model_method = "ad_movie/check_ad_play";
			
		private ResultData				result_;
		
		/// <summary>
		/// Sends an empty body, after any stored unsent data has been flushed.
		/// </summary>
		public ApiCheckAdsMovie():base( true ) {
			var	body		= string.Empty;
			Model	= model;
			Method	= method;
			Body	= body;
		}
		
		/// <summary>
		/// Null until a successful reply has reached Finish.
		/// </summary>
		public	ResultData	Result
		{
			get{
				return result_;
			}
		}

		protected override void Finish( string bodys ) {
			result_ = JsonUtility.FromJson<ResultData>( bodys );
		}
		
		public class ResultData{
			public int	type;		//0 なし　1 バッチリあり  2 中断のあとにメンテいれる形
		}
	}

	/// <summary>
	/// バージョンチェック
	/// </summary>
	public class ApiCheckVersion : Api {
		private const string model		= "system";
		private const string method		= "check_version";
		private const string model_method = "system/check_version";

		/// <summary>
		/// Starts as an empty result object, so Result is non-null even before Finish.
		/// </summary>
		private ApiCheckVersion.ResultData		result_ = new ApiCheckVersion.ResultData();
        
        private class SendData{
            public string os;
            public string user_id;
        }
		
         // 未送信データ処理するかどうか = false
		public ApiCheckVersion( string user_id ): base( false ) {
            // The body is JSON holding the OS string and the given user id.
            var sendData = new SendData();
            sendData.os = WebUtility.GetOs();
            sendData.user_id = user_id;
			var	body		= JsonUtility.ToJson( sendData );
			Model	= model;
			Method	= method;
			Body	= body;
		}
		
		public	ResultData	Result
		{
			get{
				return result_;
			}
		}

		protected override void Finish( string bodys ) {
			result_ = JsonUtility.FromJson<ApiCheckVersion.ResultData>( bodys );
		}
		
		public class ResultData{
			public	int		check;
			public	string	resver;
			public	string	pkgver;
		}
	}

	//	ユーザー生成
	public class ApiCreate : Api {
		private const string model		= "user";
		private const string method		= "create";
		private const string model_method = "user/create";

		private ApiCreate.ResultData	result_;		

		private class SendData{
			public string smile_id;
			public string duid;
			public string model;
			public string os;
			public string idfa;
		}

        // 未送信データ処理するかどうか = false
		public ApiCreate( string smile_id ): base( false ) {
			// The body carries smile_id, the device's unique identifier and model, the OS string
			// and idfa.
			SendData	senddata = new SendData();
            senddata.smile_id = smile_id;
			senddata.duid = SystemInfo.deviceUniqueIdentifier;
			senddata.model = SystemInfo.deviceModel;
            senddata.os = WebUtility.GetOs();
            senddata.idfa = WebUtility.GetIdfa();
			var	body			= JsonUtility.ToJson( senddata );
			Model					= model;
			Method					= method;
			Body					= body;
		}

		public	ResultData	Result
		{
			get{
				return result_;
			}
		}

		protected override void Finish( string bodys ) {
			result_ = JsonUtility.FromJson<ResultData>( bodys );
		}

		public class ResultData{
			public	string	hash;
		}
	}

	//	攻略成功
	public class ApiDefeat : Api {
		private const string model		= "floor";
		private const string method		= "defeat";
		private const string model_method = "floor/defeat";

		private ApiDefeat.ResultData	result_;
		private class SendData{
			public	int						floor;
			public Api.QuestCountSendData[]	quest_datas;
		}
		
		public class ResultData{
			public	ResultUnitData[]				unit_list;			//全ユニットのパラメーター
			public	ApiGetEnemyList.ResultEnemyFloorData[]	floor_data;			//相手リスト
			public	int								floor;				//クリアした階層
			public	int								back;				//今回の敵のリストに帰ってきた場合のフラグ
			public	Api.ResultQuestCountData[]		quest_datas;		//クエストカウント
		}

		public ApiDefeat( ):base( true ) {
			SendData	send_data;
			send_data = new SendData();

			// Sends the current floor plus every locally pending quest count, copied into the
			// array in list order.
			send_data.floor = CommonData.Floor;
			
			//クエストの回数記録
			List<QuestUnsentData.QuestCountData>	quest_datas = QuestUnsentData.GetList();
			
			send_data.quest_datas = new Api.QuestCountSendData[ quest_datas.Count ];
			
			var	i = 0;
			
			foreach( var d in quest_datas ) {
				send_data.quest_datas[i] = new Api.QuestCountSendData();
				send_data.quest_datas[i].label	= d.quest;
				send_data.quest_datas[i].count	= d.count;
				++i;
			}

			var	body					= JsonUtility.ToJson( send_data );
			Model						= model;
			Method						= method;
			Body						= body;
		}

		//	結果
		public	ResultData	Result {
			get{
				return result_;
			}
		}

		protected override void Finish( string bodys ) {
			// Parsed before the QuestUnsentData call because that call reads result_.quest_datas.
			result_	= JsonUtility.FromJson<ResultData>( bodys );
			
			//	カウント削除
			QuestUnsentData.Result( result_.quest_datas );
		}
	}

	//	広告視聴終了
	public class ApiEndAdMovie : Api {
		private const string model		= "ad_movie";
		private const string method		= "end_ad_movie";
		private const string model_method = "ad_movie/end_ad_movie";

		private ApiEndAdMovie.ResultData	result_;
		/// <summary>
		/// The shop item shape extended with a coin balance.
		/// </summary>
		[Serializable]
		public class ResultAdsItemData: ApiShopBuy.ResultBuyItemData {
			public	Api.ResultSxCoinData 	sx_coin;
		}

		public class ResultData{
			public	int						state;
			public	ResultAdsItemData[]		items;
			public	Api.ResultSxCoinData	sx_coin;
		}
		
		private class SendData{
			public	int		type;	//0	指輪　1　広告
			public	int		state;	//1 right 0 error
			public	string	item;	//アイテムのラベル系
			public  int     owl;    //オウルブランドでの広告視聴であるか(0 や 1).
		}

		public ApiEndAdMovie( int type, int state, string item_label,bool owl_mode  ):base( true ) {
			SendData	send_data	= new SendData();
			send_data.item			= item_label;
			send_data.type			= type;
			send_data.state			= state;
			// owl_mode goes out as the integer 1 or 0; type and state pass through unchanged.
			send_data.owl           = owl_mode ? 1 : 0;
			
			var	body				= JsonUtility.ToJson( send_data );
			Model					= model;
			Method					= method;
			Body					= body;
		}

		//	結果
		public	ResultData	Result {
			get{
				return result_;
			}
		}

		protected override void Finish( string bodys ) {
			result_ = JsonUtility.FromJson<ResultData>( bodys );
		}

	}
	
	/// <summary>
	/// Requests the enemy list for a given floor. It sends pending quest counts the same way
	/// ApiDefeat does and passes the returned counts to QuestUnsentData.Result.
	/// </summary>
	public class ApiGetEnemyList : Api {
		private const string model		= "floor";
		private const string method		= "get_enemy_list";
		private const string model_method = "floor/get_enemy_list";

		private ApiGetEnemyList.ResultData	result_;
		
		[Serializable]
		public class ResultEnemyData {
			public	string					label;				//敵のラベル
		    		
		    		
			public	int     				lv;					//モンスターのレベル
			public	string					weapon;		// ユニットの武器
			public	string					drop;
			public	int						weapon_lv;	// ユニットの武器の強さレベル
		    		
		    		
		}

		[Serializable]
		public class ResultEnemyFloorData {
			public	ResultEnemyData[]		enemys;				//	敵
			public	int						return_bonus;		//	帰還ボタンボーナス
			public	int						floor;				//	現在の階層
		}
		
		public class ResultData{
			public	ApiGetEnemyList.ResultEnemyFloorData[]	floor_enemys;
			public	Api.ResultQuestCountData[]				quest_datas;	//クエストカウント
		}
		
		private class SendData{
			public	int						floor;
			public Api.QuestCountSendData[]	quest_datas;
		}


		public ApiGetEnemyList( int floor ):base( true ) {
			SendData send_data;
			send_data = new SendData();

			send_data.floor = floor;
			
			//クエストの回数記録
			List<QuestUnsentData.QuestCountData>	quest_datas = QuestUnsentData.GetList();
			
			// The array is sized to the pending list, so with no pending counts an empty array is
			// sent.
			send_data.quest_datas = new Api.QuestCountSendData[ quest_datas.Count ];
			
			var	i = 0;
			
			foreach( var d in quest_datas ) {
				send_data.quest_datas[i] = new Api.QuestCountSendData();
				send_data.quest_datas[i].label	= d.quest;
				send_data.quest_datas[i].count	= d.count;
				++i;
			}
			
			var	body					= JsonUtility.ToJson( send_data );
			Model						= model;
			Method						= method;
			Body						= body;
		}

		//	結果
		public	ResultData	Result
		{
			get{
				return result_;
			}
		}

		protected override void Finish( string bodys ) {
			result_ = JsonUtility.FromJson<ResultData>( bodys );
			
			//	カウント削除
			QuestUnsentData.Result( result_.quest_datas );
		}
	}

	//	メール一覧取得
	public class ApiGetMailList : Api {
		private const string model		= "mail";
		private const string method		= "get_mail_list";
		private const string model_method = "mail/get_mail_list";
		
		private ApiGetMailList.ResultData			result_;

		[Serializable]
		public class ResultMailListData {
			public int				id;
			public int				mail_type;
			public int				state;
			public string			title;
			public string			text;
			public int				reward_type;
			public string			reward;
			public int				reward_num;
			public string			reward_icon;
			public string			received_at;
			public int				limit;
		}

		[Serializable]
		public class ResultData {		
			public ResultMailListData[]	mail_list;
		}
			
		/// <summary>
		/// Needs no parameters, so the body is empty.
		/// </summary>
		public ApiGetMailList():base( true ) {
			var	body = string.Empty;
			Model		= model;
			Method		= method;
			Body		= body;
		}

		//	結果
		public	ResultData	Result {
			get{
				return result_;
			}
		}

		protected override void Finish( string bodys ) {
			result_ = JsonUtility.FromJson<ResultData>( bodys );
		}

	}
	
	
}
#endregion
