/*
 * Runs one Api at a time, driving the current one and the connection icon from a Garrimex.Task
 * each tick. SetApi starts a request at once when idle and queues it otherwise; EndApi promotes
 * the next queued request in FIFO order or goes idle. Inside namespace Web this class hides the
 * .NET System namespace, which is why that namespace is written global::System there.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections.Generic;

namespace Web
{
	public static class System
	{
		public static bool Ready {get{return WebUtility.Ready;}}
		public static bool Active{get; private set;}
		public static string UserId{get; private set;}
		public static bool Error = false;


		private static Garrimex.Task task_;

		private static Queue<Api> queue_api_ = new Queue<Api>();
		private static Api api_;


		public static void Init()
		{
			Active = false;
			Error = false;
			UserId = string.Empty;

			Web.Icon.Init();
			WebUtility.Init();

			task_ = new Garrimex.Task (Update, Garrimex.Priority.USER_WEB_UPDATE);
		}

		public static void OnDestroy()
		{
			if (task_ != null) {
				task_.Clear ();
				task_ = null;
			}
			Icon.OnDestroy ();
		}

		private static void Update()
		{
			Icon.Update ();

			if (Active) {
				api_.Update ();
			}
		}

		/// <summary>
		/// Active stays true while queued requests remain. Calling SetApi with A, B and C while
		/// idle makes A current; three EndApi calls then give B, then C, then idle.
		/// </summary>
		public static void EndApi() {
			if (queue_api_.Count > 0) {
				api_ = queue_api_.Dequeue ();
			} else {
				api_ = null;
				Active = false;
				return;
			}
		}

		public static void ClearApi() {
			queue_api_.Clear ();
			api_ = null;
			Active = false;
		}

		public static void SetApi(Api api) {
			if (Active) {
				queue_api_.Enqueue (api);
			} else {
				Active = true;
				api_ = api;
			}
		}

		public static void SetUserId(string user_id) {
			UserId = user_id;
		}
		
	}
}
