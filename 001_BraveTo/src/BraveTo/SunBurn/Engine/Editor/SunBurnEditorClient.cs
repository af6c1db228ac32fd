using BraveTo.SunBurn.Engine.Core;

namespace BraveTo.SunBurn.Engine.Editor
{
    /// <summary>
    /// Implements base features for a SunBurn editor client. Features
    /// include registering a materials resolver and client ui, and
    /// compiling the SunBurn/Xna contentproject.
    /// </summary>
    public abstract class SunBurnEditorClient : IManagerService
    {
        /// <summary>
        /// Each derived client supplies its own build. The parameter is an int and is passed
        /// through as it stands.
        /// </summary>
        public abstract bool BuildContentProject(int contentprojectfilename);
    }
}
