using System.Collections.Generic;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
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
