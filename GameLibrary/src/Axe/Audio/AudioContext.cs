namespace GameLibrary.Axe.Audio
{
    /// <summary>
    /// A group of sounds that are loaded together.
    /// </summary>
    public class AudioContext
    {
        private Audio[] audio;

        public AudioContext(params Audio[] audio)
        {
            this.audio = audio;
        }

        public Audio[] Audio
        {
            get { return audio; }
        }
    }
}
