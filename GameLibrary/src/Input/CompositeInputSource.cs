using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary.Input
{
    /// <summary>
    /// Combines several sources so any device can play: movement is summed and clamped to
    /// [-1, 1] per axis, turning and looking are summed, and a button counts if any source
    /// presses it.
    /// </summary>
    public class CompositeInputSource : InputSource
    {
        private InputSource[] sources;

        public CompositeInputSource(params InputSource[] sources)
        {
            this.sources = sources;
        }

        public override void Update()
        {
            Vector2 move = Vector2.Zero;
            float turn = 0f;
            float look = 0f;
            bool jump = false;
            bool useItem = false;
            bool nextItem = false;
            bool previousItem = false;
            bool aquire = false;

            foreach (InputSource source in sources)
            {
                source.Update();
                move += source.MoveAmount;
                turn += source.TurnAmount;
                look += source.LookUpDownAmount;
                jump |= source.Jump;
                useItem |= source.UseItem;
                nextItem |= source.NextItem;
                previousItem |= source.PreviousItem;
                aquire |= source.Aquire;
            }

            MoveAmount = new Vector2(MathHelper.Clamp(move.X, -1f, 1f), MathHelper.Clamp(move.Y, -1f, 1f));
            TurnAmount = turn;
            LookUpDownAmount = look;
            Jump = jump;
            UseItem = useItem;
            NextItem = nextItem;
            PreviousItem = previousItem;
            Aquire = aquire;
        }
    }
}
