/*
 * Calls the mail model's read method for one mail id and keeps the id and state the server sends
 * back. ApiGetMailReward sends the same single id field when claiming that mail's reward.
 */
namespace Web
{
	public class ApiReadMail : Api
	{
		private const string model = "mail";
		private const string method = "read";
		private const string model_method = model + "/" + method;
		
		private ResultData result_;

		public ApiReadMail(int id) : base(true)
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
			public int id;
			public int state;
		};

		private class SendData
		{
			public int id;
		};

	};
};
