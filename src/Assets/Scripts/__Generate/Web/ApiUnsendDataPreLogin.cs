/*
 * Sends already-serialized data to the same data_save endpoint before login, setting the user id
 * first and ignoring the reply.
 */
namespace Web
{

	public class ApiUnsendDataPreLogin : Api
	{
		private const string model = "data_save";
		private const string method = "save";
		private const string model_method = model + "/" + method;

		public ApiUnsendDataPreLogin(string user_id, string body_str) : base(false) {
			System.SetUserId(user_id);
			Model = model;
			Method = method;
			Body = body_str;
			UpdateFlag = UPDATE_FLAG_FALSE;
		}

		protected override void Finish(string bodys)
		{
		}

	}
}
