namespace GameLibrary
{
    /// <summary>
    /// The options menu: music volume, the controls overlay, and back.
    /// </summary>
    class GlobalOptionsScreen : MenuScreen
    {
        MenuEntry musicVolumeEntry;

        /// <summary>
        /// Everything is built here, since nobody calls LoadContent on this screen.
        /// </summary>
        public GlobalOptionsScreen()
        {
            musicVolumeEntry = AddEntry(MusicVolumeText(), MusicVolumeSelected);
            AddEntry("Controls", ControlsSelected);
            AddEntry("Back", BackSelected);
        }

        /// <summary>
        /// The current volume step, 0 to MusicManager.STEP_MAX.
        /// </summary>
        string MusicVolumeText()
        {
            return "Music Volume: " + BaseGameProgram.Instance.MusicManager.Step;
        }

        /// <summary>
        /// Steps the volume (wrapping from the top step to silent) and shows the new step.
        /// </summary>
        public void MusicVolumeSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            BaseGameProgram.Instance.MusicManager.AdjustVolume();
            musicVolumeEntry.Text = MusicVolumeText();
        }

        public void ControlsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.Controls]);
        }
    }
}
