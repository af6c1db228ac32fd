using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using AvatarHollow_Xbox360Release;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Driver.Xna;
using BraveTo.SunBurn.Framework.Graphics;
using GameLibrary;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xbox360;
using Xunit;

// The game keeps one program and much static state per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AvatarHollow.Tests
{
    /// <summary>
    /// The engine's XNA platform without a window: the test steps the frames the MonoGame loop
    /// would run, and records an exit request instead of closing a window. Xbox LIVE callbacks
    /// run only where a test pumps them: with no window the gamer picture can't be decoded, and
    /// that failure sends the game back to the start screen.
    /// </summary>
    public class HeadlessPlatform : XNAPlatform
    {
        public bool ExitRequested;

        public HeadlessPlatform() : base(GraphicsProfile.Any) { }

        public void Start(Program startedProgram)
        {
            program = startedProgram;
            startedProgram.OnPreparePresentationParameters(new PresentationParameters());
            startedProgram.OnPlatformInitializationComplete();
        }

        public void Frame(double seconds = 1.0 / 60)
        {
            var gameTime = new GameTime(TimeSpan.FromSeconds(seconds));
            UpdateScreen(gameTime);
            DrawScreen(gameTime);
        }

        protected override void Exit()
        {
            ExitRequested = true;
        }
    }

    /// <summary>
    /// The Xbox program, started once for all tests the way Main starts it: splash, loading
    /// thread, intro logo, press start.
    /// </summary>
    internal static class Game
    {
        public static readonly HeadlessPlatform Platform = new HeadlessPlatform();
        public static readonly Xbox360Program Program = new Xbox360Program();
        public static readonly string Gamertag = Environment.UserName;

        static Game()
        {
            Platform.Start(Program);
            GamerServicesDispatcher.Update(); // signs in the local profile
            Platform.Frame(2.5); // the splash shows for two seconds
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (!(Program.mainGameScreen?.enemyManager is AvatarEnemyManager))
            {
                Assert.True(DateTime.Now < deadline, "the loading thread did not end");
                Platform.Frame();
                Thread.Sleep(5);
            }
            Platform.Frame();
        }

        public static MainMenuScreen Menu
        {
            get { return Program.screenManager.GetScreens().OfType<MainMenuScreen>().Single(); }
        }

        public static Player Player
        {
            get { return Program.player; }
        }

        /// <summary>
        /// Holds the keys down for one frame, then lets them go for one frame.
        /// </summary>
        public static void Press(params Keys[] keys)
        {
            SetKeys(keys);
            Platform.Frame();
            SetKeys();
            Platform.Frame();
        }

        public static void SetKeys(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { keys.ToList() });
        }

        /// <summary>
        /// Back to the main menu, past the intro logo and press start, with the selection on the
        /// first entry.
        /// </summary>
        public static MainMenuScreen ToMainMenu()
        {
            Program.ResetToMainMenu();
            Platform.Frame();
            if (Menu.mainMenuState == MainMenuState.DWLogo)
                Platform.Frame(6); // the intro logo
            if (Menu.mainMenuState == MainMenuState.PressStart)
                Press(Keys.Enter);
            while (Menu.MenuEntries.IndexOf(SelectedEntry()) != 0)
                Press(Keys.Up);
            Platform.ExitRequested = false;
            return Menu;
        }

        /// <summary>
        /// The screen on top of the screen manager's stack.
        /// </summary>
        public static UIScreen Top
        {
            get { return Program.screenManager.GetScreens().Last(); }
        }

        /// <summary>
        /// The entry a menu (the main menu unless given) draws as selected.
        /// </summary>
        public static MenuEntry SelectedEntry(MenuScreen menu = null)
        {
            menu = menu ?? Menu;
            FieldInfo field = typeof(MenuScreen).GetField("selectedEntry", BindingFlags.Instance | BindingFlags.NonPublic);
            return menu.MenuEntries[(int)field.GetValue(menu)];
        }

        /// <summary>
        /// Moves the selection of the top menu down to the entry and presses Ok.
        /// </summary>
        public static void Choose(string entry)
        {
            var menu = (MenuScreen)Top;
            while (SelectedEntry(menu).Text != entry)
                Press(Keys.Down);
            Press(Keys.Enter);
        }

        /// <summary>
        /// An offline game started from the main menu, the player on the ground, at rest and with
        /// no animation running.
        /// </summary>
        public static Player StartOffline()
        {
            ToMainMenu();
            Press(Keys.Enter);
            Player.reset();
            Player.Position = new BraveTo.SunBurn.Framework.Primitives.Vector3(0, 0, 0);
            Player.Yaw = 0;
            Player.Pitch = 0;
            Player.Update(new GameTime(TimeSpan.FromSeconds(1.0 / 60)));
            return Player;
        }
    }
}
