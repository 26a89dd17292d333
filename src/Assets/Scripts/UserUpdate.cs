/*
 * A single persistent GameObject that handles the Android back key each frame. While the loader is
 * busy or a server request is active, the key is ignored. Otherwise it opens a quit dialog through
 * DialogManager. Create and Destroy keep exactly one instance.
 */
using UnityEngine;

public class UserUpdate : MonoBehaviour
{
	private static UserUpdate instance_ = null;

	public static void Create()
	{
		if(instance_ == null)
		{
			GameObject go = new GameObject("UserUpdate");
			instance_ = go.AddComponent<UserUpdate>();
			// Keeps the handler alive across scene loads.
			DontDestroyOnLoad(instance_);
		}
	}
	
	public static void Destroy()
	{
		if(instance_ != null)
		{
			DestroyObject(instance_.gameObject);
			instance_ = null;
		}
	}

	// Use this for initialization
	void Awake()
	{
	}



	void Start()
	{
		
	}

	void OnDestroy()
	{

	}

	// Update is called once per frame
	void Update()
	{
		//絶対優先で表示するポップアップ出る場合はこれより上に書く
		if(Loader.System.Loading)
		{
			return;
		}
		
		//サーバアクセス中
		if(Web.System.Active)
		{
			return ;
		}

		//ポップアップをスタックする場合はこれより下に書く
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			DialogManager.Instance.SetLabel(UserText.QUIT_YES, UserText.QUIT_NO, UserText.QUIT_CLOSE);
			DialogManager.Instance.ShowSelectDialog(UserText.QUIT_TEXT, (bool result) => {
				// Quits only when the dialog reports false.
				if(!result)
				{
					Application.Quit();
				}
			});
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
	}

	[System.Diagnostics.Conditional("SX_DEBUG")]
	public static void DebugOn()
	{
		
	}
}
