/*
 * Asks the hero model to raise the rank of the hero with the given id and keeps the updated hero
 * from the reply. Unlike ApiHeroLvUp, it takes a bare id rather than a HeroData and sends no level
 * count.
 */
namespace Web
{
	public class ApiHeroRankUp : Api
	{
		private const string model = "hero";
		private const string method = "rank_up";
		private const string model_method = model + "/" + method;
		
		private ResultData result_;

		public ApiHeroRankUp(int hero_id) : base(true)
		{
			var data = new SendData(){id = hero_id};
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
			public ResultUnitData hero;
		};

		private class SendData
		{
			public int id;
		};

	};
};
