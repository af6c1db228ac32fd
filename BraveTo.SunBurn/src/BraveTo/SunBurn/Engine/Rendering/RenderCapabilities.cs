/*
 * Holds one private static boolean, shared by all instances and false until assigned.
 */
using BraveTo.SunBurn.Engine.Core;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BraveTo.SunBurn.Engine.Effects;

namespace BraveTo.SunBurn.Engine.Rendering
{
    public class RenderCapabilities
    {
        private static bool initialized;
    }
}
