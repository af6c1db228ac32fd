using BraveTo.SunBurn.Framework.Primitives;
using Microsoft.Xna.Framework.Input;

namespace GameLibrary.Input
{
    /// <summary>
    /// W/S walk, A/D strafe, the arrow keys turn and look, Space jumps, Control uses the item,
    /// E and Q change item and F picks up ammo.
    /// </summary>
    public class KeyboardInputSource : InputSource
    {
        public override void Update()
        {
            KeyboardState state = Keyboard.GetState();

            MoveAmount = new Vector2(Axis(state, Keys.A, Keys.D), Axis(state, Keys.S, Keys.W));
            TurnAmount = Axis(state, Keys.Left, Keys.Right);
            LookUpDownAmount = Axis(state, Keys.Down, Keys.Up);

            Jump = state.IsKeyDown(Keys.Space);
            UseItem = state.IsKeyDown(Keys.LeftControl) || state.IsKeyDown(Keys.RightControl);
            NextItem = state.IsKeyDown(Keys.E);
            PreviousItem = state.IsKeyDown(Keys.Q);
            Aquire = state.IsKeyDown(Keys.F);
        }

        /// <summary>
        /// -1 while only the negative key is down, 1 while only the positive one is, else 0.
        /// </summary>
        private static float Axis(KeyboardState state, Keys negative, Keys positive)
        {
            float value = 0f;
            if (state.IsKeyDown(negative))
            {
                value -= 1f;
            }
            if (state.IsKeyDown(positive))
            {
                value += 1f;
            }
            return value;
        }
    }
}
