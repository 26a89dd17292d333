/*
 * Skips the named quest and parses the level, currency, opened labels and the hero, item and
 * weapon caps. Unlike ApiQuestEnd, its Finish leaves applying the returned currency to the caller.
 */
namespace Web
{
	public class ApiQuestSkip : Api
	{
		private const string model = "quest";
		private const string method = "skip";
		private const string model_method = model + "/" + method;
		
		private ResultData result_;

		public ApiQuestSkip(string quest) : base(true)
		{
			var data = new SendData(){quest = quest};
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
			public int lv;
			public ResultSxCoinData sx_coin;
			public string[] open;
			public int hero_max;
			public int item_max;
			public int weapon_max;
		};

		private class SendData
		{
			public string quest;
		};

	};
};
