/*
 * Thin wrapper over SunBurn's SpriteImmediateRenderer that takes the SpriteEffect from each
 * texture, or a font's texture. Callers then pass only the texture or text, placement and colour.
 */
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Buffers.Formats;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;
using Vector2 = BraveTo.SunBurn.Framework.Primitives.Vector2;

namespace GameLibrary
{
    public class SpriteBatch : SpriteImmediateRenderer<VertexPositionColorTexture>
    {
        /// <summary>
        /// With a null texture nothing is drawn; this is the only overload that checks.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            if (texture != null)
                base.Draw(texture.GetEffect<SpriteEffect>(), texture, position, color, false);
        }

        public void Draw(Texture2D texture, Vector2 position, Vector2 scale, float rotation, Vector2 origin, Color color, 
            float layerDepth, Rectangle? sourceRectangle, bool flipHorizontally)
        {
            // The source rectangle is passed on and origin centring is fixed off. Horizontal flip
            // is passed through, while vertical flip stays false.
            base.Draw(texture.GetEffect<SpriteEffect>(), texture, position, scale, rotation, origin, color, layerDepth, 
                sourceRectangle, false, flipHorizontally, false);
        }

        /// <summary>
        /// Calls with bool arguments after layerDepth, as in LoadingScreen, resolve to this
        /// overload, while a null or Rectangle in that slot selects the one above. This overload
        /// passes a null source rectangle and lets centring and both flips through.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Vector2 scale, float rotation, Vector2 origin, Color color,
            float layerDepth = 0, bool centerOrigin = false, bool flipHorizontal = false, bool flipVertical = false)
        {
            base.Draw(texture.GetEffect<SpriteEffect>(), texture, position, scale, rotation, origin, color, layerDepth, null,
                centerOrigin, flipHorizontal, flipVertical);
        }

        public void DrawText(Font font, string text, Vector2 position, Color color)
        {
            // Text uses the font texture's SpriteEffect, unit scale and a final argument of 0.
            base.DrawText(font, font.Texture.GetEffect<SpriteEffect>(), text, position, color, Vector2.One, 0);
        }

        public void DrawText(Font font, string text, Vector2 position, Color color, float scale)
        {
            // A single float becomes uniform scale, so 0.7 draws at 0.7 on both axes.
            base.DrawText(font, font.Texture.GetEffect<SpriteEffect>(), text, position, color, new Vector2(scale, scale), 0);
        }
    }
}
