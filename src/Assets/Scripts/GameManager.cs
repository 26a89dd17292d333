/*
 * Static helpers for app-wide screen and input settings, the loader layer, and scene changes. Init
 * creates the LOADER layer that OnDestroy deletes.
 */
using UnityEngine;

public class GameManager
{
	public static void LoadScene(string name)
	{
		// Tells the loader system a scene change is starting before the load is requested.
		Loader.System.ChangeScene();
		Garrimex.SceneManager.LoadScene(name);
	}
	
	public static void Init()
	{
		Screen.fullScreen					= true;
		Input.multiTouchEnabled				= false;

		ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
		ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;

		Garrimex.Graphic.CreateLayer(Garrimex.Layer.LOADER,99,CameraClearFlags.Nothing,true);
	}

	public static void OnDestroy()
	{
		Garrimex.Graphic.DeleteLayer(Garrimex.Layer.LOADER);
	}
}
