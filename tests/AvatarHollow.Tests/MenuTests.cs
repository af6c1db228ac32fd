/*
 * Drives the menu screens through the Game test helpers, which press keys, choose entries by their
 * text, and expose the top screen, the selected entry and the audio being played. The tests share
 * one program reached through Game, so any change to its gamers, privileges, activity flag or
 * console output is undone in a finally block. That way later tests still start from the signed-in
 * local gamer. They rely on the game starting in trial mode, which the online and purchase tests
 * depend on.
 */
using System;
using System.IO;
using System.Linq;
using GameLibrary;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using PlayerIndex = Microsoft.Xna.Framework.PlayerIndex;

namespace AvatarHollow.Tests
{
    public class MenuTests
    {
        [Fact]
        public void MainMenuMovesWrapsBothWaysWithSoundAndOkSelects()
        {
            MainMenuScreen menu = Game.ToMainMenu();
            // The online entry's text ends in a space, so every lookup by text below passes it
            // with that space.
            Assert.Equal(new[] { "Offline Game", "Online Game ", "Options", "Credits", "Quit" }, menu.MenuEntries.Select(e => e.Text));

            // Up from the first entry wraps to the last one, and the move plays MenuMove with the
            // Menu flags.
            Game.Press(Keys.Up);
            Assert.Equal("Quit", Game.SelectedEntry().Text);
            Assert.Contains(Game.Program.AudioManager.Playing, i => i.Audio == GameAudio.MenuMove && i.Flags == GameAudio.Menu);
            // Down from the last entry wraps back to the first.
            Game.Press(Keys.Down);
            Assert.Equal("Offline Game", Game.SelectedEntry().Text);
            // Right also steps to the next entry.
            Game.Press(Keys.Right);
            Assert.Equal("Online Game ", Game.SelectedEntry().Text);

            // An inactive game offers no screen its input.
            Game.Program.GameIsActive = false;
            try
            {
                // While the game is inactive the key press is ignored, so the selection stays on
                // the online entry.
                Game.Press(Keys.Down);
                Assert.Equal("Online Game ", Game.SelectedEntry().Text);
            }
            finally
            {
                // The flag is restored in finally so that a failed assertion cannot leave later
                // tests with a game that ignores input.
                Game.Program.GameIsActive = true;
            }

            Game.Choose("Credits");
            Assert.IsType<CreditScreen>(Game.Top);
            Assert.Contains(Game.Program.AudioManager.Playing, i => i.Audio == GameAudio.MenuSelect);
        }

        [Fact]
        public void PressStartWithoutASignedInProfileShowsTheSignInPopup()
        {
            Game.ToMainMenu();
            // The gamer is kept so it can be put back, because clearing the dictionary leaves the
            // start screen with no signed-in profile.
            SignedInGamer gamer = Game.Program.gamers[Game.Gamertag];
            Game.Program.ResetToStartScreen();
            Game.Program.gamers.Clear();
            try
            {
                Game.Press(Keys.Enter);
                Assert.Same(ScreenConstants.screenMap[Screens.GamerRequiredOkScreen], Game.Top);
                // The popup is shown on top while the menu stays in its PressStart state.
                Assert.Equal(MainMenuState.PressStart, Game.Menu.mainMenuState);
            }
            finally
            {
                Game.Program.gamers[Game.Gamertag] = gamer;
            }
        }

        [Fact]
        public void AProfileThatCannotBeLoadedSendsTheGameBackToTheStartScreen()
        {
            Game.ToMainMenu();
            // Without a window the gamer picture can't be decoded.
            GamerServicesDispatcher.Update();
            // Processing the profile load sends the menu back to PressStart, yet the local player
            // keeps its avatar renderer.
            Assert.Equal(MainMenuState.PressStart, Game.Menu.mainMenuState);
            Assert.NotNull(Game.Player.avatarRenderer);
        }

        [Fact]
        public void CreditsCloseOnOkBackOrTheLeftTrigger()
        {
            Game.ToMainMenu();
            Game.Choose("Credits");
            Game.Press(Keys.Escape);
            Assert.IsType<MainMenuScreen>(Game.Top);

            Game.Choose("Credits");
            Game.Press(Keys.Enter);
            Assert.IsType<MainMenuScreen>(Game.Top);

            Game.Choose("Credits");
            // The previous state has nothing pressed and the current one has the left trigger
            // fully pulled and held as a button, so the trigger goes from released to pressed
            // between the two. HandleInput is then called directly on the top screen.
            UI_InputManager.previousGamePadState = new GamePadState();
            UI_InputManager.currentGamePadState = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(1, 0),
                new GamePadButtons(Buttons.LeftTrigger), new GamePadDPad());
            Game.Top.HandleInput();
            Assert.IsType<MainMenuScreen>(Game.Top);
        }

