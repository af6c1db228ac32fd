/*
 * Quadratic easing curve: motion returns d squared, so 0.5 gives 0.25.
 */
namespace GameLibrary.Axe
{
	public class Quadratic : AbstractEasingMethod
	{
		public Quadratic() : base("Quadratic") {}
		
        public override float motion(float d)
		{
		    return d*d;
		}
	}
}
