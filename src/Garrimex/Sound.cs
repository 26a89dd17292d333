/*
 * Creates one persistent GameObject that carries every AudioSource. Init hands it to the BGM,
 * sound effect and voice systems, and Update drives their updates once a frame in that order.
 * Player wraps one AudioSource and keeps its own volume apart from the master volume, so a master
 * change can be applied again without losing each clip's level.
 */
using UnityEngine;

namespace Garrimex
{
    public class Sound
    {
        private static GameObject object_;

        public static void Init()
        {
            object_ = new GameObject("Sound");
            // Kept across scene loads, so the AudioSources on it are not destroyed along with a
            // scene.
            Object.DontDestroyOnLoad(object_);
            Bgm.Init(object_);
            Se.Init(object_);
            Voice.Init(object_);
        }
        public static void Update()
        {
            Bgm.Update();
            Se.Update();
            Voice.Update();
        }

        // 1 チャンネルの再生 (AudioSource)
        public class Player
        {
            private AudioSource source_;
            private float vol_;

            public Player(GameObject go)
            {
                source_ = go.AddComponent<AudioSource>();
            }
            public bool Active
            {
                // Follows the AudioSource, so a non-looping clip stops being active by itself once
                // it ends.
                get { return source_.isPlaying; }
            }
            public void Play(AudioClip clip, float vol, float master_vol, bool loop, int priority)
            {
                source_.clip = clip;
                source_.loop = loop;
                vol_ = vol;
                // Example: vol 0.5 with master 0.8 plays at 0.4, and vol_ keeps 0.5 for later
                // master changes.
                source_.volume = vol * master_vol;
                source_.Play();
            }
            public void Update(float master_vol)
            {
                source_.volume = vol_ * master_vol;
            }
            public void SetVolume(float vol, float master_vol)
            {
                vol_ = vol;
                Update(master_vol);
            }
            public void Stop()
            {
                source_.Stop();
            }
        }
    }
}