        [Fact]
        public void OptionsStepTheMusicVolumeAndOpenTheControls()
        {
            Game.ToMainMenu();
            MusicManager music = Game.Program.MusicManager;
            // Starting at step 9, the first Enter raises it to 10 with volume 0.5, and the second
            // wraps it to 0 with volume 0. The entry text follows the step.
            music.Step = 9;
            Game.Choose("Options");
            Assert.IsType<GlobalOptionsScreen>(Game.Top);

            Game.Press(Keys.Enter);
            Assert.Equal(10, music.Step);
            Assert.Equal(0.5f, MusicManager.LLSMusicInstance.Volume, 3);
            Game.Press(Keys.Enter);
            Assert.Equal(0, music.Step);
            Assert.Equal(0f, MusicManager.LLSMusicInstance.Volume);
            Assert.Equal("Music Volume: 0", ((MenuScreen)Game.Top).MenuEntries[0].Text);

            // The second options entry opens the shared Controls screen, and the next two presses
            // return to the main menu.
            Game.Press(Keys.Down);
            Game.Press(Keys.Enter);
            Assert.Same(ScreenConstants.screenMap[Screens.Controls], Game.Top);
            Game.Press(Keys.Enter);
            Game.Press(Keys.Escape);
            Assert.IsType<MainMenuScreen>(Game.Top);
        }

        [Fact]
        public void OnlineGameInTrialIsRestricted()
        {
            Game.ToMainMenu();
            // In trial mode, choosing online play shows the restriction popup, and Enter dismisses
            // it.
            Game.Choose("Online Game ");
            Assert.Same(ScreenConstants.screenMap[Screens.DemoOnlinePlayRestricted], Game.Top);
            Game.Press(Keys.Enter);
            Assert.IsType<MainMenuScreen>(Game.Top);
        }

        [Fact]
        public void YInTrialShowsTheMarketplaceOrSaysTheProfileMayNotBuy()
        {
            Game.ToMainMenu();
            // The marketplace path only writes to the console, so output is captured in a
            // StringWriter and the original writer is restored in finally.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Game.Press(Keys.Y);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("marketplace", output.ToString());
            Assert.True(Guide.IsTrialMode);

            // The privileges object is changed in place on the shared gamer. With purchases
            // disallowed, Y shows the no-rights popup instead.
            GamerPrivileges privileges = Game.Program.gamers[Game.Gamertag].Privileges;
            privileges.AllowPurchaseContent = false;
            try
            {
                Game.Press(Keys.Y);
                Assert.Same(ScreenConstants.screenMap[Screens.DemoNoRightsToBuy], Game.Top);
            }
            finally
            {
                privileges.AllowPurchaseContent = true;
            }
        }

        [Fact]
        public void OnlyTheControllingProfileSigningOutReturnsToPressStart()
        {
            Game.ToMainMenu();
            SignedInGamer gamer = Game.Program.gamers[Game.Gamertag];
            // A second gamer on player two is added. Signing it out only removes it from the
            // dictionary, while signing out the controlling gamer also returns the menu to
            // PressStart.
            var other = new SignedInGamer("Other", PlayerIndex.Two);
            Game.Program.gamers[other.Gamertag] = other;
            try
            {
                GamerServicesDispatcher.SignOut(other);
                Assert.Equal(MainMenuState.MainMenu, Game.Menu.mainMenuState);
                Assert.False(Game.Program.gamers.ContainsKey(other.Gamertag));

                GamerServicesDispatcher.SignOut(gamer);
                Assert.Equal(MainMenuState.PressStart, Game.Menu.mainMenuState);
                Assert.False(Game.Program.gamers.ContainsKey(Game.Gamertag));
            }
            finally
            {
                Game.Program.gamers.Remove(other.Gamertag);
                Game.Program.gamers[Game.Gamertag] = gamer;
            }
        }

        [Fact]
        public void QuitEndsTheGameLoop()
        {
            Game.ToMainMenu();
            // Choosing Quit sets the platform's exit request.
            Game.Choose("Quit");
            Assert.True(Game.Platform.ExitRequested);
        }
    }
}
