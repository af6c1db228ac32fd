// Stand-in for the BraveTo.SunBurn engine's sprite renderer: it draws nothing, but the strings
// drawn in a frame are written to standard output, one a line, when they differ from the last
// frame's, so a run shows on the console what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;

namespace BraveTo.SunBurn.Framework.Graphics.Sprites
{
    public enum SpriteSortMode
    {
        Deferred,
    }

    public class Font
    {
        private readonly Texture2D texture = new Texture2D(1, 1);

        public Texture2D Texture { get { return texture; } }

        /// <summary>
        /// A placeholder font has no glyphs, so every string measures zero.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            return Vector2.Zero;
        }
    }

    public class SpriteImmediateRenderer<TVertex> where TVertex : struct
    {
        public void Begin(SpriteSortMode sortMode = SpriteSortMode.Deferred, BlendState blendState = null,
            SamplerState samplerState = null, DepthStencilState depthStencilState = null, RasterizerState rasterizerState = null)
        {
        }

        public void End() { }

        public void End(Matrix transform) { }

        public void Draw(SpriteEffect effect, Texture2D texture, Vector2 position, Color color, bool centerOrigin) { }

        public void Draw(SpriteEffect effect, Texture2D texture, Vector2 position, Vector2 scale, float rotation, Vector2 origin,
            Color color, float layerDepth, Rectangle? sourceRectangle, bool centerOrigin, bool flipHorizontal, bool flipVertical)
        {
        }

        public void DrawText(Font font, SpriteEffect effect, string text, Vector2 position, Color color, Vector2 scale, float rotation)
        {
            SpriteTextLog.Add(text);
        }
    }

    /// <summary>
    /// Collects the distinct strings drawn in a frame; the platform ends each frame.
    /// </summary>
    internal static class SpriteTextLog
    {
        private static List<string> frame = new List<string>();
        private static List<string> lastFrame = new List<string>();

        internal static void Add(string text)
        {
            lock (frame)
            {
                if (!string.IsNullOrEmpty(text) && !frame.Contains(text))
                    frame.Add(text);
            }
        }

        internal static void EndFrame()
        {
            lock (frame)
            {
                if (!frame.SequenceEqual(lastFrame))
                {
                    foreach (string text in frame)
                        Console.WriteLine(text);
                }
                lastFrame = new List<string>(frame);
                frame.Clear();
            }
        }
    }
}
