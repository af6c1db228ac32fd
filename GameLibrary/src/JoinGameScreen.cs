/*
 * Lobby screen that lists joinable player-match network sessions, searches again every ten seconds
 * and shows a countdown to the next search. checkSessions fills the ListSelect with one row per
 * session, or a single row keyed NO_SESSION_KEY. HandleInput moves the cursor, joins the selected
 * session on OK, or ends the session and leaves on Back. Joining copies two session properties
 * into BaseGameProgram before starting the online game, and any failure shows an OkScreen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary.Axe.Audio;

using System.Collections.Generic;

namespace GameLibrary
{
    class JoinGameScreen : UIScreen
    {
        ListSelect sessionSelect;
        OkScreen messageScreen;

        /// <summary>
        /// Rows with this key carry no session, and OK on such a row does nothing.
        /// </summary>
        string NO_SESSION_KEY = "no_sessions";
        /// <summary>
        /// Time between searches in milliseconds: 10000 ms matches the ten seconds promised in the
        /// placeholder text.
        /// </summary>
        float pingTime = 10000;
        float pingTimeCount = 0;

        Vector2 aBtnPosition = new Vector2(330, 600);
        Vector2 joinTxtPosition = new Vector2(400, 590);
        Vector2 bBtnPosition = new Vector2(700, 600);
        Vector2 backTxtPosition = new Vector2(770, 590);
        Vector2 timerPosition = new Vector2(250, 615);
        Vector2 timerTimePosition = new Vector2(380, 615);

        Vector2 specialPosition = new Vector2(940, 556);
        Vector2 yPosition = new Vector2(700, 540);

        string specialString = "";

        public JoinGameScreen()
        {
            sessionSelect = new ListSelect(5, 1020, new Vector2(160, 320));
            sessionSelect.LoadContent();
            // The first search runs right away, so the list has rows before the timer first fires.
            checkSessions();

        }

        public override void HandleInput()
        {
            // Up input is passed to the list as TransitionDirection.Down, and down input as Up.
            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorUp))
            {
                sessionSelect.NextItem(TransitionDirection.Down);
            }
            else if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.CursorDown))
            {
                sessionSelect.NextItem(TransitionDirection.Up);
            }

            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Ok))
            {
                ListItem selected = sessionSelect.CurrentItem();
                // Placeholder rows never get an AvailableNetworkSession, so they are filtered out
                // before joining.
                if (!selected.Key.Equals(NO_SESSION_KEY))
                {
                    AudioManager.Play(GameAudio.MenuSelect);
                    JoinSession(selected);
                }


            }

            if (UI_InputManager.IsActionTriggered(UI_InputManager.Action.Back))
            {
                AudioManager.Play(GameAudio.MenuMove);
                // Back ends any current session before the screen closes.
                BaseGameProgram.Instance.endSession();
                ExitScreen();

            }


        }
        private void JoinSession(ListItem selected)
        {

            try
            {
                // The join happens first. Slot 0, which checkSessions uses as the game mode index,
                // goes to NOMADS_ENABLED, and slot 1 goes to RandomSeed.
                BaseGameProgram.Instance.networkSession = NetworkSession.Join(selected.AvailableNetworkSession);
                BaseGameProgram.NOMADS_ENABLED = (int)selected.AvailableNetworkSession.SessionProperties[0];
                BaseGameProgram.RandomSeed = (int)selected.AvailableNetworkSession.SessionProperties[1];
                BaseGameProgram.Instance.StartOnlineGame(false);
            }
            catch (Exception)
            {
                // Any failure, from the join, a missing property or a bad cast, ends up here,
                // leaves any joined session and turns off OnlineGame.
                messageScreen = new OkScreen("Unable to join game.", Fonts.Orion24, 0);
                BaseGameProgram.Instance.endSession();
                BaseGameProgram.Instance.OnlineGame = false;
                if (!ScreenManager.GetScreens().Contains(messageScreen))
                {
                    ScreenManager.AddScreen(messageScreen);
                }

            }
        }

        /// <summary>
        /// Fills the list with ten placeholder rows, all keyed NO_SESSION_KEY, so none of them can
        /// be joined.
        /// </summary>
        public void listItemTest()
        {
            var si = new List<ListItem>();

            for (var i = 0; i < 10; i += 1)
            {
                var item = new ListItem();
                item.Key = NO_SESSION_KEY;
                item.Name = "No games available.";
                item.SubText = "Session list will refresh every ten seconds...";
                si.Add(item);
            }

            sessionSelect.Items = si;
        }

        public void checkSessions()
        {
            var si = new List<ListItem>();

            try
            {
                var myGamerCollection = new List<SignedInGamer>();

                // The search is made for the signed-in local player alone, looked up by gamertag.
                var me = BaseGameProgram.Instance.gamers[BaseGameProgram.Instance.player.gamer.Gamertag];


                myGamerCollection.Add(me);

                // No search properties are passed, so sessions are not filtered by their
                // properties.
                var availableSessions = NetworkSession.Find(NetworkSessionType.PlayerMatch, myGamerCollection, null);

                // Null or empty results give one placeholder row. Together with the catch, this
                // means the list always has at least one row.
                if (availableSessions == null || availableSessions.Count < 1)
                {
                    var item = new ListItem();
                    item.Key = NO_SESSION_KEY;
                    item.Name = "No games available.";
                    item.SubText = "Session list will refresh every ten seconds...";
                    si.Add(item);

                }
                else
                {
                    foreach (var netSess in availableSessions)
                    {

                        // A missing property, or a slot 0 value with no entry in gameModeLabels,
                        // throws. The catch then adds an error row after any rows already built.
                        var gameMode = (int)netSess.SessionProperties[0];
                        var randomSeed = (int)netSess.SessionProperties[1];

                        ListItem item = new ListItem();
                        // The host gamertag is the key, so the row differs from NO_SESSION_KEY and
                        // OK will try to join it, for example "Host  - 3 Gamers - GameMode:
                        // label".
                        item.Key = netSess.HostGamertag;
                        item.Name = netSess.HostGamertag + "  - " + netSess.CurrentGamerCount + " Gamers - GameMode: " + BaseGameProgram.gameModeLabels[gameMode];
                        item.AvailableNetworkSession = netSess;
                        si.Add(item);

                    }
                }
            }
            catch (Exception) {
                // The error row also uses NO_SESSION_KEY and has no SubText.
                var item = new ListItem();
                item.Key = NO_SESSION_KEY;
                item.Name = "Connection Problem - Check Network";
                si.Add(item);
            }

            // The list is assigned once at the end, so each refresh swaps in the whole list in one
            // step.
            sessionSelect.Items = si;
        }

        public override void Update(BraveTo.SunBurn.Framework.Core.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Frame time adds up until it passes 10000 ms. The count then resets to zero, dropping
            // any excess, and a new search runs.
            pingTimeCount += gameTime.ElapsedGameTime.Milliseconds;
            if (pingTimeCount > pingTime)
            {
                pingTimeCount = 0;
                checkSessions();
            }

                sessionSelect.Update(gameTime);

                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }

        public override void Draw(BraveTo.SunBurn.Framework.Core.GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;
            // Whole seconds left plus one: with 9500 ms counted, 500/1000 truncates to 0 and shows
            // 1; with 2500 counted, 7.5 truncates to 7 and shows 8.
            int countdown = (int)((pingTime - pingTimeCount) / 1000) + 1;
            sessionSelect.Draw(gameTime);

            sb.Begin();
            // Timer labels are drawn twice, a black outline first and then white text over it.
            Fonts.DrawCenteredTextOutline(sb, Fonts.Orion18, "Next Search:", timerPosition, Color.Black, 1, 3.0f);
            Fonts.DrawCenteredText(sb, Fonts.Orion18, "Next Search:", timerPosition, Color.White, 1);
            Fonts.DrawCenteredTextOutline(sb, Fonts.Orion18, countdown + "", timerTimePosition, Color.Black, 1, 3.0f);
            Fonts.DrawCenteredText(sb, Fonts.Orion18, countdown+"", timerTimePosition, Color.White, 1);
            // Join and Back get only the black outline pass.
            Fonts.DrawTextOutline(sb, Fonts.Orion36, "Join", joinTxtPosition, Color.Black, 1, 3.0f);
            Fonts.DrawTextOutline(sb, Fonts.Orion36, "Back", backTxtPosition, Color.Black, 1, 3.0f);
            sb.End();
        }
    }
}
