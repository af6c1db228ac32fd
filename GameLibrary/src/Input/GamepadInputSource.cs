using BraveTo.SunBurn.Framework.Primitives;
using Microsoft.Xna.Framework.Input;
using PlayerIndex = Microsoft.Xna.Framework.PlayerIndex;

namespace GameLibrary.Input
{
    /// <summary>
    /// Left stick moves, right stick turns and looks, A jumps, the right trigger uses the item,
    /// the shoulders change item and X picks up ammo.
    /// </summary>
    public class GamepadInputSource : InputSource
    {
        private PlayerIndex playerIndex;

        public GamepadInputSource(int playerNumber)
        {
            playerIndex = (PlayerIndex)playerNumber;
        }

        public override void Update()
        {
            GamePadState state = GamePad.GetState(playerIndex);

            MoveAmount = new Vector2(state.ThumbSticks.Left.X, state.ThumbSticks.Left.Y);
            TurnAmount = state.ThumbSticks.Right.X;
            LookUpDownAmount = state.ThumbSticks.Right.Y;

            Jump = state.Buttons.A == ButtonState.Pressed;
            UseItem = state.Triggers.Right > 0.5f;
            NextItem = state.Buttons.RightShoulder == ButtonState.Pressed;
            PreviousItem = state.Buttons.LeftShoulder == ButtonState.Pressed;
            Aquire = state.Buttons.X == ButtonState.Pressed;
        }
    }
}
