/*
 * Posts a body the caller has already serialized to the data_save model. It passes the parsed
 * state and dropped weapons straight to UnsentData.Result instead of keeping them on the request.
 */
namespace Web
{

	public class ApiUnsendData : Api
	{
		private const string model = "data_save";
		private const string method = "save";
		private const string model_method = model + "/" + method;

		public ApiUnsendData(string body_str) : base(false)
		{
			Model = model;
			Method = method;
			Body = body_str;
		}

		protected override void Finish(string bodys)
		{
			var result = UnityEngine.JsonUtility.FromJson<ResultData>(bodys);
			UnsentData.Result(result);
		}

		[global::System.Serializable]
		public class ResultData
		{
			public int state;
			public ResultDropData drops;
		};

		[global::System.Serializable]
		public class ResultDropData
		{
			public ResultWeaponData[] weapons;
		};

	}
};
