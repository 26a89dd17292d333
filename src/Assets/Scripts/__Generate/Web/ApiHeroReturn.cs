/*
 * Sends a hero's id and its Popular value to the hero_return endpoint. There is no Finish override
 * and no Result, so nothing from the reply is kept here.
 */
namespace Web
{
	public class ApiHeroReturn : Api
	{
		private const string model = "hero";
		private const string method = "hero_return";
		private const string model_method = model + "/" + method;

		public ApiHeroReturn(HeroData hero) : base(true)
		{
			var data = new SendData(){id = hero.Id, popular = hero.Popular};
			string body_str = UnityEngine.JsonUtility.ToJson(data);
			
			Model = model;
			Method = method;
			Body = body_str;
		}

		private class SendData
		{
			public int id;
			public int popular;
		};

	};
};
