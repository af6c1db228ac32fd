using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Lights;
using Microsoft.Xna.Framework;
using BraveTo.SunBurn.Engine.Effects;
using Microsoft.Xna.Framework.Graphics;
using BraveTo.SunBurn.Engine.Rendering;

namespace BraveTo.SunBurn.Engine.Core
{
    /// <summary>
    /// Renders collections of lines defined by their 3d worldspace
    /// beginning and end, and a color. This class acts both as a
    /// render helper class and a primitive renderer by internally
    /// constructing the required array of point data from the
    /// lines passed in.
    /// </summary>
    public class LineRenderHelper : BasePrimitiveRenderHelper
    {
        /// <summary>
        /// Gets the type of primitive rendered by this helper instance.
        /// </summary>
        protected override PrimitiveType PrimitiveType
        {
            // This override is the only member the class adds, so the primitive type returned here
            // is all that sets line output apart from other primitive helpers. Returning another
            // type changes how the lines passed in are treated.
            get { return PrimitiveType.LineList; }
        }
    }
}
