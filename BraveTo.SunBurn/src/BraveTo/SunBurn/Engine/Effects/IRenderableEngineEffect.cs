namespace BraveTo.SunBurn.Engine.Effects
{
    /// <summary>
    /// Interface for all SunBurn effects and shaders. Contains
    /// generic properties used by a range of renderers ranging
    /// from deferred lighting through shadowmap production and
    /// volumetrc particle effects.
    /// </summary>
    public interface IRenderableEngineEffect
    {
        /// <summary>
        /// Write-only, so a renderer can push detail settings into any effect but cannot read them
        /// back.
        /// </summary>
        BraveTo.SunBurn.Engine.Core.IManagerServiceProvider EffectDetail { set; }
    }
}
