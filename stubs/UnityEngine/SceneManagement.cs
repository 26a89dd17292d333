// Stand-in for the Unity engine: scene loading through the player's scene list.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            StandIn.Engine.LoadScene(sceneName);
        }
    }
}
