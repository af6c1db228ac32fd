using BraveTo.SunBurn.Framework.Core;

namespace GameLibrary.Axe
{
    /// <summary>
    /// Moves a value from start to end over a duration in seconds of game time, eased by a
    /// function. A looping tween wraps around to the start and never completes.
    /// </summary>
    public class Tween
    {
        private static readonly Function linear = new Function(Easings.Linear.motion);

        private float start;
        private float end;
        private float duration;
        private Function function;
        private bool loop;

        private float time = 0;

        public Tween(float start, float end, float duration)
            : this(start, end, duration, linear, false)
        {
        }

        public Tween(float start, float end, float duration, Function function)
            : this(start, end, duration, function, false)
        {
        }

        public Tween(float start, float end, float duration, bool loop)
            : this(start, end, duration, linear, loop)
        {
        }

        public Tween(float start, float end, float duration, Function function, bool loop)
        {
            this.start = start;
            this.end = end;
            this.duration = duration;
            this.function = function;
            this.loop = loop;
        }

        public void Update(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (time >= duration)
            {
                // A looping tween keeps the time past the end; a plain one stops at the end.
                if (loop) time %= duration;
                else time = duration;
            }
        }

        public bool IsComplete()
        {
            return !loop && time >= duration;
        }

        public void Reset()
        {
            time = 0;
        }

        /// <summary>
        /// Jumps to the end, so a plain tween is complete and its value is the end value.
        /// </summary>
        public void MakeComplete()
        {
            time = duration;
        }

        public float Value
        {
            get { return start + (end - start) * function.delta(time / duration); }
        }

        /// <summary>
        /// Seconds since the start.
        /// </summary>
        public float Time
        {
            get { return time; }
        }

        public float End
        {
            get { return end; }
        }
    }
}
