using System;
using System.Collections.Generic;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary.Axe.Audio;

namespace GameLibrary
{
    /// <summary>
    /// A screen with a list of entries, one of them selected. By default the cursor moves the
    /// selection, Ok selects the entry and Back leaves the screen.
    /// </summary>
    public class MenuScreen : UIScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        /// <summary>
        /// Index into MenuEntries of the selected entry.
        /// </summary>
        protected int selectedEntry = 0;

        public List<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Adds an entry below the others, stacked 60 px apart like the main menu's from y=310.
        /// </summary>
        protected MenuEntry AddEntry(string text, EventHandler<MenuEntrySelectedEventArgs> selected)
        {
            MenuEntry entry = new MenuEntry(text, menuEntries.Count);
            entry.Font = Fonts.Orion36;
            entry.Position = new Vector2((int)GameProperties.ScreenCenterPoint.X - 172, 250 + 60 * (menuEntries.Count + 1));
            entry.Selected += selected;
            menuEntries.Add(entry);
            return entry;
        }

        /// <summary>
        /// Handler for a "Back" entry.
        /// </summary>
        protected void BackSelected(object sender, EventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Up or left moves back, down or right moves forward; both wrap around the ends of the
        /// list.
        /// </summary>
        public override void HandleInput()
        {
            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorUp) ||
                UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorLeft))
            {
                AudioManager.Play(GameAudio.MenuMove, GameAudio.Menu);
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

                OnSelectMove(selectedEntry);
            }

            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorDown) ||
                UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorRight))
            {
                AudioManager.Play(GameAudio.MenuMove, GameAudio.Menu);
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;

                OnSelectMove(selectedEntry);
            }

            // Else-if, so an entry that leaves the screen is not followed by a second exit.
            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Ok))
            {
                AudioManager.Play(GameAudio.MenuSelect, GameAudio.Menu);
                OnSelectEntry(selectedEntry);
            }
            else if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Back))
            {
                AudioManager.Play(GameAudio.MenuMove, GameAudio.Menu);
                ExitScreen();
            }
        }

        /// <summary>
        /// Called after the selection moved to entryIndex. Does nothing by default.
        /// </summary>
        protected virtual void OnSelectMove(int entryIndex)
        {
        }

        /// <summary>
        /// Raises the Selected event of the entry at entryIndex.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].OnSelectEntry();
        }

        /// <summary>
        /// Draws every entry; the selected one is drawn apart only while this screen is active.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Draw(this, isSelected, gameTime);
            }

            spriteBatch.End();
        }
    }
}
