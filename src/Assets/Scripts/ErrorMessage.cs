/*
 * Shows a one-button popup while ServerError is active. Once the player closes it, it asks
 * ServerError to retry.
 */
using UnityEngine;

public class ErrorMessage
{
	static public void Init()
	{
		task_ = new Garrimex.Task(Update,Garrimex.Priority.SYSTEM_SCENE_MAIN);
	}

	static public void OnDestroy()
	{
		if(task_!=null)
		{
			task_.Clear ();
			task_ = null;
		}
	}

	static Garrimex.Task	task_ = null;

	static Popup.OneWindow	win_;
	static void Update()
	{
		if(ServerError.Active)
		{
			if(win_==null)
			{
				win_ = new Popup.OneWindow(UserText.WEB_NORMAL_ERROR_TEXT, UserText.WEB_NORMAL_ERROR_BTN);
			}
			else if(win_.Done)
			{
				// Cleared before retrying, so if the retry fails again the next update opens a new
				// popup.
				win_ = null;
				ServerError.Retry ();
			}
		}
	}
}
