/*
 * Declares an audio instance factory keyed by integer flags and a callback receiving new and old
 * sound states.
 */
using BraveTo.SunBurn.Framework.Audio;

namespace GameLibrary.Axe.Audio
{
    public interface AudioInstanceFactory
    {
        AudioInstance NewInstance(int flags);
    }

    public delegate void AudioStateEvent(AudioInstance instance, SoundState newState, SoundState oldState);
}
