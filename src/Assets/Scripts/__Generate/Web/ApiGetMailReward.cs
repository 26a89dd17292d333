/*
 * Asks the mail model for the reward attached to one mail id and keeps the parsed reply. The reply
 * carries a success flag, the mail's state, and any currency, weapons, item and heroes granted
 * with it.
 */
namespace Web
{
	public class ApiGetMailReward : Api
	{
		/// <summary>
		/// Declaration order fixes the values: SUCCESS is 0 and FAILED is 4.
		/// </summary>
		public enum RewardResult
		{
			SUCCESS,
			COMPLETED,
			OVER,
			EXPIRED,
			FAILED
		}

		private const string model = "mail";
		private const string method = "get_mail_reward";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiGetMailReward(int id) : base(true)
		{
			var data = new SendData(){id = id};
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

		[global::System.Serializable]
		public class ResultData
		{
			public int success;
			public int id;
			public int state;
			public ResultSxCoinData sx_coin;
			public long money;
			public long popular;
			public ResultWeaponData[] weapon;
			public ResultItemData item;
			public ResultUnitData[] hero;
		};

		private class SendData
		{
			public int id;
		};

	};
};
