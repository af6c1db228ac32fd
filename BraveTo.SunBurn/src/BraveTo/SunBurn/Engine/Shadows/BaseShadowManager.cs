using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Effects;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Lights;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BraveTo.SunBurn.Engine.Shadows
{
    /// <summary>
    /// Base implementation of IShadowManager supporting a current
    /// set of production shadow maps with automatic allocation and
    /// tracking of available shadow map surfaces. Shadow map
    /// surface and config unloading, reloading, and persistence
    /// handled automatically by this class and IShadowMap.Save.
    /// </summary>
    public abstract class BaseShadowManager : IRenderableManager
    {
        /// <summary>
        /// Holds the shadow map surfaces this manager tracks. It stays null until an array is
        /// assigned.
        /// </summary>
        private ShadowMapSurface[] shadowMapSurfaces;
    }
}
