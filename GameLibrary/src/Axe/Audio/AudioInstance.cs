/*
 * Wraps one sound source for a single playing of an Audio and times it by game time rather than by
 * the source. Play and Stop drive the source and report each state change through StateChanged;
 * Update, called each frame by its owner, stops an unlooped instance once Audio.Length
 * milliseconds of game time have added up.
 */
using System;
using BraveTo.SunBurn.Framework.Audio;
using BraveTo.SunBurn.Framework.Core;

namespace GameLibrary.Axe.Audio
{
    /// <summary>
    /// One playing of an Audio. It plays until stopped or, unless looped, until its Audio's
    /// length of game time has passed.
    /// </summary>
    public class AudioInstance
    {
        private Audio audio;
        private int flags;
        private SoundEffectSource source;
        private SoundState state = SoundState.Stopped;
        private TimeSpan elapsed = TimeSpan.Zero;

        public event AudioStateEvent StateChanged;

        public AudioInstance(Audio audio, int flags)
        {
            this.audio = audio;
            this.flags = flags;
            // The Audio must be loaded first, since its SoundEffect stays null until then.
            source = audio.SoundEffect.CreateSource(false);
            source.Volume = 1f;
        }

        public void Play()
        {
            // Restarting clears the count, so a replayed instance gets its full length again.
            elapsed = TimeSpan.Zero;
            source.Play();
            SetState(SoundState.Playing);
        }

        public void Stop()
        {
            source.Stop();
            SetState(SoundState.Stopped);
        }

        /// <summary>
        /// Counts game time while playing and stops once the Audio's length has passed.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // A looped instance is never timed out; only Stop ends it.
            if (state != SoundState.Playing || source.Looped)
                return;
            elapsed += gameTime.ElapsedGameTime;
            // With a 500 ms Audio and updates of about 16.7 ms, the 30th update reaches 500 ms and
            // stops it.
            if (elapsed.TotalMilliseconds >= audio.Length)
            {
                Stop();
            }
        }

        private void SetState(SoundState newState)
        {
            // A repeated state raises no event, so stopping a stopped instance is silent.
            if (newState == state)
                return;
            SoundState oldState = state;
            state = newState;
            if (StateChanged != null)
                StateChanged(this, newState, oldState);
        }

        public Audio Audio
        {
            get { return audio; }
        }

        public int Flags
        {
            get { return flags; }
        }

        public SoundState State
        {
            get { return state; }
        }

        public float Volume
        {
            get { return source.Volume; }
            set { source.Volume = value; }
        }

        public bool Looped
        {
            get { return source.Looped; }
            set { source.Looped = value; }
        }
    }
}
