using System;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    /// <summary>
    /// One line of text in a MenuScreen, raising Selected when chosen.
    /// </summary>
    public class MenuEntry
    {
        /// <summary>
        /// The selected entry is drawn slightly larger than the others.
        /// </summary>
        const float SelectedScale = 1.1f;
        const float OutlineSize = 3f;

        public MenuEntry(string text, int index)
        {
            Text = text;
            Index = index;
        }

        public string Text { get; set; }

        /// <summary>
        /// The entry's place in its menu, as given to the constructor.
        /// </summary>
        public int Index { get; private set; }

        public Font Font { get; set; }

        /// <summary>
        /// Top left corner of the text.
        /// </summary>
        public Vector2 Position { get; set; }

        public event EventHandler<MenuEntrySelectedEventArgs> Selected;

        /// <summary>
        /// Raises Selected.
        /// </summary>
        public void OnSelectEntry()
        {
            if (Selected != null)
                Selected(this, new MenuEntrySelectedEventArgs());
        }

        /// <summary>
        /// Draws the outlined text with the screen's SpriteBatch, which the caller has begun: white
        /// and larger when selected, grey otherwise.
        /// </summary>
        public void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            SpriteBatch spriteBatch = screen.ScreenManager.SpriteBatch;

            Color color = isSelected ? Color.White : Colors.Gray;
            float scale = isSelected ? SelectedScale : 1f;

            Fonts.DrawTextOutline(spriteBatch, Font, Text, Position, Color.Black, scale, OutlineSize);
            spriteBatch.DrawText(Font, Text, Position, color, scale);
        }
    }

    public class MenuEntrySelectedEventArgs : EventArgs
    {
    }
}
