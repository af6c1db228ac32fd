using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Core;
using Microsoft.Xna.Framework;
using BraveTo.SunBurn.Engine.Components;

namespace BraveTo.SunBurn.Engine.Shadows
{
    /// <summary>
    /// Interface for a shadow map and associated setting that
    /// can be controlled by an IShadowManager shadow producer.
    /// </summary>
    public interface IShadowMap
    {
        /// <summary>
        /// Builds projection and view matrices for this shadow
        /// map and returns a caster influence value between 0 and
        /// 1 indicating how close to the shadow map the scene is.
        /// </summary>
        /// <param name="scenestate">Current scene state value.</param>
        /// <returns>Between 0 and 1, indicates how close to the
        /// shadow map the current scene is. Effectively a lod
        /// factor.</returns>
        float Build(float scenestate);
    }
}
