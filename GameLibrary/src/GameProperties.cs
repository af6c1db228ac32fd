using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    /// <summary>
    /// Fixed points of the 1280x720 screen.
    /// </summary>
    public static class GameProperties
    {
        public static readonly Vector2 ScreenCenterPoint = new Vector2(640, 360);

        /// <summary>
        /// Horizontally centred, low on the screen; the loading screen's status line goes here.
        /// </summary>
        public static readonly Vector2 ScreenCenterBottomLowPoint = new Vector2(640, 620);
    }
}
