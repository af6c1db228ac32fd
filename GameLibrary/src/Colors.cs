/*
 * Named Color values for UI and text drawing, held as public static fields that any code can read
 * or reassign.
 */
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    public class Colors
    {
        public static Color Black = new Color(0, 0, 0, 255);
        public static Color OrangeRed = new Color(255, 72, 0, 255);
        public static Color Gray = new Color(128, 128, 128, 255);
        /// <summary>
        /// These two text colours use the three-argument constructor and give no explicit alpha,
        /// unlike the four-argument entries.
        /// </summary>
        public static Color LightYellowText = new Color(254, 255, 172);
        public static Color GoldText = new Color(255, 180, 0);
        /// <summary>
        /// Alpha 64 of 255 is about a quarter of full opacity, for faint overlays under alpha
        /// blending.
        /// </summary>
        public static Color TransparentRed = new Color(255, 0, 0, 64);
        public static Color TransparentGrey = new Color(103, 103, 103, 64);
        public static Color MagicBlue = new Color(0, 134, 231, 255);
        public static Color Red = new Color(255, 0, 0, 255);
        public static Color Green = new Color(0, 255, 0, 255);
        public static Color Blue = new Color(0, 0, 255, 255);
        public static Color Purple = new Color(255, 0, 255, 255);
        public static Color Yellow = new Color(255, 255, 0, 255);
        public static Color SkyBlue = new Color(0, 0, 128, 255);
        public static Color HudAlphaWhite = new Color(255, 255, 255, 64);
    }
}
