/*
 * Requests a refreshed summon list with an empty body. Its ResultData extends ResultSummonData
 * with a success flag, so the new list and the outcome arrive in one object.
 */
namespace Web
{
	public class ApiSummonListUpdate : Api
	{
		private const string model = "summon";
		private const string method = "update_summon_list";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiSummonListUpdate() : base(true)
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
			public int success;
		};

	};
};
