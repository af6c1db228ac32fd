/*
 * Base for the game program, held as a single static Instance that other code reaches for the
 * session, players, audio and screens. The constructor registers the instance and hooks the splash
 * and sign-in events. Platform initialization loads the content database and shows the splash,
 * whose completion shows the loading screen and calls StartLoadingThread. LoadContent then builds
 * audio, assets and screens before handing control to the screen manager. Starting a game, ending
 * a session and resetting to menus all switch the platform's active screen and reuse the same
 * mainGameScreen and mainMenuScreen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    public abstract class BaseGameProgram : Program
    {
        public static bool DEBUG = false;

        public static int NOMADS_ENABLED = 1;

        public static string[] gameModeLabels = new string[] { "Sparse Ammo", "Normal Ammo" };

        public static System.Random rnd = new System.Random();

        public int gamerCount = Constants.MAX_NET_GAMERS;

        public MainGameScreen mainGameScreen = null;

        SunBurnCoreSystem sunBurnCoreSystem;

        SplashScreenGameScreen splashScreenGameScreen;

        public bool GameIsActive = true;

        public bool OnlineGame = false;

        public PlayerSessionManager psm;
        
        public NetworkSession networkSession = null;

        public Player player = null;
        
        /// <summary>
        /// Keyed by gamertag; endSession clears it back to just the local player.
        /// </summary>
        public Dictionary<string, Player> players = new Dictionary<string, Player>();

        /// <summary>
        /// Signed-in gamers keyed by gamertag, kept current by the sign-in and sign-out handlers.
        /// </summary>
        public Dictionary<string, SignedInGamer> gamers = new Dictionary<string, SignedInGamer>();

        public ScreenManager screenManager;

        public bool Paused = false;

        private MainMenuScreen mainMenuScreen;

        /// <summary>
        /// This random number is used to diferentiate games that
        /// are created very close to another.
        /// </summary>
        public static int RandomSeed;

        public LoadingScreen loadingScreen = new LoadingScreen();

        public ContentDatabase ContentDatabase { get; private set; }
        private static BaseGameProgram _Instance;
        /// <summary>
        /// Set only by the constructor, so the most recently constructed program wins; reads before
        /// construction return null.
        /// </summary>
        public static BaseGameProgram Instance
        {
            get { return _Instance; }
            private set { _Instance = value; }
        }

        public SceneInterface SceneInterface { get; protected set; }

        /// <summary>
        /// The audio manager for the current game.
        /// Tracks all AudioGroups.
        /// </summary>
        public GameLibrary.Axe.Audio.AudioManager AudioManager { get; set; }
        public GameAudio GameAudio { get; set; }
        public MusicManager MusicManager { get; set; }

        public BaseGameProgram()
        {
            Instance = this;

            splashScreenGameScreen = new SplashScreenGameScreen();
            splashScreenGameScreen.DisplayCompleteEvent += OnSplashScreenDisplayCompleteEvent;
            SignedInGamer.SignedIn += SignedInGamerEvent;
            SignedInGamer.SignedOut += SignedOutGamerEvent;
        }

        public void randomSeed()
        {
            // The seed falls in [123456789, Int32.MaxValue), so it is always a large positive
            // number; the upper bound of Next is exclusive.
            RandomSeed = rnd.Next(123456789, Int32.MaxValue);
        }

        void SignedInGamerEvent(object sender, Microsoft.Xna.Framework.GamerServices.SignedInEventArgs e)
        {
            // This is an indexer assignment, so a repeat sign-in under the same gamertag replaces
            // the entry instead of throwing.
            gamers[e.Gamer.Gamertag] = e.Gamer;
        }

        /// <summary>
        /// Every sign-out drops the gamers entry; only the controlling player's sign-out drops back
        /// to the start screen.
        /// </summary>
        void SignedOutGamerEvent(object sender, Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs e)
        {
            gamers.Remove(e.Gamer.Gamertag);
            if (e.Gamer.PlayerIndex == UI_InputManager.controllingPlayer)
            {
                ResetToStartScreen();
            }
        }

        #region Platform Events
        public override void OnPlatformInitializationComplete()
        {
            // Clears to black before content loads, so the screen is blank until the splash is
            // set.
            Platform.Instance.GraphicsDevice.Clear(Color.Black);

            // The core system is built on this database and Dispose unloads both, so the database
            // must exist before anything loads content.
            ContentDatabase = new ContentDatabase("GameContent");
            sunBurnCoreSystem = new SunBurnCoreSystem(ContentDatabase);

            // Loading-screen art is set statically here, before the splash finishes and the
            // loading screen is shown.
            LoadingScreen.loadingScreenBackground = ScreenManager.menuBG;
            LoadingScreen.loadingText = Instance.ContentDatabase.Load<Texture2D>("loading-text");

            Platform.Instance.SetGameScreen(splashScreenGameScreen);
        }

        public virtual void StartLoadingThread()
        {
        }

        public virtual void LoadingThreadEnded()
        {
        }

        /// <summary>
        /// Steps run in a fixed order, updating loadingStatus between stages: audio, then shared
        /// assets, then screens. mainGameScreen.LoadContent runs only after AssetLibrary has loaded
        /// and ScreenConstants is initialized.
        /// </summary>
        protected virtual void LoadContent()
        {
            mainGameScreen = new MainGameScreen();

            //load context menu audio assets
            UI_InputManager.Initialize();

            Instance.loadingScreen.loadingStatus = "Initializing Audio System";
            Instance.GameAudio = new GameAudio();
            Instance.GameAudio.Init();
            Instance.AudioManager = new GameLibrary.Axe.Audio.AudioManager(ContentDatabase);
            GameLibrary.Axe.Audio.AudioManager.Load(GameAudio.ContextMenu);
            GameLibrary.Axe.Audio.AudioManager.Load(GameAudio.ContextPlayer);
            Instance.MusicManager = new MusicManager();
            Instance.MusicManager.LoadContent(ContentDatabase);
            MusicManager.Play();

            Instance.loadingScreen.loadingStatus = "Loading Assets";
            AssetLibrary.LoadContent(ContentDatabase);

            screenManager = new ScreenManager();
            mainMenuScreen = new MainMenuScreen();
            ScreenConstants.Init(screenManager);
            mainGameScreen.LoadContent();
            
            //load in the classic menu
            screenManager.AddScreen(mainMenuScreen);
            screenManager.LoadContent();

            Instance.loadingScreen.loadingStatus = "Initializing Physics System";
            // The game screen is shown briefly, around the threadSleep hook, before control passes
            // to the screen manager; threadSleep does nothing here unless overridden.
            Platform.Instance.SetGameScreen(mainGameScreen);

            threadSleep();

            Platform.Instance.SetGameScreen(screenManager);
            LoadingThreadEnded();
        }

        protected virtual void OnSplashScreenDisplayCompleteEvent(GameScreen sender)
        {
            // Fonts load here, after the splash, so the loading screen is active before
            // StartLoadingThread, which does nothing unless overridden.
            Platform.Instance.SetGameScreen(loadingScreen);
            Fonts.LoadContent(ContentDatabase);
            StartLoadingThread();
        }

        public void StartOfflineGame()
        {
            OnlineGame = false;
            mainGameScreen.render = true;
            Platform.Instance.SetGameScreen(mainGameScreen);
            randomSeed();
            mainGameScreen.Reset();
            Instance.MusicManager.Stop();
        }

        public void StartOnlineGame(bool hosting)
        {
            OnlineGame = true;
            // Only the host draws a seed; a joining client keeps the current RandomSeed.
            if (hosting)
            {
                randomSeed();
            }
            // A new PlayerSessionManager is made for each game; UpdateNetwork drives it only while
            // OnlineGame is true.
            psm = new PlayerSessionManager(hosting);
            mainGameScreen.render = true;
            Platform.Instance.SetGameScreen(mainGameScreen);
            mainGameScreen.Reset();
            Instance.MusicManager.Stop();
        }

        /// <summary>
        /// Safe to call when no session exists; networkSession is always null afterwards. Leaving a
        /// session leaves only the local player in players.
        /// </summary>
        public void endSession()
        {
            if (networkSession != null)
            {
                networkSession.Dispose();
                players.Clear();
                // Re-adds the local player under its gamertag; player must be non-null whenever a
                // session exists.
                players[player.gamer.Gamertag] = player;
            }
            networkSession = null;
        }

        public override void Dispose()
        {
            sunBurnCoreSystem.Unload();
            ContentDatabase.Unload();
        }

        public virtual void OnPlayerStartPressComplete(Microsoft.Xna.Framework.PlayerIndex playerIndex)
        {
            // The pressing player is marked local and becomes controllingPlayer, the player whose
            // sign-out resets to the start screen.
            player.isRemote = false;

            UI_InputManager.controllingPlayer = playerIndex;
            mainGameScreen.OnPlayerInitialized((int)playerIndex);
        }

        public void ResetToMainMenu()
        {
            endSession();
            // endSession runs first, so the session is gone before the menu reappears; the same
            // mainMenuScreen object is reused.
            Instance.screenManager.RemoveAllScreens();
            Instance.screenManager.AddScreen(mainMenuScreen);
            Platform.Instance.SetGameScreen(screenManager);
        }

        public virtual Player CreatePlayer()
        {
            return new Player();
        }

        public virtual void threadSleep()
        {
        }




        public void ResetToStartScreen()
        {

            endSession();
            // Unlike ResetToMainMenu, this puts the menu back in its PressStart state, so it opens
            // there.
            Platform.Instance.SetGameScreen(screenManager);
            screenManager.RemoveAllScreens();
            mainMenuScreen.mainMenuState = MainMenuState.PressStart;
            screenManager.AddScreen(mainMenuScreen);
        }

        /// <summary>
        /// Pumps the session, if there is one, and then the session manager, but only for online
        /// games that have one; offline games do nothing here.
        /// </summary>
        public void UpdateNetwork(GameTime gameTime)
        {
            if (networkSession != null)
            {
                networkSession.Update();
            }

            if (OnlineGame && psm!=null)
            {
                psm.Update(gameTime);
            }
        }

        #endregion Platform Events

        #region Abstract Methods

        /// <summary>
        /// Each concrete program supplies its own preferences and scene setup.
        /// </summary>
        public abstract SystemPreferences GetSystemPreferences();
        public abstract void OnInitializeSceneInterface(SceneInterface sceneInterface);

        #endregion Abstract Methods
    }
}
