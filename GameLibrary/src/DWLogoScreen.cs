/*
 * Intro logo sequence. Tweens slide two cloud layers toward each other, zoom the backdrop and
 * scale the logo up with Function.TinyBounce. Update advances all four tweens and copies the cloud
 * X values, and Draw reads the scale tweens and renders sky, clouds, a black layer and the logo.
 * LoadContent must run before Draw so the textures and their centre origins exist. IsComplete
 * reports the end of the sequence from the left cloud tween.
 */
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary.Axe;

namespace GameLibrary
{
    class DWLogoScreen
    {
        /// <summary>
        /// Cloud travel lasts 1 second in DEBUG builds and 5 otherwise. As a static field it is set
        /// before any instance's tween fields read it.
        /// </summary>
        static float duration = BaseGameProgram.DEBUG ? 1 : 5;


        Texture2D sky;
        Vector2 skyOrigin;

        Texture2D clouds;
        Vector2 cloudsOrigin;

        Vector2 cloudsLeftPosition = new Vector2(440, 320);
        Vector2 cloudsRightPosition = new Vector2(840, 320);

        /// <summary>
        /// The clouds start at X 440 and 840 and end at 740 and 540, so each moves 300 pixels
        /// toward the other and their paths cross.
        /// </summary>
        Tween cloudsLeftTween = new Tween(440, 740f, duration);
        Tween cloudsRightTween = new Tween(840, 540f, duration);
        

        Texture2D logo;
        Vector2 logoOrigin;
        /// <summary>
        /// Logo scale goes from 0.4 to 1 over 1 second, independent of the cloud duration.
        /// </summary>
        Tween logoScaleTween = new Tween(.4f, 1f, 1f, new Function(Function.TinyBounce));

        Texture2D background;
        Vector2 backgroundOrigin;
        /// <summary>
        /// The backdrop zoom uses a fixed 5 rather than duration, so in DEBUG it is still zooming
        /// when IsComplete turns true.
        /// </summary>
        Tween backgroundScaleTween = new Tween(1f, 1.3f, 5);

        Vector2 logoScale = new Vector2();
        Vector2 bgScale = new Vector2();



        /// <summary>
        /// Only the left cloud tween decides completion; the logo and backdrop tweens are not
        /// checked.
        /// </summary>
        public bool IsComplete()
        {
            return cloudsLeftTween.IsComplete();
        }

        public void LoadContent(ContentDatabase content)
        {
            logo = content.Load<Texture2D>(@"DWLogo\Logo");
            // The centre origin lets Draw place each image by its middle. Integer division drops
            // half a pixel on odd sizes.
            logoOrigin = new Vector2(logo.Width / 2, logo.Height / 2);

            clouds = content.Load<Texture2D>(@"DWLogo\Clouds");
            cloudsOrigin = new Vector2(clouds.Width / 2, clouds.Height / 2);


            sky = content.Load<Texture2D>(@"DWLogo\Sky");
            skyOrigin = new Vector2(sky.Width / 2, sky.Height / 2);

            background = content.Load<Texture2D>(@"DWLogo\Black");
            backgroundOrigin = new Vector2(background.Width / 2, background.Height / 2);

        }

        public void Update(GameTime gameTime)
        {
            cloudsLeftTween.Update(gameTime);
            cloudsRightTween.Update(gameTime);
            logoScaleTween.Update(gameTime);
            backgroundScaleTween.Update(gameTime);

            // Only X changes, and Y stays at 320 from the field initialisers.
            cloudsLeftPosition.X = cloudsLeftTween.Value;
            cloudsRightPosition.X = cloudsRightTween.Value;


        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

            Platform.Instance.GraphicsDevice.Clear(Color.Black);


            // Sky, both cloud layers and the black layer share bgScale, so they all zoom together.
            bgScale.X = backgroundScaleTween.Value;
            bgScale.Y = backgroundScaleTween.Value;

            logoScale.X = logoScaleTween.Value;
            logoScale.Y = logoScaleTween.Value;

            spriteBatch.Begin();

            // Images are drawn in call order: sky, left and right clouds, the black layer, then
            // the logo.
            spriteBatch.Draw(sky, GameProperties.ScreenCenterPoint, bgScale, 0, skyOrigin, Color.White, 1, null, false);

            spriteBatch.Draw(clouds, cloudsLeftPosition, bgScale, 0, cloudsOrigin, Color.White, 1, null, false);

            spriteBatch.Draw(clouds, cloudsRightPosition, bgScale, 0, cloudsOrigin, Color.White, 1, null, false);

            spriteBatch.Draw(background, GameProperties.ScreenCenterPoint, bgScale, 0, backgroundOrigin, Color.White, 1, null, false);

            spriteBatch.Draw(logo, GameProperties.ScreenCenterPoint, logoScale, 0, logoOrigin, Color.White, 1, null, false);

            spriteBatch.End();


        }

    }
}
