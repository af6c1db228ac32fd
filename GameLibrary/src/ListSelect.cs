/*
 * Draws a scrolling vertical list of item names with a highlight box over its first row. The field
 * index is both the selected item and the first item drawn, so the selection always sits in the
 * top row and up to displayCount later items follow beneath it. NextItem moves index within the
 * list's bounds and plays a menu sound, and CurrentItem returns the item at index. Draw reads
 * itemPositions, built by initListPositions, and the texture loaded by LoadContent, so both must
 * come first; selectedOverSource only gets its size once Items is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraveTo.SunBurn.Engine.Components;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary;
using GameLibrary.Axe;
using GameLibrary.Axe.Audio;

namespace GameLibrary
{
    public class ListSelect : Drawable
    {
        /// <summary>
        /// Row pitch: row i's top edge sits i * 55 below position, so five rows span 275.
        /// </summary>
        public const int LIST_ITEM_HEIGHT = 55;
        private Texture2D selectedOver;
        private Rectangle selectedOverSource;
        private int width = 300;
        private Vector2 textOffset = new Vector2(7, 5);
        private Vector2 subTextOffset = new Vector2(22, 28);
        private Rectangle clipRectangle;
        RasterizerState _rasterizerState;
        /// <summary>
        /// Never negative: it starts at 0, NextItem only lowers it while it is above 0, and Refresh
        /// clamps it at 0 or more.
        /// </summary>
        private int index = 0;
        private int displayCount = 5;
        /// <summary>
        /// Offsets of each visible row relative to position; null until initListPositions runs.
        /// </summary>
        private Vector2[] itemPositions = null;

        private SpriteBatch spriteBatch = new SpriteBatch();

        private Vector2 position = Vector2.Zero;
        private List<ListItem> items = new List<ListItem>();

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                this.position = value;
            }
        }

        public List<ListItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                this.items = value;
                // Refresh is the only place clipRectangle and selectedOverSource get their size,
                // and it keeps index inside a shorter list, so it runs on every assignment of Items.
                Refresh();
            }
        }


        public ListSelect()
        {
            _rasterizerState = Platform.Instance.GraphicsDevice.CreateRasterizerState();
            _rasterizerState.ScissorTestEnable = true;
        }

        public ListSelect(int width, Vector2 position) : this
            ()
            {
                this.width = width;
                this.position = position;
                 initListPositions();
            }

        public ListSelect(int displayCount, int width, Vector2 position): this() 
        {
            this.width = width;
            this.position = position;
            this.displayCount = displayCount;
            initListPositions();
        }

        public ListSelect(int displayCount) : this()
        {
            this.displayCount = displayCount;
            initListPositions();
        }

        public void initListPositions()
        {
            // One offset per visible row, e.g. displayCount 3 gives (0,0), (0,55) and (0,110).
            itemPositions = new Vector2[displayCount];
            for (int i = 0; i < displayCount; i++)
            {
                itemPositions[i] = new Vector2(0, i * LIST_ITEM_HEIGHT);
            }
        }

        private void Refresh()
        {
            clipRectangle = new Rectangle(0, 0, width, LIST_ITEM_HEIGHT * displayCount);

            selectedOverSource = new Rectangle(0, 0, width, LIST_ITEM_HEIGHT);

            // Clamps the selection into the new list: index 7 with 3 items becomes 2; with an
            // empty list Min gives -1 and Max lifts it to 0.
            index = Math.Max(0, Math.Min(index, items.Count - 1));
        }

        public void LoadContent()
        {
            ContentDatabase contentDB = BaseGameProgram.Instance.ContentDatabase;
            selectedOver = contentDB.Load<Texture2D>("UI\\Menu\\selectedOver");
        }

        public void Update(GameTime gameTime)
        {
            
        }

        public ListItem CurrentItem()
        {
            // An empty list has no selection, so callers get null rather than an exception.
            if (items.Count < 1)  return null;

            return items.ElementAt(Math.Abs(index));
        }


        public void NextItem(TransitionDirection direction)
        {
            // Up advances to the following item (index + 1) and any other direction steps back; at
            // either end nothing moves and no sound plays.
            if (direction == TransitionDirection.Up)
            {
                if (index < items.Count - 1)
                {
                    index++;
                    AudioManager.Play(GameAudio.MenuMove, GameAudio.Menu);
                }
            }
            else
            {
                if (index > 0)
                {
                    index--;
                    AudioManager.Play(GameAudio.MenuMove, GameAudio.Menu);
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            // Begin and the End at the bottom bracket all drawing here; the highlight goes down
            // first at position, over row 0, so the selected item's text lands on top of it.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The clip rectangle follows position every frame, so moving the list needs no
            // Refresh. The highlight's source stays at the texture's origin.
            clipRectangle.X = (int)position.X;
            clipRectangle.Y = (int)position.Y;

            // draw selected item box
            spriteBatch.Draw(selectedOver, position, Vector2.One, 0, Vector2.Zero, Colors.OrangeRed, 1f, selectedOverSource, false);

            // iterate through display count and draw
            for (int i = 0; i < displayCount; i++)
            {
                // Row i shows items[index + i]; rows past the list's end stay blank. With index 3,
                // five rows and six items, rows 0-2 show items 3-5 and rows 3-4 are empty.
                int itemIndex = i + index;

                if (itemIndex < items.Count)
                {
                    Color color;
                    // Only row 0, the selected item, is white; the rest are gray.
                    if (i == 0)
                    {
                        color = Color.White;
                    }
                    else
                    {
                        color = Colors.Gray;
                    }
                    // The black outline is drawn before the colored text at the same position and
                    // scale, so the text sits on top of it.
                    Fonts.DrawTextOutline(spriteBatch, Fonts.ClearFont24,items[itemIndex].Name,
                                          position + itemPositions[i] + textOffset, 
                                          Color.Black, .75f, 1f);
                    spriteBatch.DrawText(Fonts.ClearFont24, items[itemIndex].Name,
                                          position + itemPositions[i] + textOffset, color, .75f);
                }
             }
            spriteBatch.End();
        }
    }
}
