/*
 * Requests the paid shop list for the platform string from WebUtility.GetOs and stores the parsed
 * list. ApiLogin reuses this ResultData shape as the pay_shop field of its reply, so changing it
 * changes login parsing too.
 */
namespace Web
{
	public class ApiGetPayShopList : Api
	{
		private const string model = "shop";
		private const string method = "get_pay_shop_list";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiGetPayShopList() : base(true)
		{
			var data = new SendData(){os = WebUtility.GetOs()};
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
			public ResultPayShopData[] list;
		};

		private class SendData
		{
			public string os;
		};

	};
};
