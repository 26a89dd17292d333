/*
 * Posts a single int type, 0 by default, to the user model's signal_hack method. Like ApiLogin, it
 * passes false to the base constructor, and it keeps no reply.
 */
namespace Web
{
	public class ApiSignalHack : Api
	{
		private const string model = "user";
		private const string method = "signal_hack";
		private const string model_method = model + "/" + method;

		public ApiSignalHack(int type = 0) : base(false)
		{
			var data = new SendData(){type = type};
			string body_str = UnityEngine.JsonUtility.ToJson(data);
			
			Model = model;
			Method = method;
			Body = body_str;
		}

		private class SendData
		{
			public int type;
		};

	};
};
