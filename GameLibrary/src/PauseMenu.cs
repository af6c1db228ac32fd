/*
 * Runs a two-screen pause overlay: a pause screen offering resume or quit, and a confirmation
 * screen before quitting. Update reads gamepad and keyboard presses to switch pauseMenuState,
 * clear the game's Paused flag or return to the main menu. Draw renders the background plus the
 * text and button icons for the current state. The constructor derives the icon positions from the
 * text positions.
 */
#region Using Statements
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Content;
using Enchilada.Particles;
using GameLibrary.Axe.Audio;
using BraveTo.SunBurn.Framework.Graphics;
#endregion


namespace GameLibrary
{
    public class PauseMenu
    {


        /// <summary>
        /// Selects which screen Update listens to and which one Draw renders.
        /// </summary>
        public enum PauseMenuState
        {
            PauseMenu = 0,
            QuitAreYouSure = 1,
        }

        /// <summary>
        /// Starts on the pause screen, and quitting puts it back there, so each pause opens on it.
        /// </summary>
        private PauseMenuState pauseMenuState = PauseMenuState.PauseMenu;

        private SpriteBatch sb = new SpriteBatch();
        /// <summary>
        /// Text positions in screen pixels: quit options sit on the left at x 300, and back options
        /// on the right at x 900.
        /// </summary>
        private Vector2 ConfirmQuitPos = new Vector2(300, 460);
        private Vector2 ConfirmBackPos = new Vector2(900, 460);

        private Vector2 PauseQuitPos = new Vector2(300, 540);
        private Vector2 PauseBackPos = new Vector2(900, 540);

        private Vector2 PauseLightSettingPos = new Vector2(300, 595);

        private Vector2 pausedPos = new Vector2(550, 120);
        private Vector2 quitPos = new Vector2(300, 180);

        private Vector2 AButtonConfirmPos;
        private Vector2 BButtonConfirmPos;

        private Vector2 XButtonPausePos;
        private Vector2 BButtonPausePos;

        private Vector2 AButtonLightSettingPos;

        /// <summary>
        /// Shrinks the controls picture to three quarters of its size on the pause screen.
        /// </summary>
        private Vector2 controlScale = new Vector2(0.75f, 0.75f);

        public PauseMenu()
        {
            // Each icon sits 60 pixels left of its text and 4 above it: ConfirmQuitPos (300, 460)
            // puts the A icon at (240, 456).
            AButtonConfirmPos = new Vector2(-60 + ConfirmQuitPos.X, ConfirmQuitPos.Y - 4);
            BButtonConfirmPos = new Vector2(-60 + ConfirmBackPos.X, ConfirmBackPos.Y - 4);

            XButtonPausePos = new Vector2(-60 + PauseQuitPos.X, PauseQuitPos.Y - 4);
            BButtonPausePos = new Vector2(-60 + PauseBackPos.X, PauseBackPos.Y - 4);

            AButtonLightSettingPos = new Vector2(-60 + PauseLightSettingPos.X, PauseLightSettingPos.Y - 4);
        }

        public void Update(GameTime gameTime)
        {
            // The else-if on state means a press that switches screens this frame is not read
            // again by the other screen's branch.
            if (pauseMenuState == PauseMenuState.PauseMenu)
            {
                if (UI_InputManager.IsGamePadXTriggered() || UI_InputManager.IsKeyTriggered(Keys.X))
                {
                    pauseMenuState = PauseMenuState.QuitAreYouSure;
                }
                else if (UI_InputManager.IsGamePadBTriggered() || UI_InputManager.IsKeyTriggered(Keys.B) ||
                    UI_InputManager.IsGamePadBackTriggered())
                {
                    // Unpause
                    BaseGameProgram.Instance.Paused = false;
                }
            }
            else if (pauseMenuState == PauseMenuState.QuitAreYouSure)
            {

                // Confirming plays the select sound and hands control to ResetToMainMenu.
                if (UI_InputManager.IsGamePadATriggered() || UI_InputManager.IsKeyTriggered(Keys.A))
                {
                    AudioManager.Play( GameAudio.MenuSelect, GameAudio.Menu );
                    pauseMenuState = PauseMenuState.PauseMenu;
                      BaseGameProgram.Instance.ResetToMainMenu();
                }

                // This check is not chained to the A check with else, so pressing both in one
                // frame plays the sound twice and also runs the back branch after the reset.
                if (UI_InputManager.IsGamePadBTriggered() || UI_InputManager.IsKeyTriggered(Keys.B) ||
                UI_InputManager.IsGamePadBackTriggered())
                {
                    AudioManager.Play( GameAudio.MenuSelect, GameAudio.Menu );
                    pauseMenuState = PauseMenuState.PauseMenu;
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            // Background first, then the state-specific text and icons, all in one deferred batch
            // so later draws layer over earlier ones.
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            sb.Draw(AssetLibrary.Background, Vector2.Zero, AssetLibrary.BGScale, 
                0f, Vector2.Zero, AssetLibrary.BGColor, 1f);

            if (pauseMenuState == PauseMenuState.QuitAreYouSure)
            {
                sb.DrawText(Fonts.Orion72, "Quit? Are you sure?", quitPos, Color.White, 1f);
                sb.DrawText(Fonts.Orion24, "No, Go Back", ConfirmBackPos, Color.White, 1f);
                sb.DrawText(Fonts.Orion24, "Yes, Quit", ConfirmQuitPos, Color.White, 1f);

                sb.Draw(MainMenuScreen.AButton, AButtonConfirmPos, Color.White);
                sb.Draw(MainMenuScreen.BButton, BButtonConfirmPos, Color.White);
            }
            else
            {
                sb.DrawText(Fonts.Orion36, "Paused", pausedPos, Color.White, 1f);
                // The controls image is drawn at the screen centre point with a zero origin, so
                // its top-left corner lands there.
                sb.Draw(AssetLibrary.Controls, GameProperties.ScreenCenterPoint, controlScale, 0f, Vector2.Zero, Color.White, 0, true);
                sb.DrawText(Fonts.Orion24, "Go Back", PauseBackPos, Color.White, 1f);
                sb.DrawText(Fonts.Orion24, "Quit Game", PauseQuitPos, Color.White, 1f);
                
                sb.Draw(MainMenuScreen.XButton, XButtonPausePos, Color.White);
                sb.Draw(MainMenuScreen.BButton, BButtonPausePos, Color.White);
            }

            sb.End();
        }
    }
}
