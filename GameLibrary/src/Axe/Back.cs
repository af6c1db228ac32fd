/*
 * Back easing curve d³ + d² − d: dips below zero (−0.125 at 0.5) and ends at 1.
 */
namespace GameLibrary.Axe
{
    public class Back : AbstractEasingMethod
    {
        public Back()
            : base("Back")
        {
        }

        public override float motion(float d)
        {
            float d2 = d * d;
            float d3 = d2 * d;
            return d3 + d2 - d;
        }
    }
}
