/*
 * Performs a summon for the given id and keeps the updated currency and the single hero the reply
 * returns. The request body holds only that id.
 */
namespace Web
{
	public class ApiSummon : Api
	{
		private const string model = "summon";
		private const string method = "summon";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiSummon(int id) : base(true)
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

		public class ResultData
		{
			public ResultSxCoinData sx_coin;
			public ResultUnitData hero;
		};

		private class SendData
		{
			public int id;
		};

	};
};
