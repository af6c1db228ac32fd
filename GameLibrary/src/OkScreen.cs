using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary.Axe;

namespace GameLibrary
{
    /// <summary>
    /// A popup message with an "Ok" prompt; Ok or Back closes it.
    /// </summary>
    public class OkScreen : UIScreen
    {
        const float OutlineSize = 3f;

        string message;
        Font font;
        Vector2 messagePosition;

        private Vector2 aBtnPosition = new Vector2(500, 590);
        private Vector2 okTxtPosition = new Vector2(570, 580);

        /// <summary>
        /// Pulses the A button and the "Ok" text between 1.0 and 1.1 scale, as on the credits.
        /// </summary>
        private Tween aButtonTween = new Tween(1f, 1.1f, 1.2f, new Function(Function.PingPong));
        private Vector2 AScale = new Vector2(1f, 1f);

        /// <summary>
        /// The message is centred horizontally on the screen, offsetY pixels below its centre.
        /// </summary>
        public OkScreen(string message, Font font, int offsetY)
        {
            this.message = message;
            this.font = font;
            messagePosition = new Vector2(GameProperties.ScreenCenterPoint.X, GameProperties.ScreenCenterPoint.Y + offsetY);

            IsPopup = true;
        }

        public override void HandleInput()
        {
            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Ok) ||
                UI_InputManager.IsActionTriggered(UI_InputManager.Action.Back))
            {
                ExitScreen();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            aButtonTween.Update(gameTime);

            if (aButtonTween.IsComplete())
            {
                aButtonTween.Reset();
            }

            AScale.X = aButtonTween.Value;
            AScale.Y = aButtonTween.Value;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Darkens the screens beneath with the shared background, then draws the message and the
        /// prompt on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(AssetLibrary.Background, Vector2.Zero, AssetLibrary.BGScale, 0,
                                Vector2.Zero, AssetLibrary.BGColor, 1.0f, null, false);

            Fonts.DrawCenteredTextOutline(spriteBatch, font, message, messagePosition, Color.Black, 1f, OutlineSize);
            Fonts.DrawCenteredText(spriteBatch, font, message, messagePosition, Color.White, 1f);

            spriteBatch.Draw(MainMenuScreen.AButton, aBtnPosition, AScale, 0.0f, Vector2.Zero, Color.White, 1, null, false);
            Fonts.DrawTextOutline(spriteBatch, Fonts.Orion36, "Ok", okTxtPosition, Color.Black, aButtonTween.Value, OutlineSize);
            spriteBatch.DrawText(Fonts.Orion36, "Ok", okTxtPosition, Color.White, aButtonTween.Value);

            spriteBatch.End();
        }
    }
}
