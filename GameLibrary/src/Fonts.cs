using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    /// <summary>
    /// The game's shared fonts and helpers for outlined and centred text.
    /// </summary>
    public static class Fonts
    {
        public static Font Orion18;
        public static Font Orion24;
        public static Font Orion36;
        public static Font Orion72;
        public static Font ClearFont24;

        /// <summary>
        /// Must run before any screen that reads a font is built.
        /// </summary>
        public static void LoadContent(ContentDatabase content)
        {
            Orion18 = content.Load<Font>(@"Fonts\Orion18");
            Orion24 = content.Load<Font>(@"Fonts\Orion24");
            Orion36 = content.Load<Font>(@"Fonts\Orion36");
            Orion72 = content.Load<Font>(@"Fonts\Orion72");
            ClearFont24 = content.Load<Font>(@"Fonts\ClearFont24");
        }

        /// <summary>
        /// Draws the text in color at the eight offsets of outlineSize around position; the caller
        /// then draws the fill at position on top.
        /// </summary>
        public static void DrawTextOutline(SpriteBatch sb, Font font, string text, Vector2 position, Color color, float scale, float outlineSize)
        {
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    if (x == 0 && y == 0)
                        continue;

                    sb.DrawText(font, text, new Vector2(position.X + x * outlineSize, position.Y + y * outlineSize), color, scale);
                }
            }
        }

        /// <summary>
        /// DrawTextOutline for text centred on position.
        /// </summary>
        public static void DrawCenteredTextOutline(SpriteBatch sb, Font font, string text, Vector2 position, Color color, float scale, float outlineSize)
        {
            DrawTextOutline(sb, font, text, CenteredPosition(font, text, position, scale), color, scale, outlineSize);
        }

        /// <summary>
        /// Draws the text so that its middle, at the given scale, is on position.
        /// </summary>
        public static void DrawCenteredText(SpriteBatch sb, Font font, string text, Vector2 position, Color color, float scale)
        {
            sb.DrawText(font, text, CenteredPosition(font, text, position, scale), color, scale);
        }

        /// <summary>
        /// Top left corner that centres the scaled text on position.
        /// </summary>
        static Vector2 CenteredPosition(Font font, string text, Vector2 position, float scale)
        {
            Vector2 size = font.MeasureString(text);

            return new Vector2(position.X - size.X * scale / 2, position.Y - size.Y * scale / 2);
        }
    }
}
