/*
 * Tests online play by driving the program through its menus while a second NetworkSession in the
 * same process, tagged "Remote", joins or hosts the other side. Helpers write packets in the
 * layout the program reads, drain the packets the program sent, and reach private fields of the
 * platform, join screen and popups by reflection. Time passes only through Platform.Frame calls
 * with explicit durations, so send intervals, tweens and list refreshes are driven by the counts
 * and lengths of frames. Every test ends in Cleanup or restores static values such as the game
 * mode and seed, because the program reached through Game is shared across tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BraveTo.SunBurn.Framework.Core;
using GameLibrary;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;
using PlayerIndex = Microsoft.Xna.Framework.PlayerIndex;
using XnaVector3 = Microsoft.Xna.Framework.Vector3;

namespace AvatarHollow.Tests
{
    /// <summary>
    /// The online jobs: the program hosts or joins through its menus, and a second peer in the
    /// same process ("Remote") plays the other side of the session.
    /// </summary>
    public class NetworkTests
    {
        private const string RemoteTag = "Remote";

        private static GameScreen ShownScreen
        {
            // Reads the platform's private screen field, which can differ from the screen
            // manager's top screen. The host and join tests use it to confirm the game screen is
            // the one now held.
            get { return (GameScreen)typeof(Platform).GetField("screen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.Platform); }
        }

        private static List<string> Notices
        {
            // Turns each notification on the main game screen into its message text, so tests can
            // look for join, leave and fall notices.
            get { return Game.Program.mainGameScreen.notifications.notifications.Select(n => n.message.ToString()).ToList(); }
        }

        /// <summary>
        /// The full version's main menu, then "Online Game".
        /// </summary>
        private static void OpenOnlineGame()
        {
            Game.ToMainMenu();
            Guide.SimulateTrialMode = false;
            Game.Choose("Online Game ");
        }

        private static void Frames(int count, double seconds = 1.0 / 60)
        {
            for (int i = 0; i < count; i++)
                Game.Platform.Frame(seconds);
        }

        private static List<ListItem> SessionList()
        {
            // Single fails the test unless exactly one join screen is open. The session list is
            // read from its private field.
            JoinGameScreen screen = Game.Program.screenManager.GetScreens().OfType<JoinGameScreen>().Single();
            var list = (ListSelect)typeof(JoinGameScreen).GetField("sessionSelect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
            return list.Items;
        }

        private static string Message(UIScreen popup)
        {
            return (string)typeof(OkScreen).GetField("message", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Assert.IsType<OkScreen>(popup));
        }

        /// <summary>
        /// "Host Game" through the menus, then the remote peer joins and a frame raises its events.
        /// </summary>
        private static NetworkSession HostWithRemote()
        {
            OpenOnlineGame();
            Game.Choose("Host Game");
            Game.Program.mainGameScreen.notifications.notifications.Clear();
            // The search runs as a separate gamer on player two. Single with the host filter fails
            // unless exactly one session hosted by the local gamer is found.
            AvailableNetworkSession found = NetworkSession.Find(NetworkSessionType.PlayerMatch, new[] { new SignedInGamer(RemoteTag, PlayerIndex.Two) }, null)
                .Single(s => s.HostGamertag == Game.Gamertag);
            NetworkSession remote = NetworkSession.Join(found);
            Game.Platform.Frame();
            return remote;
        }

        private static NetworkSession HostAsRemote(int? mode, int? seed, string gamertag = RemoteTag)
        {
            var props = new NetworkSessionProperties();
            // Slot 0 holds the game mode and slot 1 the seed, matching what the host test reads
            // back. Passing null leaves a slot unset, which the last test uses.
            props[0] = mode;
            props[1] = seed;
            // The remote hosts a player match for up to 16 gamers with no private slots.
            return NetworkSession.Create(NetworkSessionType.PlayerMatch, new[] { new SignedInGamer(gamertag, PlayerIndex.Two) }, 16, 0, props);
        }

        private static void Send(NetworkSession remote, params byte[] bytes)
        {
            var writer = new PacketWriter();
            foreach (byte b in bytes)
                writer.Write(b);
            // Raw bytes go out reliable and in order, so control messages such as avatar requests
            // and frags are not lost.
            remote.LocalGamers[0].SendData(writer, SendDataOptions.ReliableInOrder);
        }

        private static void SendTransform(NetworkSession remote, XnaVector3 position, bool fragged, AnimationType animation = AnimationType.Idle, float yaw = 1.5f)
        {
            var writer = new PacketWriter();
            writer.Write((byte)GAME_NETMESSAGE.TRANSFORM);
            writer.Write(yaw);
            writer.Write(0f);                     // pitch
            writer.Write(position);
            writer.Write(XnaVector3.Zero);        // velocity
            writer.Write(fragged);
            writer.Write(fragged ? 0 : 100);      // health
            writer.Write((byte)ItemTypes.Pistol);
            writer.Write((byte)animation);
            // Transforms use in-order delivery without the reliable flag, like a stream of
            // position updates.
            remote.LocalGamers[0].SendData(writer, SendDataOptions.InOrder);
        }

        /// <summary>
        /// The packets the program sent to the remote peer since the last call, each read past its
        /// type byte.
        /// </summary>
        private static List<(byte Type, PacketReader Reader)> Received(NetworkSession remote)
        {
            var packets = new List<(byte, PacketReader)>();
            LocalNetworkGamer gamer = remote.LocalGamers[0];
            // Every waiting packet is read, so a call also empties the queue. Tests call this once
            // before a measurement to throw away what came earlier.
            while (gamer.IsDataAvailable)
            {
                var reader = new PacketReader();
                gamer.ReceiveData(reader, out NetworkGamer sender);
                // Only packets from the local gamer are kept. The type byte is read here, so each
                // reader is left at the start of the payload.
                if (sender.Gamertag == Game.Gamertag)
                    packets.Add((reader.ReadByte(), reader));
            }
            return packets;
        }

        /// <summary>
        /// Ends every session and puts the program back to the trial's main menu with only the
        /// local player.
        /// </summary>
        private static void Cleanup(params NetworkSession[] remotes)
        {
            // The null-conditional lets tests pass sessions that were never created or were
            // already disposed.
            foreach (NetworkSession remote in remotes)
                remote?.Dispose();
            Game.Program.endSession();
            Game.Program.OnlineGame = false;
            Guide.SimulateTrialMode = true;
            Game.ToMainMenu();
        }

        // ---------------------------------------------------------------- 16 Online game

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnlineGameOpensTheMultiplayerScreenOrAsksForGold(bool allowOnline)
        {
            // The privileges belong to the shared local gamer and are changed in place, so finally
            // sets online sessions back to allowed.
            GamerPrivileges privileges = Game.Program.gamers[Game.Gamertag].Privileges;
            try
            {
                privileges.AllowOnlineSessions = allowOnline;
                OpenOnlineGame();
                if (allowOnline)
                    Assert.Equal(new[] { "Host Game", "Join Game", "Back" }, Assert.IsType<MultiPlayerSelectScreen>(Game.Top).MenuEntries.Select(e => e.Text));
                else
                    Assert.Same(ScreenConstants.screenMap[Screens.XBoxLiveRequired], Game.Top);
            }
            finally
            {
                privileges.AllowOnlineSessions = true;
                Cleanup();
            }
        }

        // ---------------------------------------------------------------- 17 Host

        [Fact]
        public void HostGamePublishesModeAndSeedSendsTheTransformAndAddsAJoiner()
        {
            NetworkSession remote = null;
            try
            {
                remote = HostWithRemote();
                // Hosting switches the program to online play and shows the main game screen. The
                // session properties carry the current mode and seed, so a joiner can rebuild the
                // same game.
                Assert.True(Game.Program.OnlineGame);
                Assert.Same(Game.Program.mainGameScreen, ShownScreen);
                Assert.Equal(BaseGameProgram.NOMADS_ENABLED, remote.SessionProperties[0]);
                Assert.Equal(BaseGameProgram.RandomSeed, remote.SessionProperties[1]);

                // The frame run inside HostWithRemote added the joiner as a player and posted its
                // join notice.
                Assert.True(Game.Program.players.ContainsKey(RemoteTag));
                Assert.Contains(RemoteTag + " has joined!", Notices);

                Received(remote);
                // Sixty frames of a sixtieth of a second make the one second in the comment. The
                // transform count is checked against a range rather than an exact number.
                Frames(60); // one second
                var transforms = Received(remote).Where(p => p.Type == (byte)GAME_NETMESSAGE.TRANSFORM).ToList();
                Assert.InRange(transforms.Count, 8, 10);
                PacketReader reader = transforms.Last().Reader;
                // The last transform's fields are compared in write order: yaw, pitch, then
                // position X and Z.
                Assert.Equal(Game.Player.Yaw, reader.ReadSingle());
                Assert.Equal(Game.Player.Pitch, reader.ReadSingle());
                XnaVector3 position = reader.ReadVector3();
                Assert.Equal(Game.Player.Position.X, position.X);
                Assert.Equal(Game.Player.Position.Z, position.Z);
            }
            finally
            {
                Cleanup(remote);
            }
        }

        [Fact]
        public void RemoteTransformsMoveTheirPlayerFireItsShotsAndAFraggedFlagMakesItFaint()
        {
            NetworkSession remote = null;
            try
            {
                remote = HostWithRemote();
                Player other = Game.Program.players[RemoteTag];
                // A player created for a joiner is marked remote, so its state comes from the
                // transforms sent here.
                Assert.True(other.isRemote);

                SendTransform(remote, new XnaVector3(10, 2, 20), false);
                // One frame reads the transform and applies its position, yaw, item and animation.
                Game.Platform.Frame();
                Assert.Equal(10, other.Position.X);
                Assert.Equal(2, other.Position.Y);
                Assert.Equal(20, other.Position.Z);
                Assert.Equal(1.5f, other.Yaw);
                Assert.Equal(ItemTypes.Pistol, other.currentItem);
                Assert.Equal(AnimationType.Idle, other.currentAnimationType);
                Assert.False(other.fragged);

                // The shot starts inside its shooter's box and, turned this way, still touches it
                // after its first step; it flies on all the same. A joiner fires once its faint
                // tween, running from the join, has ended, and a shot takes its first step in the
                // frame after the one that fires it.
                SendTransform(remote, new XnaVector3(10, 2, 20), false, AnimationType.Idle, 2.4f);
                Game.Platform.Frame(5);
                List<Projectile> projectiles = Game.Program.mainGameScreen.projectileManager.projectileList;
                // The count is taken before the shooting transform, so only projectiles created
                // afterwards are inspected.
                int count = projectiles.Count;
                SendTransform(remote, new XnaVector3(10, 2, 20), false, AnimationType.ShootPistol, 2.4f);
                Game.Platform.Frame();
                Game.Platform.Frame();
                Projectile shot = Assert.Single(projectiles.Skip(count));
                // The shot belongs to the remote player, and it has not completed after its first
                // step.
                Assert.Equal(other.id, shot.playerId);
                Assert.False(shot.IsCompleted);

                SendTransform(remote, new XnaVector3(10, 2, 20), true);
                // A transform with the fragged flag sets health to 0 and switches the remote
                // player to the faint animation.
                Game.Platform.Frame();
                Assert.True(other.fragged);
                Assert.Equal(0, other.health);
                Assert.Equal(AnimationType.Faint, other.currentAnimationType);
            }
            finally
            {
                Cleanup(remote);
            }
        }

        [Fact]
        public void AvatarsAreRequestedAndAnswered()
        {
            NetworkSession remote = null;
            AvatarDescription own = Game.Player.avatarDescription;
            try
            {
                // A description of the expected length filled with 7s replaces the local one, so
                // the answer can be told apart from any default. The original is put back in
                // finally.
                Game.Player.avatarDescription = new AvatarDescription(Enumerable.Repeat((byte)7, Constants.AVATAR_DESCRIPTION_LENGTH).ToArray());
                remote = HostWithRemote();
                Received(remote);
                // The remote asks for the host's avatar, and eight frames give the program time to
                // send both its request and its answer.
                Send(remote, (byte)SYSTEM_NETMESSAGE.REQUEST_AVATAR);
                Frames(8);

                var packets = Received(remote);
                // The joiner has no avatar yet, so the host asks for it ...
                Assert.Contains(packets, p => p.Type == (byte)SYSTEM_NETMESSAGE.REQUEST_AVATAR);
                // The host marks the joiner as asked, which records that its avatar request has
                // gone out.
                Assert.True(Game.Program.players[RemoteTag].avatarRequested);
                // ... and it answers the joiner's request with its own description.
                PacketReader answer = Assert.Single(packets, p => p.Type == (byte)SYSTEM_NETMESSAGE.AVATAR_RESPONSE).Reader;
                // The read asks for one byte past the description, so the comparison fails if the
                // answer carries anything after it.
                Assert.Equal(Game.Player.avatarDescription.Description, answer.ReadBytes(1022)); // 1021 bytes, nothing after

                var writer = new PacketWriter();
                writer.Write((byte)SYSTEM_NETMESSAGE.AVATAR_RESPONSE);
                writer.Write(new byte[Constants.AVATAR_DESCRIPTION_LENGTH]);
                remote.LocalGamers[0].SendData(writer, SendDataOptions.ReliableInOrder);
                // One frame reads the joiner's response, after which the remote player has a valid
                // description and a renderer.
                Game.Platform.Frame();
                Player other = Game.Program.players[RemoteTag];
                Assert.True(other.avatarDescription.IsValid);
                Assert.NotNull(other.avatarRenderer);
            }
            finally
            {
                Game.Player.avatarDescription = own;
                Cleanup(remote);
            }
        }

        [Fact]
        public void LeavingRemovesThePlayerAndTheHostEndingEndsThePeersSession()
        {
            NetworkSession remote = null, second = null;
            try
            {
                remote = HostWithRemote();
                // Disposing the remote session makes it leave, and one frame later its player and
                // a leave notice are handled.
                remote.Dispose();
                Game.Platform.Frame();
                Assert.False(Game.Program.players.ContainsKey(RemoteTag));
                Assert.Contains(RemoteTag + " has left.", Notices);

                // A new session under the same tag joins the still-hosted session and is added
                // again after the next frame.
                second = NetworkSession.Join(NetworkSession.Find(NetworkSessionType.PlayerMatch, new[] { new SignedInGamer(RemoteTag, PlayerIndex.Two) }, null)
                    .Single(s => s.HostGamertag == Game.Gamertag));
                bool ended = false;
                second.SessionEnded += (s, e) => ended = true;
                Game.Platform.Frame();
                Assert.True(Game.Program.players.ContainsKey(RemoteTag));
                Game.ToMainMenu(); // quitting the online game ends the hosted session
                Assert.Null(Game.Program.networkSession);
                Assert.Equal(new[] { Game.Gamertag }, Game.Program.players.Keys);
                // The peer's own Update has to run before its SessionEnded handler can fire.
                second.Update();
                Assert.True(ended);
            }
            finally
            {
                Cleanup(remote, second);
            }
        }

        // ---------------------------------------------------------------- 12 Notifications online

        [Fact]
        public void FragsTravelBothWays()
        {
            NetworkSession remote = null;
            try
            {
                remote = HostWithRemote();
                // A frag message is just its type byte, and the program reports the remote's fall
                // as a notice.
                Send(remote, (byte)GAME_NETMESSAGE.FRAG);
                Game.Platform.Frame();
                Assert.Contains(RemoteTag + " has fallen!", Notices);

                Received(remote);
                // A hit for the full maximum health kills the local player and queues a FRAG
                // message. The next eight frames send it and empty the queue.
                Game.Player.Hit(Player.MaxHealth);
                Assert.Contains((byte)GAME_NETMESSAGE.FRAG, Game.Program.psm.messages);
                Frames(8);
                Assert.Contains(Received(remote), p => p.Type == (byte)GAME_NETMESSAGE.FRAG);
                Assert.Empty(Game.Program.psm.messages);
                Assert.DoesNotContain(Game.Gamertag + " has fallen!", Notices); // online the peers say it
            }
            finally
            {
                // The player is respawned and reset so later tests do not start with a dead local
                // player.
                Game.Player.spawn();
                Game.Player.reset();
                Cleanup(remote);
            }
        }

        // ---------------------------------------------------------------- 18 Join

        [Fact]
        public void JoinGameListsTheSessionAndJoinsWithTheHostsSeedUntilTheHostLeaves()
        {
            // Joining overwrites the mode with the host's value, so the old value is kept and
            // restored in finally.
            int mode = BaseGameProgram.NOMADS_ENABLED;
            NetworkSession remote = HostAsRemote(0, 987654321);
            try
            {
                OpenOnlineGame();
                Game.Choose("Join Game");
                ListItem item = Assert.Single(SessionList());
                // A list entry shows the host tag, the gamer count and the mode name. Mode 0 is
                // shown as Sparse Ammo.
                Assert.Equal(RemoteTag + "  - 1 Gamers - GameMode: Sparse Ammo", item.Name);

                Game.Press(Keys.Enter);
                Assert.True(Game.Program.OnlineGame);
                Assert.NotNull(Game.Program.networkSession);
                // The joiner takes the host's seed and mode from the session properties.
                Assert.Equal(987654321, BaseGameProgram.RandomSeed);
                Assert.Equal(0, BaseGameProgram.NOMADS_ENABLED);
                Assert.Same(Game.Program.mainGameScreen, ShownScreen);
                Assert.True(Game.Program.players.ContainsKey(RemoteTag));
                Assert.Contains(RemoteTag + " has joined!", Notices);

                // The host closing its session ends the joiner's session, posts the host-ended
                // notice and leaves only the local player.
                remote.Dispose();
                Game.Platform.Frame();
                Assert.Contains("Session ended by Host!", Notices);
                Assert.Null(Game.Program.networkSession);
                Assert.Equal(new[] { Game.Gamertag }, Game.Program.players.Keys);
            }
            finally
            {
                BaseGameProgram.NOMADS_ENABLED = mode;
                Cleanup(remote);
            }
        }

        [Fact]
        public void WithNoSessionTheListSaysSoOkDoesNothingAndItRefreshesEveryTenSecondsKeepingTheSelectionInTheList()
        {
            NetworkSession remote = null, later = null;
            try
            {
                OpenOnlineGame();
                Game.Choose("Join Game");
                // With nothing to join the list holds a single placeholder item. Enter on it keeps
                // the join screen open and stays offline.
                Assert.Equal("No games available.", Assert.Single(SessionList()).Name);
                Game.Press(Keys.Enter);
                Assert.IsType<JoinGameScreen>(Game.Top);
                Assert.False(Game.Program.OnlineGame);

                remote = HostAsRemote(1, 123456789);
                Frames(19, 0.5); // 9.5 s, plus the two frames of the presses
                Assert.Equal("No games available.", Assert.Single(SessionList()).Name);
                // This half-second frame carries the total past ten seconds, so the refresh picks
                // up the new session.
                Game.Platform.Frame(0.5);
                Assert.StartsWith(RemoteTag, Assert.Single(SessionList()).Name);

                // The second session is chosen, then closes before the next refresh: Ok joins the
                // one left.
                later = HostAsRemote(1, 5, "Later");
                // Twenty-one half-second frames span 10.5 seconds, which covers one refresh.
                Frames(21, 0.5);
                Assert.Equal(2, SessionList().Count);
                Game.Press(Keys.Down);
                later.Dispose();
                Frames(21, 0.5);
                Assert.Single(SessionList());
                // After the refresh drops the chosen second session, Enter joins the remaining one
                // and takes its seed.
                Game.Press(Keys.Enter);
                Assert.True(Game.Program.OnlineGame);
                Assert.Equal(123456789, BaseGameProgram.RandomSeed);
            }
            finally
            {
                Cleanup(remote, later);
            }
        }

        [Theory]
        [InlineData("session closed")]
        [InlineData("seed gone")]
        public void AFailedJoinSaysUnableToJoin(string failure)
        {
            int mode = BaseGameProgram.NOMADS_ENABLED;
            NetworkSession remote = HostAsRemote(1, 123456789);
            try
            {
                OpenOnlineGame();
                Game.Choose("Join Game");
                Assert.StartsWith(RemoteTag, Assert.Single(SessionList()).Name);
                // The join is made to fail either by closing the session after it was listed or by
                // clearing its seed property.
                if (failure == "session closed")
                    remote.Dispose();
                else
                    remote.SessionProperties[1] = null;

                Game.Press(Keys.Enter);
                Assert.Equal("Unable to join game.", Message(Game.Top));
                Assert.False(Game.Program.OnlineGame);
                Assert.Null(Game.Program.networkSession);
                // The remote's session still counts only its host, so the failed join did not
                // leave the program's gamer in it.
                if (failure == "seed gone")
                    Assert.Equal(1, Assert.Single(NetworkSession.Find(NetworkSessionType.PlayerMatch, new[] { new SignedInGamer(RemoteTag, PlayerIndex.Two) }, null)).CurrentGamerCount);
            }
            finally
            {
                BaseGameProgram.NOMADS_ENABLED = mode;
                Cleanup(remote);
            }
        }

        [Fact]
        public void ASessionWithoutModeAndSeedTurnsTheListIntoAConnectionProblem()
        {
            // Without a mode and seed the session is listed as a connection problem. Enter on that
            // item does not join.
            NetworkSession remote = HostAsRemote(null, null);
            try
            {
                OpenOnlineGame();
                Game.Choose("Join Game");
                Assert.Equal("Connection Problem - Check Network", Assert.Single(SessionList()).Name);
                Game.Press(Keys.Enter);
                Assert.IsType<JoinGameScreen>(Game.Top);
                Assert.Null(Game.Program.networkSession);
            }
            finally
            {
                Cleanup(remote);
            }
        }
    }
}
