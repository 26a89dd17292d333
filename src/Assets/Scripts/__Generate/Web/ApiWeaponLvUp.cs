/*
 * Levels up a weapon by up_lv_ and keeps the weapon the server returns. Like ApiWeaponEquip, it
 * defers building the body to StartWebRequest.
 */
namespace Web
{
	public class ApiWeaponLvUp : Api
	{
		private const string model = "weapon";
		private const string method = "lv_up";
		private const string model_method = model + "/" + method;
		

		private ResultData result_;
		
		private WeaponData weapon_;
		private int up_lv_;

		public ApiWeaponLvUp(WeaponData weapon, int up_lv) : base(true)
		{
			weapon_ = weapon;
			up_lv_ = up_lv;
			Model = model;
			Method = method;
		}

		protected override void StartWebRequest()
		{
			var data = new SendData();
			// Both the server id and the local id are read at send time. Unlike ApiWeaponEquip,
			// the weapon reference is kept after the body is built.
			data.id = weapon_.ServerId;
			data.local_id = weapon_.LocalId;
			data.up_lv = up_lv_;
			Body = UnityEngine.JsonUtility.ToJson(data);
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
			public ResultWeaponData weapon;
		}

		private class SendData
		{
			public int id;
			public int local_id;
			public int up_lv;
		}

	}
}
