/*
 * Builds the login body from the resource and app versions, platform, advertising id and a
 * new-user flag. It stores the user id in Web.System during construction, before anything is sent.
 * The reply holds the account's starting state, embedding shop, paid shop and summon data in the
 * ResultData shapes of their own endpoints.
 */
namespace Web
{
	public class ApiLogin : Api
	{
		private const string model = "user";
		private const string method = "login";
		private const string model_method = model + "/" + method;
		
		private ResultData result_;

		public ApiLogin(string user_id, bool is_new_user=false) : base(false)
		{
			var data = new SendData();
			data.resver = CommonData.ResVer;
			data.pkgver = UnityEngine.Application.version;
			data.os = WebUtility.GetOs();
			// GetIdfa stays null until WebUtility's advertising id request answers or fails to
			// start, so this value is only filled once System.Ready is true.
			data.idfa = WebUtility.GetIdfa();
			// The flag is sent as the string "1" or "0", not as a JSON boolean.
			if (is_new_user) {
				data.new_user = "1";
			} else {
				data.new_user = "0";
			}
			System.SetUserId(user_id);
			
			string body_str = UnityEngine.JsonUtility.ToJson(data);

			Model = model;
			Method = method;
			Body = body_str;
		}

		protected override void Finish(string bodys)
		{
			result_ = UnityEngine.JsonUtility.FromJson<ResultData>(bodys);
		}

		public ResultData Result
		{
			get{return result_;}
		}

		public class ResultData
		{
			public string name;
			public int lv;
			public string money;
			public string popular;
			public int skill_crest;
			public int skill_crest_max;
			public int floor;
			public int hero_max;
			public int item_max;
			public int weapon_max;
			public ResultSxCoinData sx_coin;
			public ResultUnitData[] unit;
			public ResultWeaponData[] weapon;
			public ResultItemData[] item;
			public ResultQuestData[] quest;
			public ApiGetShopList.ResultData shop;
			public ApiGetPayShopList.ResultData pay_shop;
			public ResultShopEffectData[] shop_effect;
			public ApiGetSummonList.ResultData summon;
			public int bgm;
			public int se;
			public string lang;
			public string logout_time_bonus;
		};

		[global::System.Serializable]
		public class ResultQuestData
		{
			public int id;
			public string label;
			public int time;
			public int state;
			public int count;
		};

		private class SendData
		{
			public string resver;
			public string pkgver;
			public string os;
			public string idfa;
			public string new_user;
		};

	};
};
