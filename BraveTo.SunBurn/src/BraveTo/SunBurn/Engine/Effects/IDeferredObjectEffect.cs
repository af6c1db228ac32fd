using BraveTo.SunBurn.Engine.Rendering;

namespace BraveTo.SunBurn.Engine.Effects
{
    /// <summary>
    /// Interface for all SunBurn deferred shaders. Contains properties
    /// common to most deferred shaders.
    /// </summary>
    public interface IDeferredObjectEffect
    {
        /// <summary>
        /// Write-only, so a deferred shader receives its detail settings but callers cannot read
        /// them back from it.
        /// </summary>
        BraveTo.SunBurn.Engine.Core.IManagerServiceProvider EffectDetail { set; }
    }
}
