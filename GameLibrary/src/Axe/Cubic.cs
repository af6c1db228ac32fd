/*
 * Cubic easing curve: motion returns d cubed, so 0.5 gives 0.125.
 */
namespace GameLibrary.Axe
{
	public class Cubic : AbstractEasingMethod
	{
		public Cubic() : base("Cubic") {}
		
        public override float motion(float d)
        {
            return d*d*d;
        }
	}
}
