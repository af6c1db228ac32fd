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
        /// The client the scene's default managers attach.
        /// </summary>
        public static SunBurnEditorClient Instance { get; internal set; }

        /// <summary>
        /// True while the editor is open over the game.
        /// </summary>
        public bool EditorOpen { get; protected set; }

        /// <summary>
        /// Each derived client supplies its own build. The parameter is an int and is passed
        /// through as it stands.
        /// </summary>
        public abstract bool BuildContentProject(int contentprojectfilename);
    }
}
