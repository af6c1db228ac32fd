/*
 * Sine easing curve sin(d·π/2), rising from 0 at d = 0 to 1 at d = 1.
 */
using System;

namespace GameLibrary.Axe
{
    public class Sine : AbstractEasingMethod
    {
        private double FREQUENCY = Math.PI / 2;

        public Sine()
            : base("Sine")
        {
        }

        public override float motion(float d)
        {
            return (float)Math.Sin(d * FREQUENCY);
        }
    }
}
