/*
 * Equips a weapon on a hero. The body is built only when the request starts, so it uses the
 * weapon's ServerId at send time rather than at construction.
 */
namespace Web
{
	public class ApiWeaponEquip : Api
	{
		private const string model = "weapon";
		private const string method = "equip";
		private const string model_method = model + "/" + method;
		

		private ResultData result_;
		
		private HeroData hero_;
		private WeaponData weapon_;

		public ApiWeaponEquip(WeaponData weapon, HeroData hero) : base(true)
		{
			weapon_ = weapon;
			hero_ = hero;
			Model = model;
			Method = method;
		}

		protected override void StartWebRequest()
		{
			var data = new SendData();
			data.weapon_id = weapon_.ServerId;
			data.weapon_label = weapon_.Label;
			data.hero_id = hero_.Id;
			Body = UnityEngine.JsonUtility.ToJson(data);

			// Clearing the references means the request no longer holds the weapon and hero once
			// the body exists. As a result, StartWebRequest can run only once per instance.
			weapon_ = null;
			hero_ = null;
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
			public int hero;
			public int weapon;
		}

		private class SendData
		{
			public int weapon_id;
			public string weapon_label;
			public int hero_id;
		}

	}
}
