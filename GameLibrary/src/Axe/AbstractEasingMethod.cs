/*
 * Base for easing curves: holds a display name, and subclasses implement motion(d).
 */
namespace GameLibrary.Axe
{
	public abstract class AbstractEasingMethod : EasingMethod
	{
		private string name;
		
		public AbstractEasingMethod(string name)
		{
			this.name = name;
		}
		
		public string Name()
		{
			return this.name;
		}

        public abstract float motion(float d);
	}
}
