using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    /// <summary>
    /// The options menu: music volume, the controls overlay, and back.
    /// </summary>
    class GlobalOptionsScreen : MenuScreen
    {
        MenuEntry musicVolumeEntry;
        MenuEntry controlsEntry;
        MenuEntry backEntry;

        /// <summary>
        /// Everything is built here, since nobody calls LoadContent on this screen. Entries are
        /// stacked 60 px apart like the main menu's, starting at y=310.
        /// </summary>
        public GlobalOptionsScreen()
        {
            int i = 0;

            musicVolumeEntry = new MenuEntry(MusicVolumeText(), i++);
            musicVolumeEntry.Selected += MusicVolumeSelected;
            MenuEntries.Add(musicVolumeEntry);

            controlsEntry = new MenuEntry("Controls", i++);
            controlsEntry.Selected += ControlsSelected;
            MenuEntries.Add(controlsEntry);

            backEntry = new MenuEntry("Back", i++);
            backEntry.Selected += BackSelected;
            MenuEntries.Add(backEntry);

            for (i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].Font = Fonts.Orion36;
                MenuEntries[i].Position = new Vector2(((int)GameProperties.ScreenCenterPoint.X - 172), 250 + 60 * (i + 1));
            }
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

        public void BackSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            ExitScreen();
        }
    }
}
