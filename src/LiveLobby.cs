/*
 * Runs the pre-match lobby for a networked session. It mirrors gamer joins and leaves into a
 * LobbyPlayer list and keeps a display list sorted by each gamer's Tag kill count. Gamepad input
 * becomes ready, mute, skip-map vote, gamer card and exit actions. The host owns the map choice,
 * the 30-second countdown and the start packet, and peers learn these through packets whose first
 * byte is an ID, written to the shared Packet.packetWriter and read back at most one per Update.
 * Game start and end arrive as session events, which hand control to a LiveGame and back; Update's
 * closing session.Update call is what raises those events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using EasyStorage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Implements IYesNo so the exit confirmation dialog can call Yes or No back into this lobby.
    /// </summary>
    public class LiveLobby : ILobby, IYesNo
    {
        /// <summary>
        /// Voice-state icons drawn left of each row; Muted takes priority over IsTalking, which
        /// takes priority over CanTalk.
        /// </summary>
        public static Texture2D IsTalking;
        public static Texture2D CanTalk;
        public static Texture2D Muted;
        /// <summary>
        /// One of these is drawn when MapToPlay is 1 or 2; any other value draws no preview.
        /// </summary>
        public static Texture2D Map1Preview, Map2Preview;
        /// <summary>
        /// Exit confirmation dialog, created fresh each time B is released and driven only while
        /// IsShowingAreYouSure is true.
        /// </summary>
        private AreYouSure areYouSure;

        public bool IsGamePlaying { get; set; }

        /// <summary>
        /// Milliseconds left of the post-match pause. While positive, Update skips countdown and
        /// input handling (packets and session.Update still run) and Draw shows the finished game
        /// instead of the lobby.
        /// </summary>
        private int showGameOver;

        private NetworkSession session;
        private Game1 game1;

        /// <summary>
        /// Check mark drawn beside every gamer whose IsReady is set.
        /// </summary>
        public static Texture2D Check;

        /// <summary>
        /// Display order: the session's gamers sorted by kill count, highest first. playerSelected
        /// indexes this list, not players. Empty until the session's first Update raises the
        /// joins, which comes after the lobby is first drawn.
        /// </summary>
        private List<NetworkGamer> gamers = new List<NetworkGamer>();

        /// <summary>
        /// While true, input goes to the confirmation dialog instead of the lobby controls.
        /// </summary>
        private bool IsShowingAreYouSure;

        /// <summary>
        /// One record per gamer, matched by ID, holding the local mute flag; a gamers entry reaches
        /// its record through FindPlayerByID.
        /// </summary>
        public List<LobbyPlayer> players { get; set; }

        /// <summary>
        /// Index of the highlighted row in gamers, though it is clamped against players.Count; it
        /// becomes -1 once players is empty.
        /// </summary>
        private int playerSelected;

        /// <summary>
        /// Set when a match ends with six gamers; it makes the host restart the 30-second countdown
        /// whenever the countdown is at zero.
        /// </summary>
        private bool autoStartCountdown;

        /// <summary>
        /// Count of skip-map X votes received this round; a map change by vote or the end of a
        /// match resets it.
        /// </summary>
        private int xVotes;

        /// <summary>
        /// Per-gamer vote record, used to take back a leaving gamer's vote.
        /// </summary>
        private Votes votes = new Votes();

        /// <summary>
        /// Milliseconds until the stick or D-pad may move the selection again.
        /// </summary>
        private float delay;

        /// <summary>
        /// Seconds shown on the countdown; 0 means no countdown is running and hides the timer.
        /// </summary>
        private byte TimeTillGameStarts;

        /// <summary>
        /// Milliseconds gathered on the host toward the next countdown tick.
        /// </summary>
        private int countdownTickTime;

        /// <summary>
        /// Local vote state; while hasVoted is true, vote is resent to each gamer who joins.
        /// </summary>
        private bool hasVoted;

        private char vote;

        /// <summary>
        /// Map picked by the host with Random.Next(1, 3), whose upper bound is exclusive, so 1 or
        /// 2; 0 until a map packet arrives.
        /// </summary>
        private int MapToPlay;

        /// <summary>
        /// Set once a vote has changed the map; it blocks further X votes and hides the vote text
        /// until the match ends.
        /// </summary>
        private bool NoChange;

        /// <summary>
        /// Linear search for the players index holding this ID; with no match it returns 0, so
        /// callers then read the first entry.
        /// </summary>
        public int FindPlayerByID(int id)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].ID == id)
                {
                    return i;
                }
            }

            return 0;
        }

        private void AddPlayer(string name, int id)
        {
            players.Add(new LobbyPlayer(name, id));
        }

        /// <summary>
        /// Removes the entries whose gamertag and ID both match.
        /// </summary>
        private void RemovePlayer(string name, int id)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].Name == name && players[i].ID == id)
                {
                    players.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Zeroes every gamer's Tag so kill counts start fresh and the (int) casts used for sorting
        /// find an int, then subscribes to the session events.
        /// </summary>
        public LiveLobby(Game1 game1, NetworkSession session)
        {
            for (int i = 0; i < session.AllGamers.Count; i++)
            {
                session.AllGamers[i].Tag = 0;
            }
            
            players = new List<LobbyPlayer>();

            this.game1 = game1;
            this.session = session;

            session.GamerJoined += new EventHandler<GamerJoinedEventArgs>(session_GamerJoined);
            session.GamerLeft += new EventHandler<GamerLeftEventArgs>(session_GamerLeft);
            session.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(session_SessionEnded);
            session.GameStarted += new EventHandler<GameStartedEventArgs>(session_GameStarted);
            session.GameEnded += new EventHandler<GameEndedEventArgs>(session_GameEnded);

            Game1.SetAllGamerPresences(GamerPresenceMode.WaitingInLobby);
        }

        public void Yes(object sender)
        {
            game1.GoToMainMenu();
        }

        public void No(object sender)
        {
            IsShowingAreYouSure = false;
        }

        /// <summary>
        /// Keeps players, the vote tally, the selection and the sorted rows in step when a gamer
        /// leaves.
        /// </summary>
        void session_GamerLeft(object sender, GamerLeftEventArgs e)
        {
            RemovePlayer(e.Gamer.Gamertag, e.Gamer.Id);
            // WithdrawVote only changes xVotes when the leaver's recorded vote was X.
            WithdrawVote(votes[e.Gamer]);

            // With one player left, playerSelected becomes 0; with none, it becomes -1.
            if (playerSelected >= players.Count)
            {
                playerSelected = players.Count - 1;
            }

            gamers = session.AllGamers.ToList().OrderByDescending(gamer => (int)gamer.Tag).ToList();
        }

        /// <summary>
        /// Runs for every announced gamer, local ones included, so the host's own join also passes
        /// through here.
        /// </summary>
        void session_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            AddPlayer(e.Gamer.Gamertag, e.Gamer.Id);
            e.Gamer.Tag = 0;
            // Asks the joiner for its Tag; the PACKETID_TAG reply stores it and re-sorts the rows.
            Packet.packetWriter.Write(Packet.PACKETID_TAGREQUEST);
            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder, e.Gamer);

            // Replays the local vote to the newcomer alone so its tally includes this peer.
            if (hasVoted)
            {
                SendVote(vote, e.Gamer);
            }

            // True only for the host's own announced gamer, so the map is picked at that moment.
            if (e.Gamer.IsHost && e.Gamer.IsLocal)
            {
                MapToPlay = new Random().Next(1, 3);
            }

            // The host tells each joiner the current map, including itself right after the pick
            // above.
            if (session.IsHost)
            {
                Packet.packetWriter.Write(Packet.PACKETID_MAPTOPLAY);
                Packet.packetWriter.Write((byte)MapToPlay);
                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder, e.Gamer);
            }

            // A full session of six starts the host's 30-second countdown.
            if (session.IsHost && session.AllGamers.Count == 6)
            {
                TimeTillGameStarts = 30;
            }

            gamers = session.AllGamers.ToList().OrderByDescending(gamer => (int)gamer.Tag).ToList();
        }

        /// <summary>
        /// Acts only on the host, so a non-host reaching IsEveryoneReady does nothing here.
        /// </summary>
        private void StartGame()
        {
            if (session.IsHost)
            {
                // Start packet layout: ID byte 3, a random Int32, the map byte, the highest
                // roundtrip as a short in milliseconds, then an index byte and Id per gamer.
                Packet.packetWriter.Write((byte)3);
                Packet.packetWriter.Write(new Random().Next());
                Packet.packetWriter.Write((byte)MapToPlay);

                // Per gamer: RoundtripTime's Seconds and Milliseconds parts plus
                // SimulatedLatency.Milliseconds. A 1.25 s roundtrip with no simulated latency
                // gives 250 + 1 * 1000 = 1250; a Minutes part is not counted.
                short highestRoundtrip = 0;

                for (int i = 0; i < session.AllGamers.Count; i++)
                {
                    if ((session.AllGamers[i].RoundtripTime.Milliseconds +
                        session.AllGamers[i].RoundtripTime.Seconds * 1000 + session.AllGamers[i].Session.SimulatedLatency.Milliseconds) > highestRoundtrip)
                    {
                        highestRoundtrip = (short)(session.AllGamers[i].RoundtripTime.Milliseconds +
                            session.AllGamers[i].RoundtripTime.Seconds * 1000 + session.AllGamers[i].Session.SimulatedLatency.Milliseconds);
                    }
                }

                Packet.packetWriter.Write(highestRoundtrip);

                // The index byte is the gamer's position in AllGamers, paired with its Id.
                for (byte i = 0; i < session.AllGamers.Count; i++)
                {
                    Packet.packetWriter.Write(i);
                    Packet.packetWriter.Write(session.AllGamers[i].Id);
                }

                // Zeroing the countdown stops Update from sending more ticks.
                TimeTillGameStarts = 0;

                // Sent with no recipient, so it goes to the session as a whole; session.StartGame
                // then raises GameStarted.
                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder);
                session.StartGame();
            }
        }

        /// <summary>
        /// Hands control to a new LiveGame once the session reports the game has started.
        /// </summary>
        void session_GameStarted(object sender, GameStartedEventArgs e)
        {
            Game1.SetAllGamerPresences(GamerPresenceMode.Multiplayer);

            for (int i = 0; i < session.AllGamers.Count; i++)
            {
                // Tags restart at zero so kills are counted from nothing for the new match.
                session.AllGamers[i].Tag = 0;
            }
            
            Game1.game = new LiveGame(game1, session);
            IsGamePlaying = true;
        }

        /// <summary>
        /// Restores lobby state after a match: it clears the vote round, ends the LiveGame held in
        /// Game1.game, and begins the post-match pause.
        /// </summary>
        void session_GameEnded(object sender, GameEndedEventArgs e)
        {
            Game1.SetAllGamerPresences(GamerPresenceMode.WaitingInLobby);
            IsGamePlaying = false;
            hasVoted = false;
            NoChange = false;
            xVotes = 0;
            autoStartCountdown = false;
            votes.ClearVotes();
            ((LiveGame)Game1.game).EndGame();

            // With six gamers still present, the host's next Update after the pause restarts the
            // 30-second countdown.
            if (session.AllGamers.Count == 6)
            {
                autoStartCountdown = true;
            }

            // The host broadcasts a fresh random map, 1 or 2; MapToPlay itself changes only where
            // a PACKETID_MAPTOPLAY packet is read.
            if (session.IsHost)
            {
                Packet.packetWriter.Write(Packet.PACKETID_MAPTOPLAY);
                Packet.packetWriter.Write((byte)new Random().Next(1, 3));
                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder);
            }

            // Tags now hold the match's kills, so the rows are re-sorted for the scoreboard.
            gamers = session.AllGamers.ToList().OrderByDescending(gamer => (int)gamer.Tag).ToList();
            // 10000 ms of post-match display before the lobby controls return.
            showGameOver = 10000;
        }

        /// <summary>
        /// Detaches the handlers and disposes the session; Update checks IsDisposed before its
        /// final session.Update.
        /// </summary>
        public void CloseLobby()
        {
            session.GamerJoined -= session_GamerJoined;
            session.GamerLeft -= session_GamerLeft;
            session.GameStarted -= session_GameStarted;
            session.GameEnded -= session_GameEnded;
            session.Dispose();
        }

        /// <summary>
        /// The same teardown as CloseLobby, followed by a return to the main menu.
        /// </summary>
        void session_SessionEnded(object sender, NetworkSessionEndedEventArgs e)
        {
            session.GamerJoined -= session_GamerJoined;
            session.GamerLeft -= session_GamerLeft;
            session.GameStarted -= session_GameStarted;
            session.GameEnded -= session_GameEnded;
            session.Dispose();
            game1.GoToMainMenu();
        }

        /// <summary>
        /// Broadcasts the vote: 'Y' sends PACKETID_VOTEDY, and any other char sends
        /// PACKETID_VOTEDX.
        /// </summary>
        private void SendVote(char Button)
        {
            if (Button == 'Y')
            {
                Packet.packetWriter.Write(Packet.PACKETID_VOTEDY);
                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder);
            }
            else
            {
                Packet.packetWriter.Write(Packet.PACKETID_VOTEDX);
                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder);
            }
        }

        /// <summary>
        /// Only X votes are tallied, so only they are taken back.
        /// </summary>
        private void WithdrawVote(char Button)
        {
            if (Button == 'X')
            {
                xVotes--;
            }
        }

        /// <summary>
        /// Same as SendVote(char), but sent to a single gamer.
        /// </summary>
        private void SendVote(char Button, NetworkGamer gamer)
        {
            if (Button == 'Y')
            {
                Packet.packetWriter.Write(Packet.PACKETID_VOTEDY);
                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder, gamer);
            }
            else
            {
                Packet.packetWriter.Write(Packet.PACKETID_VOTEDX);
                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder, gamer);
            }
        }

        /// <summary>
        /// Votes needed to skip the map for a session size: 6→4, 5→3, 4→2, 3→2, 2→1, and 1 for any
        /// other count, including 1 or more than 6.
        /// </summary>
        public static int GetNumberToVote(int playerCount)
        {
            if (playerCount == 6)
            {
                return 4;
            }
            else if (playerCount == 5)
            {
                return 3;
            }
            else if (playerCount == 4)
            {
                return 2;
            }
            else if (playerCount == 3)
            {
                return 2;
            }
            else if (playerCount == 2)
            {
                return 1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Per frame: either the post-match timer or else the host countdown and input, then the
        /// start check, then at most one received packet, then session.Update.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (showGameOver > 0)
            {
                // An overshoot below zero simply ends the pause.
                showGameOver -= gameTime.ElapsedGameTime.Milliseconds;
            }
            else
            {
                if (session.IsHost)
                {
                    // autoStartCountdown is set after a match ends with six gamers.
                    if (autoStartCountdown && TimeTillGameStarts == 0)
                    {
                        TimeTillGameStarts = 30;
                    }

                    // Nothing here lowers TimeTillGameStarts; only the PACKETID_SECONDSTOGO2 case
                    // below does.
                    if (TimeTillGameStarts > 0)
                    {
                        countdownTickTime += gameTime.ElapsedGameTime.Milliseconds;

                        // Ticks once more than 1000 ms have gathered, then resets to 0 and drops
                        // the excess. Starting from 30, the packets carry 29, 28, ... down to 0,
                        // and a received 0 makes the host call StartGame.
                        if (countdownTickTime > 1000)
                        {
                            Packet.packetWriter.Write(Packet.PACKETID_SECONDSTOGO2);
                            Packet.packetWriter.Write(TimeTillGameStarts - 1);
                            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder);
                            countdownTickTime = 0;
                        }
                    }
                }

                if (!IsShowingAreYouSure)
                {
                    // Holding the stick or D-pad moves the selection once every 75 ms.
                    if (delay <= 0)
                    {
                        if (Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks.Left.Y > 0.5 ||
                            Game1.newGamePadState[game1.ControllingPlayer].DPad.Up == ButtonState.Pressed)
                        {
                            playerSelected--;

                            if (playerSelected < 0)
                            {
                                playerSelected = 0;
                            }

                            delay = 75;
                        }
                        else if (Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks.Left.Y < -0.5 ||
                            Game1.newGamePadState[game1.ControllingPlayer].DPad.Down == ButtonState.Pressed)
                        {
                            playerSelected++;

                            // Clamped against players.Count, while the rows come from gamers.
                            if (playerSelected >= players.Count)
                            {
                                playerSelected = players.Count - 1;
                            }

                            delay = 75;
                        }
                    }
                    else
                    {
                        delay -= gameTime.ElapsedGameTime.Milliseconds;
                    }

                    // Buttons act on release (pressed last frame, released now), so holding one
                    // fires it once.
                    if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.Start == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.Start == ButtonState.Released)
                        {
                            session.LocalGamers[0].IsReady = true;
                        }
                    }

                    // One X vote per round, and none once a vote has already changed the map.
                    if (!hasVoted && !NoChange)
                    {
                        if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.X == ButtonState.Pressed)
                        {
                            if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.X == ButtonState.Released)
                            {
                                SendVote('X');
                                hasVoted = true;
                                vote = 'X';
                            }
                        }
                    }

                    if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.Y == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.Y == ButtonState.Released)
                        {
                            // Any exception from showing the card is swallowed, including an
                            // out-of-range index while gamers is still empty.
                            try
                            {
                                Guide.ShowGamerCard((PlayerIndex)game1.ControllingPlayer, gamers[playerSelected]);
                            }
                            catch { }
                        }
                    }

                    if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.A == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.A == ButtonState.Released)
                        {
                            // The local gamer cannot mute itself.
                            if (players[FindPlayerByID(gamers[playerSelected].Id)].ID != session.LocalGamers[0].Id)
                            {
                                // Toggles the local mute flag, then tells that gamer whether it
                                // may send voice here; its PACKETID_VOICE case passes the flag to
                                // EnableSendVoice for this peer.
                                players[FindPlayerByID(gamers[playerSelected].Id)].IsMuted = !players[FindPlayerByID(gamers[playerSelected].Id)].IsMuted;

                                Packet.packetWriter.Write(Packet.PACKETID_VOICE);
                                Packet.packetWriter.Write(!players[FindPlayerByID(gamers[playerSelected].Id)].IsMuted);
                                session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder, gamers[playerSelected]);
                            }
                        }
                    }

                    if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.B == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.B == ButtonState.Released)
                        {
                            // Opens the confirmation; its Yes goes to the main menu and its No
                            // clears this flag.
                            IsShowingAreYouSure = true;
                            areYouSure = new AreYouSure(this, "exit the lobby");
                        }
                    }
                }
                else
                {
                    if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.A == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.A == ButtonState.Released)
                        {
                            // Only A is forwarded as a button; the dialog also gets the
                            // controlling player for its own Update.
                            areYouSure.AButtonDown();
                        }
                    }

                    areYouSure.Update(gameTime, game1.ControllingPlayer);
                }
            }

            // Checked every frame, even during the post-match pause; StartGame acts only on the
            // host.
            if (session.IsEveryoneReady)
            {
                StartGame();
            }

            // At most one packet is read per frame; any others wait for later frames.
            if (session.LocalGamers[0].IsDataAvailable)
            {
                NetworkGamer sender;

                session.LocalGamers[0].ReceiveData(Packet.packetReader, out sender);

                switch (Packet.packetReader.ReadByte())
                {
                    // Y votes and IDs 13 and 14 are read and ignored.
                    case Packet.PACKETID_VOTEDY:
                        break;

                    case 13:
                        break;

                    case 14:
                        break;

                    case Packet.PACKETID_VOTEDX:
                        // Every peer tallies X votes and records them by sender so that a leaver's
                        // vote can be taken back.
                        xVotes++;
                        votes.AddVotes(sender, 'X');

                        // With four gamers, for example, the second X vote reaches
                        // GetNumberToVote(4) = 2 and the host picks a new map.
                        if (session.IsHost && xVotes >= GetNumberToVote(session.AllGamers.Count))
                        {
                            int tempMap = MapToPlay;

                            // Rerolls until the map differs; with maps 1 and 2 this settles on the
                            // other one.
                            while (tempMap == MapToPlay)
                            {
                                tempMap = new Random().Next(1, 3);
                            }

                            Packet.packetWriter.Write(Packet.PACKETID_MAPTOPLAYNOCHANGE);
                            Packet.packetWriter.Write((byte)tempMap);
                            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.ReliableInOrder);
                        }

                        break;

                    case Packet.PACKETID_VOICE:
                        // The flag says whether the local gamer may send voice to the sender.
                        session.LocalGamers[0].EnableSendVoice(sender, Packet.packetReader.ReadBoolean());
                        break;

                    case Packet.PACKETID_SECONDSTOGO2:
                        // A 0 here is the last tick, and only the host starts the game from it.
                        TimeTillGameStarts = Packet.packetReader.ReadByte();

                        if (TimeTillGameStarts == 0 && session.IsHost)
                        {
                            StartGame();
                        }

                        break;

                    case Packet.PACKETID_MAPTOPLAY:
                        MapToPlay = Packet.packetReader.ReadByte();
                        break;

                    case Packet.PACKETID_MAPTOPLAYNOCHANGE:
                        MapToPlay = Packet.packetReader.ReadByte();
                        // Locks voting for the rest of the round and clears the tally.
                        NoChange = true;
                        xVotes = 0;
                        votes.ClearVotes();
                        break;
                    case Packet.PACKETID_TAGREQUEST:
                        // Replies with the local gamer's Tag as an Int32, sent only to the gamer
                        // that asked.
                        Packet.packetWriter.Write(Packet.PACKETID_TAG);
                        Packet.packetWriter.Write((Int32)session.LocalGamers[0].Tag);
                        session.LocalGamers[0].SendData(Packet.packetWriter,
                            SendDataOptions.ReliableInOrder, sender);
                        break;

                    case Packet.PACKETID_TAG:
                        // Stores the sender's reported Tag and re-sorts the rows by it.
                        session.FindGamerById(sender.Id).Tag = Packet.packetReader.ReadInt32();
                        gamers = session.AllGamers.ToList().OrderByDescending(gamer => (int)gamer.Tag).ToList();
                        break;

                    default: break;
                }
            }

            // Skipped once SessionEnded or CloseLobby has disposed the session.
            if (!session.IsDisposed)
            {
                session.Update();
            }
        }

        /// <summary>
        /// During the post-match pause this draws the finished game and returns before its own
        /// Begin and End.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            if (showGameOver > 0)
            {
                Game1.game.Draw(sb);
                return;
            }

            sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);
            sb.Draw(MainMenu.MainMenuBackGround, new Vector2(-80, -48), Color.White);
            sb.Draw(MainMenu.MenuBoardTexture, new Vector2(0, 0), Color.White);
            if (!hasVoted && !NoChange)
            {
                sb.DrawString(MainMenu.SmallerFont, "Press (X) to Skip Map",
                    new Vector2(255, 300), Color.White);
            }
            if (!NoChange)
            {
                sb.DrawString(MainMenu.SmallerFont, "Votes: " + xVotes,
                    new Vector2(255, 340), Color.White);
            }

            sb.DrawString(MainMenu.GameModeFont, "Players", new Vector2(115, 60), Color.White);
            sb.DrawString(MainMenu.GameModeFont, "Kills", new Vector2(610, 60), Color.White);

            // Countdown shown as 0:SS and centered on an 800-wide screen: 30 shows 0:30, 5 shows
            // 0:05, and 0 shows nothing.
            if (TimeTillGameStarts > 9)
            {
                sb.DrawString(MainMenu.GameModeFont, "0:" + TimeTillGameStarts, new Vector2(
                    (800 - MainMenu.GameModeFont.MeasureString("0:" + TimeTillGameStarts).X) / 2, 60), Color.White);
            }
            else if (TimeTillGameStarts > 0)
            {
                sb.DrawString(MainMenu.GameModeFont, "0:0" + TimeTillGameStarts, new Vector2(
                    (800 - MainMenu.GameModeFont.MeasureString("0:0" + TimeTillGameStarts).X) / 2, 60), Color.White);
            }

            // Rows are 30 px apart from y 110, so the third row (i = 2) sits at 170; the
            // highlighted row is light green.
            for (int i = 0; i < gamers.Count; i++)
            {
                if (playerSelected == i)
                {
                    sb.DrawString(MainMenu.SmallerFont, gamers[i].Gamertag, new Vector2(150, 110 + i * 30), Color.LightGreen);
                    sb.DrawString(MainMenu.SmallerFont, ((int)gamers[i].Tag).ToString(), new Vector2(620, 110 + i * 30), Color.LightGreen);
                }
                else
                {
                    sb.DrawString(MainMenu.SmallerFont, gamers[i].Gamertag, new Vector2(150, 110 + i * 30), Color.White);
                    sb.DrawString(MainMenu.SmallerFont, ((int)gamers[i].Tag).ToString(), new Vector2(620, 110 + i * 30), Color.White);
                }

                if (gamers[i].IsReady)
                {
                    sb.Draw(Check, new Vector2(145, 108 + i * 30), Color.White);
                }

                // The muted icon shows if either the local LobbyPlayer flag or IsMutedByLocalUser
                // is set; otherwise a talking icon, then a has-voice icon.
                if (players[FindPlayerByID(gamers[i].Id)].IsMuted || gamers[i].IsMutedByLocalUser)
                {
                    sb.Draw(Muted, new Vector2(108, 108 + i * 30), Color.White);
                }
                else if (gamers[i].IsTalking)
                {
                    sb.Draw(IsTalking, new Vector2(108, 108 + i * 30), Color.White);
                }
                else if (gamers[i].HasVoice && !gamers[i].IsTalking)
                {
                    sb.Draw(CanTalk, new Vector2(108, 108 + i * 30), Color.White);
                }
            }

            // The prompt's right edge sits at x 740.
            if (!session.LocalGamers[0].IsReady)
            {
                sb.DrawString(MainMenu.SmallerFont, "Press (Start) to Ready",
                    new Vector2(740 - MainMenu.SmallerFont.MeasureString("Press (Start) to Ready").X, 375), Color.White);
            }

            // Map values other than 1 or 2 leave the preview area empty.
            switch (MapToPlay)
            {
                case 1:
                    sb.Draw(Map1Preview, new Vector2(50, 295), Color.White);
                    break;
                case 2:
                    sb.Draw(Map2Preview, new Vector2(50, 295), Color.White);
                    break;
            }

            if (IsShowingAreYouSure)
            {
                // The dimming texture is placed at minus game1.offset, then the dialog draws on
                // top of it.
                sb.Draw(MainMenu.DarkScreen, Vector2.Zero - game1.offset, Color.White);
                areYouSure.Draw(sb);
            }

            sb.End();
        }
    }
}
