// Stand-in for the BraveTo.SunBurn engine's forward lighting effect and shadow map surfaces;
// nothing is rendered.
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Primitives;

namespace BraveTo.SunBurn.Engine.Effects
{
    public enum StaticLightingEffectMode
    {
        Frame,
        NoNormalMaps,
    }
}

namespace BraveTo.SunBurn.Engine.Effects.Forward
{
    public class LightingEffect : Effect
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        /// <summary>
        /// Ignores its arguments here, so no lighting reaches the effect; SunBurn applies them to
        /// it.
        /// </summary>
        public void SetStaticLighting(StaticLightingEffectMode mode, object lightSources, ref CompositeLighting lighting) { }
    }
}

namespace BraveTo.SunBurn.Engine.Shadows
{
    public class ShadowMapSurface
    {
    }
}
