using BraveTo.SunBurn.Framework.Audio;
using BraveTo.SunBurn.Framework.Content;

namespace GameLibrary.Axe.Audio
{
    /// <summary>
    /// One sound asset. Its length, in milliseconds, is how long an instance counts as playing.
    /// </summary>
    public class Audio : AudioInstanceFactory
    {
        private string assetPath;
        private int length;
        private SoundEffect soundEffect;

        public Audio(string assetPath, int length)
        {
            this.assetPath = assetPath;
            this.length = length;
        }

        internal void Load(ContentDatabase content)
        {
            soundEffect = content.Load<SoundEffect>(assetPath);
        }

        /// <summary>
        /// The flags are the instance's category. The sound must have been loaded.
        /// </summary>
        public AudioInstance NewInstance(int flags)
        {
            return new AudioInstance(this, flags);
        }

        public string AssetPath
        {
            get { return assetPath; }
        }

        public int Length
        {
            get { return length; }
        }

        /// <summary>
        /// Null until an AudioManager loads the context holding this sound.
        /// </summary>
        public SoundEffect SoundEffect
        {
            get { return soundEffect; }
        }
    }
}
