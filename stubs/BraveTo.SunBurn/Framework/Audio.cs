// Stand-in for the BraveTo.SunBurn engine's sounds: sources keep their settings and play nothing.
namespace BraveTo.SunBurn.Framework.Audio
{
    public enum SoundState
    {
        Playing,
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
    /// Keeps its volume and looping; nothing is heard.
    /// </summary>
    public class SoundEffectSource
    {
        public float Volume { get; set; }
        public bool Looped { get; set; }

        public void Play() { }
        public void Pause() { }
        public void Stop() { }
    }
}
