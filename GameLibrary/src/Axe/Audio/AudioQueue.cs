/*
 * Hands out sounds from a fixed set in shuffled rounds. Each pass of audio.Length calls returns
 * every sound once, in an order that is reshuffled whenever a pass begins. NewInstance plays
 * whichever sound comes next.
 */
using System;

namespace GameLibrary.Axe.Audio
{
    public class AudioQueue : AudioInstanceFactory
    {
        private static Random random = new Random();
        private Audio[] audio;
        private int[] pointers;
        private int index;

        public AudioQueue(params Audio[] audio)
        {
            this.audio = audio;
            index = -1;
            pointers = new int[audio.Length];
            for (int i = 0; i < audio.Length; i++)
            {
                pointers[i] = i;
            }
        }

        public Audio GetAudio()
        {
            // index starts at -1, so the first call gives 0 and shuffles; with three sounds, calls
            // run 0, 1, 2, then wrap to 0 and reshuffle.
            index = (index + 1) % audio.Length;
            if (index == 0)
            {
                // shuffle
                for (int i = 0; i < audio.Length; i++)
                {
                    // Swaps only with this slot or a later one, so every order is equally likely.
                    int j = random.Next(i, audio.Length);
                    int p = pointers[i];
                    pointers[i] = pointers[j];
                    pointers[j] = p;
                }
            }
            return audio[pointers[index]];
        }

        public AudioInstance NewInstance(int flags)
        {
            return GetAudio().NewInstance(flags);
        }

        public Audio[] Audio
        {
            get { return audio; }
        }
    }
}
