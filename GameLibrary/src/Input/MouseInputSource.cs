using Microsoft.Xna.Framework.Input;

namespace GameLibrary.Input
{
    /// <summary>
    /// Moving the mouse turns and looks, the left button uses the item and the wheel changes
    /// item (up is next, down is previous).
    /// </summary>
    public class MouseInputSource : InputSource
    {
        /// <summary>
        /// Turn or look amount per pixel moved since the last Update, so a brisk 10 pixels in one
        /// frame gives about the 1.0 of a full stick.
        /// </summary>
        private const float Sensitivity = 0.1f;

        private MouseState previousState;

        public MouseInputSource()
        {
            previousState = Mouse.GetState();
        }

        public override void Update()
        {
            MouseState state = Mouse.GetState();

            TurnAmount = (state.X - previousState.X) * Sensitivity;
            // Screen Y grows downwards, so moving the mouse up gives a positive look.
            LookUpDownAmount = (previousState.Y - state.Y) * Sensitivity;

            UseItem = state.LeftButton == ButtonState.Pressed;
            NextItem = state.ScrollWheelValue > previousState.ScrollWheelValue;
            PreviousItem = state.ScrollWheelValue < previousState.ScrollWheelValue;

            previousState = state;
        }
    }
}
