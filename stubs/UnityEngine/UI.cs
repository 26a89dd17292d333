// Stand-in for the Unity engine: the two uGUI components the game touches.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }
}
