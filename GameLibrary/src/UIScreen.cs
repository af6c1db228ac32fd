using BraveTo.SunBurn.Framework.Core;

namespace GameLibrary
{
    /// <summary>
    /// A screen held on the ScreenManager's stack. The manager updates every screen each frame,
    /// passing whether a screen above has the focus and whether a non-popup screen covers it,
    /// gives input to the topmost active screen, and draws every screen that is not hidden.
    /// </summary>
    public class UIScreen
    {
        ScreenState screenState = ScreenState.TransitionOn;
        bool otherScreenHasFocus;

        public UIScreen()
        {
            DrawGameLogo = true;
        }

        /// <summary>
        /// The manager this screen belongs to, set when it is added or initialized.
        /// </summary>
        public ScreenManager ScreenManager { get; set; }

        /// <summary>
        /// A popup does not cover the screens beneath it, so they stay visible.
        /// </summary>
        public bool IsPopup { get; set; }

        /// <summary>
        /// Whether the manager draws the game logo over the screens; the topmost drawn screen
        /// decides.
        /// </summary>
        public bool DrawGameLogo { get; set; }

        public bool IsExiting { get; set; }

        /// <summary>
        /// TransitionOn until the first update, then Active, or Hidden while a non-popup screen
        /// covers it.
        /// </summary>
        public ScreenState ScreenState
        {
            get { return screenState; }
        }

        /// <summary>
        /// True when no other screen has the focus and this screen is shown.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                    (screenState == ScreenState.TransitionOn || screenState == ScreenState.Active);
            }
        }

        public virtual void LoadContent()
        {
        }

        public virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Called only while this is the topmost active screen.
        /// </summary>
        public virtual void HandleInput()
        {
        }

        /// <summary>
        /// Records the focus and whether the screen is shown or hidden. Overrides call this base.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (coveredByOtherScreen)
            {
                screenState = ScreenState.Hidden;
            }
            else
            {
                screenState = ScreenState.Active;
            }
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Takes the screen off its manager at once; there is no transition off.
        /// </summary>
        public void ExitScreen()
        {
            IsExiting = true;
            ScreenManager.RemoveScreen(this);
        }
    }
}
