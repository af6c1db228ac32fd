using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Shadows;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Engine.Effects;

namespace BraveTo.SunBurn.Engine.Core
{
    /// <summary>
    /// Renders collections of triangles filled with a color or
    /// color, texture, and normal maps. This class acts both
    /// as a render helper class and a primitive renderer by
    /// internally constructing the required array of point
    /// data from the triangles passed in.
    /// </summary>
    public class TriangleRenderHelper : BasePrimitiveRenderHelper
    {
        /// <summary>
        /// Gets the type of primitive rendered by this helper instance.
        /// </summary>
        protected override PrimitiveType PrimitiveType
        {
            // This override is the only member the class adds, so the primitive type returned here
            // is all that sets triangle output apart from the line helper. Returning another type
            // changes how the triangles passed in are treated.
            get { return PrimitiveType.TriangleList; }
        }
    }
}
