/*
 * Keeps one static Sound.Player for music. Init must run before Play or Update, because both use
 * player_ directly. While the player is active, Update passes it the current Volume on each call.
 */
using UnityEngine;

namespace Garrimex
{
    public class Bgm
    {
        private static Sound.Player player_;

        public static float Volume { get; set; }
        public static Sound.Player Play(AudioClip clip, bool loop = true)
        {
            player_.Play(clip, 1.0f, Volume, loop, 255);
            return player_;
        }
        public Bgm(){}
        public static void Init(GameObject go)
        {
            Volume = 1.0f;
            player_ = new Sound.Player(go);
        }
        public static void Update()
        {
            if (player_.Active)
            {
                player_.Update(Volume);
            }
        }
    }
}
