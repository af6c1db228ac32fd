/*
 * Turns a boolean into "On" or "Off" for display.
 */
namespace GameLibrary {

    public static class GameHelper
    {
        public static string getOnOffStringForBool( bool b )
        {
            return b ? "On" : "Off";
        }
    }
}
