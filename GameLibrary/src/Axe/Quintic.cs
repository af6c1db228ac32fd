/*
 * Quintic easing curve returning d to the fifth power; 0.5 gives 0.03125.
 */
namespace GameLibrary.Axe
{
    public class Quintic : AbstractEasingMethod
    {
        public Quintic()
            : base("Quintic")
        {
        }

        public override float motion(float d)
        {
            float d2 = d * d;
            return d2 * d2 * d;
        }
    }
}
