/*
 * Checks the start-up state the shared Game fixture leaves behind: the last loading status, loaded
 * game content and looping music. Then checks that reaching the main menu assigns the player entry
 * to the signed-in gamertag.
 */
using System.Linq;
using GameLibrary;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarHollow.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsOnTheLoadingThreadShowingItsStatusAndLoopsTheMusic()
        {
            Assert.Equal("Initializing Physics System", Game.Program.loadingScreen.loadingStatus);
            Assert.True(Game.Program.mainGameScreen.contentLoaded);
            Assert.True(MusicManager.LLSMusicInstance.Looped);
        }

        [Fact]
        public void PressStartGivesTheSignedInProfileControl()
        {
            Game.ToMainMenu();
            Assert.Equal(MainMenuState.MainMenu, Game.Menu.mainMenuState);
            // The player is keyed in the players dictionary by the signed-in gamertag.
            Assert.Same(Game.Player, Game.Program.players[Game.Gamertag]);
            Assert.Equal(Game.Gamertag, Game.Player.gamer.Gamertag);
        }
    }
}
