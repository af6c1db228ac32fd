using System;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameLibrary.Input
{
    /// <summary>
    /// A touch anywhere on the screen uses the item.
    /// </summary>
    public class TouchInputSource : InputSource
    {
        public override void Update()
        {
            UseItem = false;
            try
            {
                foreach (TouchLocation touch in TouchPanel.GetState())
                {
                    if (touch.State != TouchLocationState.Released)
                    {
                        UseItem = true;
                    }
                }
            }
            catch (NullReferenceException)
            {
                // TouchPanel.GetState throws this when the game has no window, as in tests; there
                // is no touch then.
            }
        }
    }
}
