#region File Description
//-----------------------------------------------------------------------------
// MainMenuScreen.cs
//-----------------------------------------------------------------------------
#endregion

using System;
using PlayerIndex = Microsoft.Xna.Framework.PlayerIndex;
using Microsoft.Xna.Framework.Input;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary.Axe;
using Microsoft.Xna.Framework.GamerServices;


using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Content;
using GameLibrary.Axe.Audio;


namespace GameLibrary
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        private static float rotation1 = 0.0f;
        /// <summary>
        /// Loaded in LoadContent; its centre becomes pressStartOrigin, so the prompt is drawn
        /// centred on pressStartPosition.
        /// </summary>
        private Texture2D pressStartTexture;
        Vector2 pressStartOrigin;

        /// <summary>
        /// Controller button textures set in LoadContent and read by other screens such as the
        /// credits popup; they stay null until this menu has loaded.
        /// </summary>
        public static Texture2D XButton, YButton, AButton, BButton;
        
        /// <summary>
        /// Built in the constructor in this order, which also fixes each entry's index and its
        /// place in MenuEntries.
        /// </summary>
        MenuEntry singlePlayerEntry;
        MenuEntry multiPlayerEntry;
        MenuEntry optionsEntry;
        MenuEntry creditsEntry;
        MenuEntry quitEntry;

        private Vector2 yBtnPosition = new Vector2(80, 580);
        private Vector2 demoTxtPosition = new Vector2(140, 590);

        /// <summary>
        /// Runs the opening logo sequence; Update and Draw hand off to it while mainMenuState is
        /// DWLogo.
        /// </summary>
        DWLogoScreen dwLogoScreen = new DWLogoScreen();
        /// <summary>
        /// Starts at DWLogo, moves to PressStart when the logo finishes, then to MainMenu once a
        /// signed-in player presses Start; HandleInput, Update and Draw all branch on it.
        /// </summary>
        public MainMenuState mainMenuState = MainMenuState.DWLogo;

        //Used to create a pulse of on the press start text.
        Tween pressStartTween = new Tween(40, 255, 1.2f, new Function(Function.PingPong));
        /// <summary>
        /// Alpha starts at 80, but each Update in PressStart overwrites it with the tween value,
        /// which ping-pongs between 40 and 255.
        /// </summary>
        Color pressStartColor = new Color(255, 255, 255, 80);
        /// <summary>
        /// Centre point of the prompt, because the prompt is drawn with pressStartOrigin.
        /// </summary>
        Vector2 pressStartPosition = new Vector2(640, 480);

        private static float rotation2 = 1.0f;

        /// <summary>
        /// Adds five entries with indices 0 to 4 through i++; LoadContent replaces the positions
        /// set here.
        /// </summary>
        public MainMenuScreen()
        {
            // Cleared because DrawMainMenu draws the game logo itself.
            DrawGameLogo = false;

            int i = 0;

            singlePlayerEntry = new MenuEntry("Offline Game", i++);
            singlePlayerEntry.Font = Fonts.Orion36;
            singlePlayerEntry.Position = new Vector2(500, 0);
            singlePlayerEntry.Selected += SinglePlayerSelected;
            MenuEntries.Add(singlePlayerEntry);

            multiPlayerEntry = new MenuEntry("Online Game ", i++);
            multiPlayerEntry.Font = Fonts.Orion36;
            multiPlayerEntry.Position = new Vector2(500, 50);
            multiPlayerEntry.Selected += MultiPlayerSelected;
            MenuEntries.Add(multiPlayerEntry);

            optionsEntry = new MenuEntry("Options", i++);
            optionsEntry.Font = Fonts.Orion36;
            optionsEntry.Position = new Vector2(500, 50);
            optionsEntry.Selected += OptionsSelected;
            MenuEntries.Add(optionsEntry);

            creditsEntry = new MenuEntry("Credits", i++);
            creditsEntry.Font = Fonts.Orion36;
            creditsEntry.Position = new Vector2(500, 50);
            creditsEntry.Selected += CreditsSelected;
            MenuEntries.Add(creditsEntry);


            quitEntry = new MenuEntry("Quit", i++);
            quitEntry.Font = Fonts.Orion36;
            quitEntry.Position = new Vector2(500, 50);
            quitEntry.Selected += ExitGame;
            MenuEntries.Add(quitEntry);
        }

        /// <summary>
        /// Loads the graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            ContentDatabase content = BaseGameProgram.Instance.ContentDatabase;
           
            dwLogoScreen.LoadContent(content);
            XButton = content.Load<Texture2D>(@"UI\Buttons\XButton");
            YButton = content.Load<Texture2D>(@"UI\Buttons\YButton");
            AButton = content.Load<Texture2D>(@"UI\Buttons\AButton");
            BButton = content.Load<Texture2D>(@"UI\Buttons\BButton");
            

            pressStartTexture = content.Load<Texture2D>(@"UI\Menu\PressStart");
            // Half the texture size as the origin; integer division drops the half pixel on odd
            // sizes, so a width of 301 gives 150.
            pressStartOrigin = new Vector2(pressStartTexture.Width / 2, pressStartTexture.Height / 2);

            // The sub-screens are created once here and the same instances are pushed each time
            // their entry is picked, so LoadContent must run before those entries can be selected.
            multiPlayerScreen = new MultiPlayerSelectScreen();
            multiPlayerScreen.LoadContent();

            globalOptionsScreen = new GlobalOptionsScreen();

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // Stacks the entries 60 pixels apart, 172 pixels left of screen centre: entry 0
                // sits at y 310 (250 + 60·1) and entry 4 at y 550.
                MenuEntries[i].Position = new Vector2(((int)GameProperties.ScreenCenterPoint.X - 172), 250 + 60*(i + 1));
            }
        }


        /// <summary>
        /// Event handler for when the Single Player menu entry is selected.
        /// </summary>
        public void SinglePlayerSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            // Hands control to the program, which starts the offline game.
            BaseGameProgram.Instance.StartOfflineGame();
        }

        private BraveTo.SunBurn.Framework.Primitives.Vector2 logoScaleVector;

        MultiPlayerSelectScreen multiPlayerScreen = null;

        /// <summary>
        /// Event handler for when the Multiplayer menu entry is selected.
        /// </summary>
        public void MultiPlayerSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            // Trial mode always gets the restricted-play screen; otherwise the controlling player
            // opens the multiplayer screen if allowed online, or else gets the Live-required
            // screen.
            if (Guide.IsTrialMode)
            {
                this.ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.DemoOnlinePlayRestricted]);
            }
            else
            {
                if (UI_InputManager.controllingPlayer.IsAllowedOnlineSession())
                {
                    this.ScreenManager.AddScreen(multiPlayerScreen);
                }
                else
                {
                    this.ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.XBoxLiveRequired]);
                }
            }
        }

        GlobalOptionsScreen globalOptionsScreen = null;

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        public void OptionsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            // The same options screen instance is pushed every time.
            this.ScreenManager.AddScreen(globalOptionsScreen);
        }

        public void CreditsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            // The credits screen comes from the shared screen map and is added through the
            // program's screen manager.
            UIScreen screen = ScreenConstants.screenMap[Screens.Credits];
            BaseGameProgram.Instance.screenManager.AddScreen(screen);
        }

        /// <summary>
        /// Event handler for when the Exit menu entry is selected.
        /// </summary>
        public void ExitGame(object sender, EventArgs e)
        {
            // Ends the game loop straight away.
            Platform.Instance.RunAsGameLoop.Exit();
        }


        public override void HandleInput()
        {
            if (mainMenuState == MainMenuState.PressStart)
            {
                // Checks pads One to Four in order; the Enter check sits inside the loop, so a
                // keyboard press counts as pad One on the first pass.
                for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
                {
                    if (GamePad.GetState(index).Buttons.Start == ButtonState.Pressed || UI_InputManager.IsKeyTriggered(Keys.Enter))
                    {
                        AudioManager.Play(GameAudio.MenuSelect, GameAudio.Menu);

                        // An unsigned player gets one sign-in popup and the state stays
                        // PressStart, so another press can retry; no later pad is tried this frame.
                        if (!index.IsSignedInToLIVE())
                        {
                            //PopUp to Notify User to Sign In.
                            this.ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.GamerRequiredOkScreen]);
                            break;
                        }
                        else
                        {
                            // The pad that pressed Start becomes the controlling player used later
                            // for the online and purchase checks; then the state moves to MainMenu
                            // and the program is told which pad started.
                            UI_InputManager.setControllingPlayer(index);
                            mainMenuState = MainMenuState.MainMenu;
                            BaseGameProgram.Instance.OnPlayerStartPressComplete(index);
                            break;
                        }
                    }
                }
            }
            else if (mainMenuState == MainMenuState.DWLogo)
            {
                //no main menu input
            }
            else
            {
                // Only the MainMenu state reaches here.
                HandleMenuInput();
            }
        }
        
        /// <summary>
        /// Handles navigation, selection and the trial purchase button; each action is checked on
        /// its own, so more than one can fire in the same frame.
        /// </summary>
        public void HandleMenuInput()
        {
            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorUp) || UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorLeft))
            {
                AudioManager.Play(GameAudio.MenuMove, GameAudio.Menu);
                // Up or left moves back one entry and wraps, so from entry 0 it goes to the last
                // entry, 4.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = MenuEntries.Count - 1;

                // OnSelectMove gets the index after wrapping, so it is always in range.
                this.OnSelectMove(selectedEntry);
            }

            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorDown) || UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorRight))
            {
                AudioManager.Play(GameAudio.MenuMove, GameAudio.Menu);
                // Down or right moves forward one entry and wraps from the last entry back to 0.
                selectedEntry++;

                if (selectedEntry >= MenuEntries.Count)
                    selectedEntry = 0;

                this.OnSelectMove(selectedEntry);
            }

            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Ok))
            {
                AudioManager.Play(GameAudio.MenuSelect, GameAudio.Menu);
                OnSelectEntry(selectedEntry);
            }

            //This handles purchase marketplace functionality.
            //Only allow if the device is in trial mode.
            if (UI_InputManager.IsGamePadYTriggered() || UI_InputManager.IsKeyTriggered(Keys.Y))
            {
                // Outside trial mode the Y button does nothing.
                if (Guide.IsTrialMode)
                {
                    PlayerIndex index = UI_InputManager.controllingPlayer;

                    // A player who can't buy gets the no-rights screen instead of the marketplace.
                    if (index.CanBuyGame())
                    {
                        Guide.ShowMarketplace(index);
                    }
                    else
                    {
                        this.ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.DemoNoRightsToBuy]);
                    }
                }
            }

           
        }




        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                        bool coveredByOtherScreen)
        {
            if (mainMenuState == MainMenuState.DWLogo)
            {
                // The logo screen advances every frame until it reports completion, and then the
                // menu switches to PressStart.
                dwLogoScreen.Update(gameTime);

                if (dwLogoScreen.IsComplete())
                {
                    mainMenuState = MainMenuState.PressStart;
                }
            }
            else if (mainMenuState == MainMenuState.PressStart)
            {
                pressStartTween.Update(gameTime);
                // The tween runs between 40 and 255, so casting its value to a byte keeps the
                // alpha in range.
                pressStartColor.A = (byte)pressStartTween.Value;

                if (pressStartTween.IsComplete())
                {
                    // Resetting on completion makes the pulse loop.
                    pressStartTween.Reset();
                }
            }

            // The base update runs in every state.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // While the logo plays, only the logo screen draws and the menu is skipped.
            if (mainMenuState == MainMenuState.DWLogo)
            {
                dwLogoScreen.Draw(gameTime, this.ScreenManager.SpriteBatch);
                return;
            }

            DrawMainMenu(gameTime);
        }

        /// <summary>
        /// Draws the main menu screen.
        /// </summary>
        /// <param name="gameTime"></param>
        public void DrawMainMenu(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;

            // Copies the shared logo scale into a SunBurn vector for the draw call.
            logoScaleVector.X = GameLibrary.ScreenManager.logoScale.X;
            logoScaleVector.Y = GameLibrary.ScreenManager.logoScale.Y;

            // The logo gets its own batch, so the prompt and the menu can each begin a batch with
            // a different blend state afterwards.
            spriteBatch.Begin(SpriteSortMode.Deferred);

            spriteBatch.Draw(GameLibrary.ScreenManager.gameLogo, GameLibrary.ScreenManager.logoPostion,
                            logoScaleVector, 0.0f, GameLibrary.ScreenManager.logoOrigin,
                            Color.White, 1, null, false);

            spriteBatch.End();

            if (mainMenuState == MainMenuState.PressStart)
            {
                // Non-premultiplied blending lets the tweened alpha in pressStartColor fade the
                // prompt in and out.
                spriteBatch.Begin(SpriteSortMode.Deferred, BraveTo.SunBurn.Framework.Graphics.BlendState.NonPremultiplied);

                spriteBatch.Draw(pressStartTexture, pressStartPosition,
                                Vector2.One, 0.0f, pressStartOrigin,
                                pressStartColor, 1, null, false);

                spriteBatch.End();
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Deferred);

                for (int i = 0; i < MenuEntries.Count; i++)
                {
                    MenuEntry menuEntry = MenuEntries[i];

                    // An entry is drawn as selected only when this screen is active and its index
                    // matches selectedEntry.
                    bool isSelected = IsActive && (i == selectedEntry);

                    menuEntry.Draw(this, isSelected, gameTime);
                }

                // The Y-button purchase hint appears only in trial mode, which matches the Y
                // handling in HandleMenuInput.
                if (Guide.IsTrialMode)
                {
                    spriteBatch.Draw(YButton, yBtnPosition, Vector2.One, 0.0f, Vector2.Zero, Color.White, 1, false, false, false);
                    // The outline goes first and the white text second, so the text sits on top of
                    // its outline.
                    Fonts.DrawTextOutline(spriteBatch, Fonts.Orion18, "Get Full Version", demoTxtPosition, Color.Black, 1f, 3f);
                    spriteBatch.DrawText(Fonts.Orion18, "Get Full Version", demoTxtPosition, Color.White, 1.0f);
                }

                spriteBatch.End();
            }
        }
    }
}
