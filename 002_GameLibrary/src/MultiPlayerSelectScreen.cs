using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    /// <summary>
    /// The online menu: host a game, join one, or go back.
    /// </summary>
    class MultiPlayerSelectScreen : MenuScreen
    {
        MenuEntry hostEntry;
        MenuEntry joinEntry;
        MenuEntry backEntry;

        /// <summary>
        /// Entries are stacked 60 px apart like the main menu's, starting at y=310.
        /// </summary>
        public MultiPlayerSelectScreen()
        {
            int i = 0;

            hostEntry = new MenuEntry("Host Game", i++);
            hostEntry.Selected += HostGameSelected;
            MenuEntries.Add(hostEntry);

            joinEntry = new MenuEntry("Join Game", i++);
            joinEntry.Selected += JoinGameSelected;
            MenuEntries.Add(joinEntry);

            backEntry = new MenuEntry("Back", i++);
            backEntry.Selected += BackSelected;
            MenuEntries.Add(backEntry);

            for (i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].Font = Fonts.Orion36;
                MenuEntries[i].Position = new Vector2(((int)GameProperties.ScreenCenterPoint.X - 172), 250 + 60 * (i + 1));
            }
        }

        public void HostGameSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            BaseGameProgram.Instance.StartOnlineGame(true);
        }

        /// <summary>
        /// A new JoinGameScreen each time, since its constructor runs the session search.
        /// </summary>
        public void JoinGameSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            ScreenManager.AddScreen(new JoinGameScreen());
        }

        public void BackSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            ExitScreen();
        }
    }
}
