#region File Description
//-----------------------------------------------------------------------------
// Notification
//-----------------------------------------------------------------------------
#endregion

using System.Text;

using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;

using GameLibrary.Axe;
using GameLibrary.Axe.Audio;

namespace GameLibrary
{
    /// <summary>
    /// These are simple notification messages which are shown to the player via the hud.  This could be
    /// refactored to a more full featured implementation with multiple notifications.
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// Screen pixels: the message rises from y=750 to y=480 at x=640.
        /// </summary>
        private const float startPositionY = 750;
        private const float endPositionY = 480;
        private const float x = 640;
        /// <summary>
        /// Alpha in byte units. The fade goes from fully opaque down to 10 rather than 0.
        /// </summary>
        private const float startAlpha = 255;
        private const float endAlpha = 10;

        /// <summary>
        /// The fade starts only after the move ends, so a notification lasts about 1.9 + 0.7 = 2.6
        /// seconds.
        /// </summary>
        private const float moveTimeSeconds = 1.9f;
        private const float fadeTimeSeconds = .7f;

        public Tween moveTween = new Tween(startPositionY, endPositionY, moveTimeSeconds, new Function(Function.TinyBounce));
        public Tween alphaTween = new Tween(startAlpha, endAlpha, fadeTimeSeconds);

        /// <summary>
        /// Capacity and maximum are both 64 characters. Appending past 64 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public StringBuilder message = new StringBuilder(64, 64);

        public Color color = new Color(255, 255, 255, 255);
        public Color outline = new Color(0, 0, 0, 255);
        public Vector2 Position = new Vector2(x, startPositionY);

        /// <summary>
        /// Reset the tween to the beginning of its animation.
        /// </summary>
        public void Reset()
        {
            moveTween.Reset();
            alphaTween.Reset();

            // Alpha and position are set directly so a reused notification shows at its start
            // state before the next Update.
            color.A = (byte)startAlpha;
            outline.A = (byte)startAlpha;
            Position.Y = startPositionY;
        }

        /// <summary>
        /// Returns whether or not the tween has completed its animation.
        /// </summary>
        /// <returns></returns>
        public bool IsCompleted()
        {
            // Completion follows the fade alone, because the fade only runs once the move has
            // finished.
            return alphaTween.IsComplete();
        }

        /// <summary>
        /// Advances the tween'd position and transparency animation.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            moveTween.Update(gameTime);

            // The text stays fully opaque while it bounces into place and fades only after it
            // settles.
            if (moveTween.IsComplete())
            {
                alphaTween.Update(gameTime);
            }

            // The alpha tween runs between 255 and 10, which fits a byte.
            color.A = (byte)alphaTween.Value;
            outline.A = (byte)alphaTween.Value;
            Position.Y = moveTween.Value;
        }

        /// <summary>
        /// Creates a new instance of the a Notification object.
        /// </summary>
        /// <returns></returns>
        public static Notification Create()
        {
            return new Notification();
        }
    }
}
