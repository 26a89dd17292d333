/*
 * Reports an ad movie play for the given item and reads back a single success flag.
 */
namespace Web
{
	public class ApiPlayAdMovie : Api
	{
		private const string model = "ad_movie";
		private const string method = "play_ad_movie";
		private const string model_method = model + "/" + method;
		
		private ResultData result_;

		public ApiPlayAdMovie(string item, bool owl_mode) : base(true)
		{
			// This constructor always sends type as 0. The owl_mode bool is sent as 1 or 0 because
			// the body carries it as an int.
			var data = new SendData(){type = 0, item = item, owl = owl_mode ? 1 : 0};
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
			public int success;
		};

		private class SendData
		{
			public int type;
			public string item;
			public int owl;
		};

	};
};
