using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;


namespace GameLibrary
{
    /// <summary>
    /// A helper class that is used to send a string message.
    /// </summary>
    public class MessageRelay
    {
        /// <summary>
        /// Starts as an empty string rather than null, so readers need no null check.
        /// </summary>
        public string Message = "";
    }
}
