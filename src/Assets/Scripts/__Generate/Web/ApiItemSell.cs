/*
 * Sells num units of an item, identifying it by its Label string rather than a numeric id. This
 * class does not parse or store the reply.
 */
namespace Web
{
	public class ApiItemSell : Api
	{
		private const string model = "item";
		private const string method = "sell";
		private const string model_method = model + "/" + method;

		public ApiItemSell(ItemData item, int num) : base(true)
		{
			var data = new SendData(){item = item.Label, num = num};
			string body_str = UnityEngine.JsonUtility.ToJson(data);
			
			Model = model;
			Method = method;
			Body = body_str;
		}

		private class SendData
		{
			public string item;
			public int num;
		};

	};
};
