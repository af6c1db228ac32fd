/*
 * Quartic easing curve returning d to the fourth power; 0.5 gives 0.0625.
 */
namespace GameLibrary.Axe
{
    public class Quartic : AbstractEasingMethod
    {
        public Quartic()
            : base("Quartic")
        {
        }

        public override float motion(float d)
        {
            float d2 = d * d;
            return d2 * d2;
        }
    }
}
