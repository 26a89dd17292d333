/*
 * Sound-effect channels. Init builds eight players on the shared sound object, Play starts a clip
 * on a requested or free channel using the master Volume, and Update applies Volume again to every
 * channel still playing.
 */
using UnityEngine;

namespace Garrimex
{
    public class Se
    {
        private const int CHANNEL = 8;
        private static Sound.Player[] player_;

        public static float Volume { get; set; }
        // ch が負なら空いているチャンネルで鳴らす
        public static Sound.Player Play(AudioClip clip, float vol = 1.0f, bool loop = false, int ch = -1)
        {
            if (ch < 0)
            {
                // With no free channel the search leaves ch at 0, so the clip on channel 0 is cut
                // off. Example: channels 0 to 2 playing and channel 3 idle gives ch = 3.
                ch = 0;
                for (int i = 0; i < player_.Length; i++)
                {
                    if (!player_[i].Active)
                    {
                        ch = i;
                        break;
                    }
                }
            }
            // A given ch is used as it is, so it has to be below 8.
            player_[ch].Play(clip, vol, Volume, loop, 128);
            return player_[ch];
        }
        public static void Init(GameObject go)
        {
            Volume = 1.0f;
            player_ = new Sound.Player[CHANNEL];
            for (int i = 0; i < player_.Length; i++)
            {
                player_[i] = new Sound.Player(go);
            }
        }
        public static void Update()
        {
            foreach (var pl in player_)
            {
                if (pl.Active)
                {
                    pl.Update(Volume);
                }
            }
        }
    }
}
