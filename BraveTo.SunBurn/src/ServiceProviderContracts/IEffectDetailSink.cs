/*
 * An internal contract with only a setter, taking an IManagerServiceProvider value.
 */
namespace ServiceProviderContracts
{
    internal interface IEffectDetailSink
    {
        BraveTo.SunBurn.Engine.Core.IManagerServiceProvider EffectDetail { set; }
    }
}
