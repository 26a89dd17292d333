/*
 * Ends the named quest and parses the reply: level, end and time values, newly opened labels,
 * currency, and the hero, item and weapon caps.
 */
namespace Web
{
	public class ApiQuestEnd : Api
	{
		private const string model = "quest";
		private const string method = "end";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiQuestEnd(string quest) : base(true)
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
			// The currency is pushed into CommonData as soon as the reply is parsed, so callers
			// reading Result afterwards find it already applied. ApiQuestSkip's Finish makes no
			// such update.
			CommonData.UpdateSmileCoin(result_.sx_coin);
		}

		public ResultData Result
		{
			get{return result_;}
		}

		public class ResultData
		{
			public int lv;
			public int end;
			public int time;
			public string[] open;
			public ResultSxCoinData sx_coin;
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
