/*
 * Calls update_summon_list_soon with an empty body. The reply holds the summon list fields plus
 * the currency, whereas ApiSummonListUpdate's extra field is a success flag.
 */
namespace Web
{
	public class ApiSummonListUpdateSoon : Api
	{
		private const string model = "summon";
		private const string method = "update_summon_list_soon";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiSummonListUpdateSoon() : base(true)
		{
			string body_str = string.Empty;
			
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

		public class ResultData : ResultSummonData
		{
			public ResultSxCoinData sx_coin;
		};

	};
};
