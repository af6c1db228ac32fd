using System;

namespace GameLibrary.Axe
{
    /// <summary>
    /// Wraps the curve a tween is eased by. The curve maps progress d, from 0 to 1, to the
    /// fraction of the way from start to end.
    /// </summary>
    public class Function
    {
        private static readonly Easing pingPong = new Easing(Easings.PingPong, Easings.Linear);
        private static readonly Easing tinyBounce = new Easing(Easings.Out, Easings.Back);

        private Func<float, float> curve;

        public Function(Func<float, float> curve)
        {
            this.curve = curve;
        }

        public float delta(float d)
        {
            return curve(d);
        }

        /// <summary>
        /// Goes 0 → 1 → 0 at a steady rate: d = 0.25 and d = 0.75 both give 0.5.
        /// </summary>
        public static float PingPong(float d)
        {
            return pingPong.delta(d);
        }

        /// <summary>
        /// Overshoots a little and settles at 1: d = 0.5 gives 1.125, the peak is about 1.185 at
        /// d = 2/3.
        /// </summary>
        public static float TinyBounce(float d)
        {
            return tinyBounce.delta(d);
        }
    }
}
