/*
 * Registry of reusable popup screens keyed by the Screens enum, built and loaded through Init.
 */
using System.Collections.Generic;

namespace GameLibrary
{
    public class ScreenConstants
    {
        /// <summary>
        /// Static and shared, so every ScreenManager and caller sees the same map.
        /// </summary>
        public static Dictionary<Screens, UIScreen> screenMap = new Dictionary<Screens, UIScreen>();

        public static void Init(ScreenManager screenManager)
        {

            screenMap[Screens.GamerRequiredOkScreen] = new OkScreen("An XBox Live enabled profile is required.\n\nPlease sign in or create a profile.", Fonts.Orion24, 0);
            screenMap[Screens.XBoxLiveRequired] = new OkScreen("XBox Live Gold account \nrequired for online play.", Fonts.Orion24, 0);
            screenMap[Screens.DemoOnlinePlayRestricted] = new OkScreen("Online play is restricted in the demo version. \n", Fonts.Orion24, 0);
            screenMap[Screens.DemoNoRightsToBuy] = new OkScreen("Profile is not permitted to use marketplace. \n", Fonts.Orion24, 0);
            screenMap[Screens.Credits] = new CreditScreen();
            screenMap[Screens.Controls] = new ControlsScreen();

            // Each screen is initialised with the manager before its LoadContent runs. Calling
            // Init again replaces the entries with new instances.
            foreach (var s in screenMap.Values)
            {
                screenManager.InitializeScreen(s);
                s.LoadContent();
            }
        }
    }
}
