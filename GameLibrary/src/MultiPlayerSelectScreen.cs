namespace GameLibrary
{
    /// <summary>
    /// The online menu: host a game, join one, or go back.
    /// </summary>
    class MultiPlayerSelectScreen : MenuScreen
    {
        public MultiPlayerSelectScreen()
        {
            AddEntry("Host Game", HostGameSelected);
            AddEntry("Join Game", JoinGameSelected);
            AddEntry("Back", BackSelected);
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
    }
}
