/*
 * Linear easing curve: motion returns progress unchanged, for constant speed.
 */
namespace GameLibrary.Axe
{
	public class Linear : AbstractEasingMethod
	{
		public Linear() : base("Linear") {}
		
        public override float motion(float d)
        {
            return d;
        }
	}
}
