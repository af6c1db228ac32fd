#region File Description
//-----------------------------------------------------------------------------
// Credit Screen
//-----------------------------------------------------------------------------
#endregion

using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;

using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;


using GameLibrary.Axe;


namespace GameLibrary
{
    /// <summary>
    /// Shows the game credits to the user.
    /// </summary>
    class CreditScreen : UIScreen
    {
        /// <summary>
        /// Credit text blocks drawn in Draw; their embedded newlines put each block on several
        /// lines, so the vertical gaps between the positions below must leave room for them.
        /// </summary>
        public static string creditsMain = " Alex Rivers     - Game Programming & Design \n" +
                                              "    Follow us!       @samplestudio \n\n";

        public static string creditsMusic = " Music by Northfield Audio\n";

        public static string creditsSpecial =
                                              " Special Thanks - QuillFox - Enchilada.Particles";

        public static string gameVersion = "  Avatar Wasteland Version: 1.0";

        /// <summary>
        /// Top-left positions of the four text blocks, all at x 400 and stacked downward from y 330
        /// to y 530.
        /// </summary>
        public static Vector2 mainPos = new Vector2(400, 330);
        public static Vector2 musicPos = new Vector2(400, 410);
        public static Vector2 specialPos = new Vector2(400, 470);
        public static Vector2 versionPos = new Vector2(400, 530);

        private Vector2 aBtnPosition = new Vector2(500, 590);
        private Vector2 okTxtPosition = new Vector2(570, 580);

        /// <summary>
        /// Scales the A button and the Ok label between 1 and 1.1 over 1.2 seconds on a ping-pong
        /// curve; Draw resets it each time it completes, so the pulse loops.
        /// </summary>
        private Tween aButtonTween = new Tween(1f, 1.1f, 1.2f, new Function(Function.PingPong));
        private Vector2 AScale = new Vector2(1f, 1f);

        public CreditScreen()
        {
            IsPopup = true;
        }

        public override void LoadContent()
        {
        }

        /// <summary>
        /// Ok, Back or the left trigger each close the screen.
        /// </summary>
        public override void HandleInput()
        {
            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Ok) ||
                UI_InputManager.IsActionTriggered(UI_InputManager.Action.Back) ||
                UI_InputManager.IsGamePadLeftTriggerTriggered())
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The tween advances in Draw, not in an update override, so the pulse moves with each
            // drawn frame's game time.
            aButtonTween.Update(gameTime);

            if (aButtonTween.IsComplete())
            {
                aButtonTween.Reset();
            }

            // Both axes take the same tween value, so the button keeps its proportions while it
            // pulses.
            AScale.X = aButtonTween.Value;
            AScale.Y = aButtonTween.Value;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Platform.Instance.GraphicsDevice.Clear(Color.TransparentBlack);

            spriteBatch.Begin(SpriteSortMode.Deferred, BraveTo.SunBurn.Framework.Graphics.BlendState.NonPremultiplied);

            // The background goes first, with BGScale and BGColor, so that all the text lands on
            // top of it.
            spriteBatch.Draw(AssetLibrary.Background, Vector2.Zero, AssetLibrary.BGScale, 0,
                                Vector2.Zero, AssetLibrary.BGColor, 1.0f, null, false);

            // Each block is drawn twice: a black outline pass first, then white text at the same
            // position; swapping the order would cover the white text with the outline.
            Fonts.DrawTextOutline(spriteBatch, Fonts.Orion18, creditsMain, mainPos, Color.Black, 1f, 4f);
            spriteBatch.DrawText(Fonts.Orion18, creditsMain, mainPos, Color.White);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Orion18, creditsMusic, musicPos, Color.Black, 1f, 4f);
            spriteBatch.DrawText(Fonts.Orion18, creditsMusic, musicPos, Color.White);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Orion18, creditsSpecial, specialPos, Color.Black, 1f, 4f);
            spriteBatch.DrawText(Fonts.Orion18, creditsSpecial, specialPos, Color.White);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Orion18, gameVersion, versionPos, Color.Black, 1f, 4f);
            spriteBatch.DrawText(Fonts.Orion18, gameVersion, versionPos, Color.White);

            // The A button texture belongs to MainMenuScreen, so that screen's LoadContent must
            // have run before this popup draws.
            spriteBatch.Draw(MainMenuScreen.AButton, aBtnPosition, AScale, 0.0f, Vector2.Zero, Color.White, 1, null, false);
            // The Ok label takes the tween value as its scale, so it pulses in step with the
            // button.
            Fonts.DrawTextOutline(spriteBatch, Fonts.Orion36, "Ok", okTxtPosition, Color.Black, aButtonTween.Value, 3f);
            spriteBatch.DrawText(Fonts.Orion36, "Ok", okTxtPosition, Color.White, aButtonTween.Value);

            spriteBatch.End();
        }
    }
}
