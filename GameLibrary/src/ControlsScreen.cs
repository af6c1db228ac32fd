/*
 * Popup screen that draws the menu background with the controls image centred on top, and closes
 * on OK, Back or the left trigger.
 */
using System;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary.Axe.Audio;

namespace GameLibrary
{
    class ControlsScreen : UIScreen
    {

        /// <summary>
        /// It is flagged as a popup and hides the game logo, so it sits over the screen that opened
        /// it.
        /// </summary>
        public ControlsScreen()
        {
            DrawGameLogo = false;
            IsPopup = true;

        }

        public override void LoadContent()
        {

        }

        public override void HandleInput()
        {

            // Any one of the three inputs closes the screen, and no other input is read.
            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Ok) || UI_InputManager.IsActionTriggered(UI_InputManager.Action.Back)
                || UI_InputManager.IsGamePadLeftTriggerTriggered())
            {
                ExitScreen();
            }



        }

        public override void Draw(BraveTo.SunBurn.Framework.Core.GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;


            // The clear runs before the batch begins, so each frame starts from transparent black
            // before the background is drawn.
            Platform.Instance.GraphicsDevice.Clear(Color.TransparentBlack);

           

            // Non-premultiplied blending applies each texture's alpha at draw time, as for
            // straight-alpha images.
            sb.Begin(blendState: BlendState.NonPremultiplied);


            sb.Draw(AssetLibrary.Background, Vector2.Zero, AssetLibrary.BGScale, 0, Vector2.Zero, AssetLibrary.BGColor, 1, null, false);
            // The controls image is drawn after the background, at the screen centre point, using
            // its own SpriteEffect.
            sb.Draw(AssetLibrary.Controls.GetEffect<SpriteEffect>(), AssetLibrary.Controls, GameProperties.ScreenCenterPoint, Color.White, true);

            sb.End();

        }
    }
}
