using BraveTo.SunBurn.Framework.Core;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using PlayerIndex = Microsoft.Xna.Framework.PlayerIndex;

namespace GameLibrary
{
    /// <summary>
    /// Menu input from the keyboard and the controlling player's gamepad. An input is triggered
    /// when it is down now and was up at the previous update.
    /// </summary>
    public static class UI_InputManager
    {
        public enum Action
        {
            CursorUp,
            CursorDown,
            CursorLeft,
            CursorRight,
            Ok,
            Back,
        }

        /// <summary>
        /// The player whose gamepad is read.
        /// </summary>
        public static PlayerIndex controllingPlayer = PlayerIndex.One;

        public static KeyboardState currentKeyboardState;
        public static KeyboardState previousKeyboardState;
        public static GamePadState currentGamePadState;
        public static GamePadState previousGamePadState;

        public static void setControllingPlayer(PlayerIndex index)
        {
            controllingPlayer = index;
        }

        /// <summary>
        /// Reads the current states into both current and previous, so nothing held at start
        /// counts as triggered.
        /// </summary>
        public static void Initialize()
        {
            currentKeyboardState = Keyboard.GetState();
            currentGamePadState = GamePad.GetState(controllingPlayer);
            previousKeyboardState = currentKeyboardState;
            previousGamePadState = currentGamePadState;
        }

        /// <summary>
        /// Called once a frame: the current states become the previous ones and are read anew.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            previousKeyboardState = currentKeyboardState;
            previousGamePadState = currentGamePadState;

            currentKeyboardState = Keyboard.GetState();
            currentGamePadState = GamePad.GetState(controllingPlayer);
        }

        public static bool IsKeyTriggered(Keys key)
        {
            return currentKeyboardState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key);
        }

        static bool IsButtonTriggered(Buttons button)
        {
            return currentGamePadState.IsButtonDown(button) && previousGamePadState.IsButtonUp(button);
        }

        /// <summary>
        /// Cursor actions take the arrow keys, the d-pad or the left stick; Ok takes Enter or A;
        /// Back takes Escape or B.
        /// </summary>
        public static bool IsActionTriggered(Action action)
        {
            switch (action)
            {
                case Action.CursorUp:
                    return IsKeyTriggered(Keys.Up) || IsButtonTriggered(Buttons.DPadUp) || IsButtonTriggered(Buttons.LeftThumbstickUp);
                case Action.CursorDown:
                    return IsKeyTriggered(Keys.Down) || IsButtonTriggered(Buttons.DPadDown) || IsButtonTriggered(Buttons.LeftThumbstickDown);
                case Action.CursorLeft:
                    return IsKeyTriggered(Keys.Left) || IsButtonTriggered(Buttons.DPadLeft) || IsButtonTriggered(Buttons.LeftThumbstickLeft);
                case Action.CursorRight:
                    return IsKeyTriggered(Keys.Right) || IsButtonTriggered(Buttons.DPadRight) || IsButtonTriggered(Buttons.LeftThumbstickRight);
                case Action.Ok:
                    return IsKeyTriggered(Keys.Enter) || IsButtonTriggered(Buttons.A);
                case Action.Back:
                    return IsKeyTriggered(Keys.Escape) || IsButtonTriggered(Buttons.B);
            }
            return false;
        }

        public static bool IsGamePadStartTriggered()
        {
            return IsButtonTriggered(Buttons.Start);
        }

        public static bool IsGamePadLeftTriggerTriggered()
        {
            return IsButtonTriggered(Buttons.LeftTrigger);
        }

        public static bool IsGamePadATriggered()
        {
            return IsButtonTriggered(Buttons.A);
        }

        public static bool IsGamePadBTriggered()
        {
            return IsButtonTriggered(Buttons.B);
        }

        public static bool IsGamePadXTriggered()
        {
            return IsButtonTriggered(Buttons.X);
        }

        public static bool IsGamePadYTriggered()
        {
            return IsButtonTriggered(Buttons.Y);
        }

        public static bool IsGamePadBackTriggered()
        {
            return IsButtonTriggered(Buttons.Back);
        }

        /*------------------------------ Signed-in gamer checks ------------------------------*/

        /// <summary>
        /// Whether the gamer signed in on this index is signed in to Xbox LIVE.
        /// </summary>
        public static bool IsSignedInToLIVE(this PlayerIndex index)
        {
            SignedInGamer gamer = GetSignedInGamer(index);
            return gamer != null && gamer.IsSignedInToLive;
        }

        /// <summary>
        /// Whether the gamer on this index is on LIVE and may play online sessions.
        /// </summary>
        public static bool IsAllowedOnlineSession(this PlayerIndex index)
        {
            SignedInGamer gamer = GetSignedInGamer(index);
            return gamer != null && gamer.IsSignedInToLive && gamer.Privileges.AllowOnlineSessions;
        }

        /// <summary>
        /// Whether the gamer on this index is on LIVE and may buy from the marketplace.
        /// </summary>
        public static bool CanBuyGame(this PlayerIndex index)
        {
            SignedInGamer gamer = GetSignedInGamer(index);
            return gamer != null && gamer.IsSignedInToLive && gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// The signed-in gamer on this index, or null when nobody is signed in there.
        /// </summary>
        static SignedInGamer GetSignedInGamer(PlayerIndex index)
        {
            foreach (SignedInGamer gamer in BaseGameProgram.Instance.gamers.Values)
            {
                if (gamer.PlayerIndex == index)
                    return gamer;
            }
            return null;
        }
    }
}
