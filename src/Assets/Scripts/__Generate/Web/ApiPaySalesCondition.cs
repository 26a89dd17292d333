/*
 * Sends a paid product's label and store product id to the pay_sales_condition endpoint. It then
 * parses the updated currency and the granted items from the reply.
 */
namespace Web
{
	public class ApiPaySalesCondition : Api
	{
		private const string model = "shop";
		private const string method = "pay_sales_condition";
		private const string model_method = model + "/" + method;


		private ResultData result_;

		public ApiPaySalesCondition(PayShopData pay_data) : base(true)
		{
			var data = new SendData(){label = pay_data.Label, product_id = pay_data.ProductID};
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
			public ResultBuyItemData[] items;
		};

		/// <summary>
		/// Has the same fields as ApiShopBuy.ResultBuyItemData but is a separate type, so changing
		/// one does not change the other. An entry can carry a weapon, a hero, money as a string or
		/// a shop effect; fields missing from the reply keep their defaults.
		/// </summary>
		[global::System.Serializable]
		public class ResultBuyItemData
		{
			public ResultWeaponData weapon;
			public ResultUnitData hero;
			public string money;
			public ResultShopEffectData item;
		};

		private class SendData
		{
			public string label;
			public string product_id;
		};

	};
};
