// Stand-in for the BraveTo.SunBurn engine's sounds: sources keep their state and play nothing.
namespace BraveTo.SunBurn.Framework.Audio
{
    public enum SoundState
    {
        Playing,
        Paused,
        Stopped,
    }

    public class SoundEffect
    {
        public SoundEffectSource CreateSource(bool is3d)
        {
            return new SoundEffectSource();
        }
    }

    /// <summary>
    /// Nothing is heard, so a sound that is not looped is over as soon as it is played.
    /// </summary>
    public class SoundEffectSource
    {
        private SoundState state = SoundState.Stopped;

        public float Volume { get; set; }
        public bool Looped { get; set; }

        public SoundState State
        {
            get { return state == SoundState.Playing && !Looped ? SoundState.Stopped : state; }
        }

        public void Play() { state = SoundState.Playing; }
        public void Pause() { state = SoundState.Paused; }
        public void Stop() { state = SoundState.Stopped; }
    }
}
