/*
 * Init hands Update to a Task at SYSTEM_SCENE_MAIN priority. While active_ is set and
 * BaseScene.MainScene exists, each run forwards to that scene's UpdateMain. LoadScene passes
 * straight to Unity's loader.
 */
namespace Garrimex
{
	//--------------------------------------//
	// シーン管理 (シーンの UpdateMain を毎フレーム呼ぶ)
	//--------------------------------------//
	public static class SceneManager
	{
		static Task task_;
		static bool active_;

		public static void Init()
		{
			active_ = true;
			task_ = new Task(Update, Priority.SYSTEM_SCENE_MAIN);
		}

		public static void LoadScene(string name)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(name);
		}

		// false の間はシーンの UpdateMain を止める
		public static void SetActive(bool active)
		{
			active_ = active;
		}

		static void Update()
		{
			if (active_ && BaseScene.MainScene != null) {
				BaseScene.MainScene.UpdateMain();
			}
		}
	}
}
