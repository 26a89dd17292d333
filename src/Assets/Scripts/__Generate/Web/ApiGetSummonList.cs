/*
 * Fetches the summon list with an empty body and parses the reply straight into the fields
 * inherited from ResultSummonData. ApiLogin reuses this type for its summon field.
 */
namespace Web
{
	public class ApiGetSummonList : Api
	{
		private const string model = "summon";
		private const string method = "get_summon_list";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiGetSummonList() : base(true)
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

		[global::System.Serializable]
		public class ResultData : ResultSummonData
		{
		};

	};
};
