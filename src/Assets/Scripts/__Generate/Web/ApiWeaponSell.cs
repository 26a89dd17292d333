/*
 * Sells one weapon, reading its ServerId and Label in StartWebRequest rather than in the
 * constructor. The values sent are therefore those current when the request starts, and the reply
 * is not parsed.
 */
namespace Web
{
	public class ApiWeaponSell : Api
	{
		private const string model = "weapon";
		private const string method = "sell";
		private const string model_method = model + "/" + method;
		

		private WeaponData weapon_;

		public ApiWeaponSell(WeaponData weapon) : base(true)
		{
			weapon_ = weapon;
			Model = model;
			Method = method;
		}

		protected override void StartWebRequest()
		{
			var data = new SendData();
			data.weapon_id = weapon_.ServerId;
			data.weapon_label = weapon_.Label;
			Body = UnityEngine.JsonUtility.ToJson(data);
		}

		private class SendData
		{
			public int weapon_id;
			public string weapon_label;
		}
	}
}
