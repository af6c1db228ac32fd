/*
 * Easing types that wrap an EasingMethod curve. In applies the curve directly, Out mirrors it,
 * InOut runs it on each half of the range, and PingPong rises and then falls.
 */
namespace GameLibrary.Axe
{
	public abstract class AbstractEasingType : EasingType
	{
		private string name;

		public AbstractEasingType(string name)
		{
			this.name = name;
		}

		public string Name()
		{
			return this.name;
		}

        public abstract float delta(float d, EasingMethod f);
    }

    public class In : AbstractEasingType
    {
        public In() : base("In") { }

        public override float delta(float d, EasingMethod f)
        {
            return f.motion(d);
        }
    }
    public class Out : AbstractEasingType
    {
        public Out() : base("Out") { }

        public override float delta(float d, EasingMethod f)
        {
            // Out reflects the curve, so Quadratic at d = 0.25 gives 1 - 0.75*0.75 = 0.4375, fast
            // at the start and slow near 1.
            return 1 - f.motion(1 - d);
        }
    }

    public class InOut : AbstractEasingType
    {
        public InOut() : base("InOut") { }

        public override float delta(float d, EasingMethod f)
        {
            // With Quadratic at d = 0.25, motion(0.5) = 0.25 is halved to 0.125. At d = 0.75, 1 -
            // 0.25*0.5 = 0.875, and both halves meet at 0.5.
            if (d < 0.5) return f.motion(2 * d) * 0.5f;
            else return 1 - f.motion(2 - 2 * d) * 0.5f;
        }
    }

    public class PingPong : AbstractEasingType
    {
        public PingPong() : base("PingPong") { }

        public override float delta(float d, EasingMethod f)
        {
            // d = 0.75 gives motion(0.5), the same value as d = 0.25, so the output returns to its
            // start.
            if (d < 0.5) return f.motion(2 * d);
            else return f.motion(2 - 2 * d);
        }
    }

}
