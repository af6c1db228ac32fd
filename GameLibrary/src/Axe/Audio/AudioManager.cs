using System.Collections.Generic;
using System.Collections.ObjectModel;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary.Axe.Audio
{
    /// <summary>
    /// Loads sounds and tracks the instances still playing. The static methods work on the last
    /// manager made.
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// World units at which a 3D sound fades to silence; the level is about 380 units across.
        /// </summary>
        private const float AudibleRange = 100f;

        private static AudioManager current;

        private ContentDatabase content;
        private List<AudioInstance> playing = new List<AudioInstance>();
        private ReadOnlyCollection<AudioInstance> playingView;

        public AudioManager(ContentDatabase content)
        {
            this.content = content;
            playingView = playing.AsReadOnly();
            current = this;
        }

        public static void Load(AudioContext context)
        {
            foreach (Audio audio in context.Audio)
            {
                audio.Load(current.content);
            }
        }

        /// <summary>
        /// Plays at full volume with no category.
        /// </summary>
        public static void Play(Audio audio)
        {
            Play(audio, 0);
        }

        public static void Play(Audio audio, int category)
        {
            current.Start(audio.NewInstance(category), 1f, false);
        }

        /// <summary>
        /// The volume falls linearly from 1 at the listener to 0 at AudibleRange and beyond. It is
        /// set once, when the sound starts.
        /// </summary>
        public static void Play3d(Vector3 listener, Vector3 emitter, Audio audio, int category, bool loop)
        {
            float volume = 1f - (emitter - listener).Length() / AudibleRange;
            if (volume < 0f) volume = 0f;
            current.Start(audio.NewInstance(category), volume, loop);
        }

        private void Start(AudioInstance instance, float volume, bool loop)
        {
            instance.Volume = volume;
            instance.Looped = loop;
            instance.Play();
            playing.Add(instance);
        }

        /// <summary>
        /// Advances the playing instances and drops those that have stopped.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            for (int i = playing.Count - 1; i >= 0; i--)
            {
                playing[i].Update(gameTime);
                if (playing[i].State == BraveTo.SunBurn.Framework.Audio.SoundState.Stopped)
                {
                    playing.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The instances started and not yet dropped, oldest first.
        /// </summary>
        public IList<AudioInstance> Playing
        {
            get { return playingView; }
        }
    }
}
