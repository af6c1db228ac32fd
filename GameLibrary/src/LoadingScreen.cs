/*
 * Loading screen that draws the menu background, a centred loading-text image and a status line.
 * The two textures are static, so they load once and every instance shares them. Draw, not Update,
 * advances the water wheel tween each frame.
 */
using System;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary.Axe;

using SpriteBatch = GameLibrary.SpriteBatch;
using BraveTo.SunBurn.Framework.Graphics.Textures;

namespace GameLibrary
{
    public class LoadingScreen : GameScreen
    {
        /// <summary>
        /// The tween covers one full turn, 0 to 2π radians, over 7 seconds.
        /// </summary>
        public Tween waterWheelTween = new Tween(0, 2*(float)Math.PI, 7f, true);

        /// <summary>
        /// Per the alias, this is GameLibrary.SpriteBatch, created with the screen rather than
        /// taken from a screen manager.
        /// </summary>
        SpriteBatch sb = new SpriteBatch();

        Vector2 waterWheelScale = Vector2.One*2;
        Vector2 waterWheelOrigin = new Vector2();
        
        public static Texture2D loadingScreenBackground;
        public static Texture2D loadingText;
        public static Vector2 loadingTextOrigin = new Vector2();

        public string loadingStatus = "";

        public override void LoadContent()
        {

            // The null check stops later calls from reloading. It tests only the background, since
            // both textures are loaded together.
            if (loadingScreenBackground == null)
            {
                loadingScreenBackground = BaseGameProgram.Instance.ContentDatabase.Load<Texture2D>(@"UI\Menu\MenuBG");
                loadingText = BaseGameProgram.Instance.ContentDatabase.Load<Texture2D>("loading-text");
            }

            // The origin is recomputed on every call from the static texture, so the image is
            // centred on ScreenCenterPoint.
            loadingTextOrigin = new Vector2(loadingText.Width / 2, loadingText.Height / 2);
        }

        public override void UnloadContent()
        {
         
        }

        public override void Update(GameTime gameTime)
        {
         
        }

        public override void Draw(GameTime gameTime)
        {

            // The tween advances here because Update is empty, so its progress follows draw calls.
            waterWheelTween.Update(gameTime);
            
            sb.Begin();
            
            sb.Draw(loadingScreenBackground, Vector2.Zero, Color.White);

            sb.Draw(loadingText, GameProperties.ScreenCenterPoint, Vector2.One, 0f, loadingTextOrigin, Color.White, 1f, false, false, false);

            // loadingStatus starts empty and is drawn at 0.7 scale near the bottom centre.
            Fonts.DrawCenteredText(sb, Fonts.ClearFont24, loadingStatus, GameProperties.ScreenCenterBottomLowPoint, Color.White, .7f);         
            
            sb.End();
        }
    }
}
