/*
 * Creates one persistent GameObject carrying this component. Its Awake initialises the subsystems,
 * and its Update converts frame time into 30 fps frame counts before ticking the subsystems in a
 * fixed order.
 */
using UnityEngine;

namespace Garrimex
{
    public class Sys : MonoBehaviour
    {
        public static Sys Instance { get; private set; }
        public static GameObject Object { get { return object_; } }
        public static int DeltaFrame { get; private set; }
        public static int UnscaledDeltaFrame { get; private set; }

        public const string PlatformName = "Android";

        public static void Create()
        {
            // The object_ check stops a second creation; OnDestroy clears object_, so Create can
            // then build a new object.
            if (object_ == null) {
                Application.targetFrameRate = 30;
                object_ = new GameObject("bravetobe-ver1.0");
                DontDestroyOnLoad(object_);
                Instance = object_.AddComponent<Sys>();
            }
        }

        private void Awake()
        {
            Graphic.Init();
            Fade.Init();
            Offscreen.Init();

            object_.AddComponent<AudioListener>();

            SceneManager.Init();
            Sound.Init();

            UserEntry.Init();
        }

        private void OnDestroy()
        {
            object_ = null;
            UserEntry.OnDestroy();
        }

        private void Update()
        {
            if (Time.timeScale == 1.0f) {
                // Rounds the elapsed time to whole 30 fps frames by adding half a frame: a 1/30 s
                // frame gives 1 and 0.07 s gives 2.
                DeltaFrame = (int)((Time.deltaTime + (1.0f / 60)) * 30);
            }
            else {
                // With time scaled, leftover time below one frame stays in time_, so short frames
                // add up instead of being lost.
                time_ += Time.deltaTime;
                DeltaFrame = 0;
                while (time_ >= (1.0f / 30)) {
                    time_ -= (1.0f / 30);
                    DeltaFrame++;
                }
            } 
            UnscaledDeltaFrame = (int)((Time.unscaledDeltaTime + (1.0f / 60)) * 30);

            Touch.Update();
            Graphic.Update();
            Task.Update();
            Fade.Update();
            Offscreen.Update();
            Graphic.UpdateAfter();
            Sound.Update();
        }

        private static GameObject object_ = null;
        private float time_;
    }
}
