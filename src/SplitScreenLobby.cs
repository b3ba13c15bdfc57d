/*
 * Runs a local split-screen lobby for up to four gamepads, where each player readies up with
 * Start, votes with X to switch between two maps, or opens an exit confirmation with B. When every
 * player is ready, Update calls StartGame, which replaces the shared Game1.game with a
 * SplitScreenGame and subscribes to its game-over event. OnGameOver then keeps the finished game
 * on screen for ten seconds before Draw returns to the lobby view, with players sorted by kills.
 * Sign-in events rename players while the lobby exists, so CloseLobby must run to detach those
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
    public class SplitScreenLobby : ILobby, IYesNo
    {
        public bool IsGamePlaying { get; set; }
        /// <summary>
        /// Called by the exit confirmation dialog when the player accepts; it leaves the lobby for
        /// the main menu.
        /// </summary>
        public void Yes(object sender)
        {
            game1.GoToMainMenu();
        }

        public void No(object sender)
        {
            IsShowingAreYouSure = false;
        }

        /// <summary>
        /// Milliseconds left to keep the finished game on screen; while positive, Update returns
        /// early and Draw shows the game instead of the lobby.
        /// </summary>
        int showGameOver;
        Game1 game1;
        AreYouSure areYouSure;
        bool IsShowingAreYouSure;
        /// <summary>
        /// Gamepad index of the player who opened the exit dialog; only that pad drives the dialog.
        /// </summary>
        int pausedPlayer;
        /// <summary>
        /// Holds 1 or 2 and selects both the map passed to SplitScreenGame and the preview image
        /// drawn.
        /// </summary>
        int MapToPlay;
        int xVotes;

        Votes votes = new Votes();

        public List<LobbyPlayer> players { get; set; }

        public List<LobbyPlayer> sortedPlayers = new List<LobbyPlayer>();

        /// <summary>
        /// PlayingPlayers is read at indices 0 to 3, so it needs at least four entries; each true
        /// slot becomes a player whose ID is that pad index.
        /// </summary>
        public SplitScreenLobby(Game1 game1, bool[] PlayingPlayers)
        {
            this.game1 = game1;


            Random rand = new Random();
            // Next(1, 3) excludes the upper bound, so the starting map is 1 or 2.
            MapToPlay = rand.Next(1, 3);


            players = new List<LobbyPlayer>();

            areYouSure = new AreYouSure(this, "exit the lobby");

            for (int i = 0; i < 4; i++)
            {
                if (PlayingPlayers[i] == true)
                {
                    if (Gamer.SignedInGamers[(PlayerIndex)i] != null)
                        AddPlayer(Gamer.SignedInGamers[(PlayerIndex)i].Gamertag, i);
                    else
                        AddPlayer("Player " + (i + 1), i);
                }
            }
            // The scoreboard draws from this sorted copy; it holds the same player objects, so
            // ready marks still show, but it is re-sorted only here and in OnGameOver.
            sortedPlayers = players.OrderByDescending(player => player.Tag).ToList();

            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            // Both handlers stay attached until CloseLobby removes them.
            Game1.SetAllGamerPresences(GamerPresenceMode.WaitingInLobby);
        }

        /// <summary>
        /// Players are matched by ID against the pad index of the profile that signed out, and
        /// their name falls back to the numbered default.
        /// </summary>
        private void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].ID == (int)e.Gamer.PlayerIndex)
                    players[i].Name = "Player " + (players[i].ID + 1);
            }
        }

        private void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].ID == (int)e.Gamer.PlayerIndex)
                    players[i].Name = e.Gamer.Gamertag;
            }
        }

        #region Player
        /// <summary>
        /// Returns the list position, not the ID, and falls back to 0 when no player has that ID.
        /// </summary>
        public int FindPlayerByID(int id)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].ID == id)
                    return i;
            }

            return 0;
        }

        private void AddPlayer(string name, int id)
        {
            players.Add(new LobbyPlayer(name, id));
        }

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

        #endregion

        #region Game Management
        private void StartGame()
        {
            // Clearing ready flags keeps the all-ready check in Update from starting the game
            // again on the next frame.
            for (int i = 0; i < players.Count; i++)
            {
                players[i].IsReady = false;
            }
            OnGameStart();

            // OnGameOver is how control returns to the lobby when the new game ends.
            Game1.game.GameOverEvent += new Game.GameOver(OnGameOver);

            IsGamePlaying = true;
        }

        private void OnGameStart()
        {
            Game1.SetAllGamerPresences(GamerPresenceMode.Multiplayer);

            for (int i = 0; i < players.Count; i++)
            {
                // Tag is the value shown under "Kills", so it starts from zero each game.
                players[i].Tag = 0;
            }

            bool[] PlayingPlayers = new bool[4];
            for (int i = 0; i < 4; i++)
            {
                PlayingPlayers[i] = false;
            }

            for (int i = 0; i < players.Count; i++)
            {
                // Marks the pad slots of current players, so the game gets the same slot layout
                // the lobby was built with.
                PlayingPlayers[players[i].ID] = true;
            }

            if (MapToPlay == 1)
                Game1.game = new SplitScreenGame(game1, 1, PlayingPlayers);
            else
                Game1.game = new SplitScreenGame(game1, 2, PlayingPlayers); 
        }

        private void OnGameOver()
        {
            // Delegates compare by target and method, so a fresh delegate still removes the
            // handler added in StartGame.
            Game1.game.GameOverEvent -= new Game.GameOver(OnGameOver);

            xVotes = 0;
            for (int i = 0; i < players.Count; i++)
            {
                players[i].HasVoted = false;
            }
            // Ten seconds: at about 16 ms per frame, Update counts this down over roughly 625
            // frames.
            showGameOver = 10000;

            IsGamePlaying = false;

            Game1.SetAllGamerPresences(GamerPresenceMode.WaitingInLobby);

            sortedPlayers = players.OrderByDescending(player => player.Tag).ToList();
        }

        public void CloseLobby()
        {
            SignedInGamer.SignedIn -= new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
            SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
        }

        #endregion

        #region Update
        public void Update(GameTime gameTime)
        {
            if (showGameOver > 0)
            {
                showGameOver -= gameTime.ElapsedGameTime.Milliseconds;
                if (showGameOver <= 0)
                {
                    // When the countdown runs out, the full-screen viewport is restored so the
                    // lobby draws across the whole display.
                    game1.GraphicsDevice.Viewport = SplitScreenGame.defaultViewport;
                }
                return;                            
            }

            if (IsShowingAreYouSure == false)
            {
                for (int i = 0; i < players.Count; i++)
                {
                    // Acting when the button was down last frame and is up now fires once per
                    // press, on release.
                    if (Game1.oldGamePadState[players[i].ID].Buttons.Start == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[players[i].ID].Buttons.Start == ButtonState.Released)
                        {
                            players[i].IsReady = true;
                        }
                    }

                    // HasVoted limits each player to one X vote until a map switch or game over
                    // clears all votes.
                    if (players[i].HasVoted == false)
                    {
                        if (Game1.oldGamePadState[players[i].ID].Buttons.X == ButtonState.Pressed)
                        {
                            if (Game1.newGamePadState[players[i].ID].Buttons.X == ButtonState.Released)
                            {
                                xVotes++;
                                players[i].HasVoted = true;

                                // Once enough players have voted for the player count, the map
                                // changes and every vote is reset.
                                if (xVotes >= LiveLobby.GetNumberToVote(players.Count))
                                {
                                    Random rand = new Random();
                                    int OldMapToPlay = MapToPlay;
                                    // With only two possible maps, this loop ends as soon as it
                                    // draws the map that is not current, so a vote always switches
                                    // maps.
                                    while (OldMapToPlay == MapToPlay)
                                    {
                                        MapToPlay = rand.Next(1, 3);
                                    }
                                    xVotes = 0;
                                    for (int j = 0; j < players.Count; j++)
                                    {
                                        players[j].HasVoted = false;
                                    }
                                }
                            }
                        }
                    }

                    if (Game1.oldGamePadState[players[i].ID].Buttons.B == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[players[i].ID].Buttons.B == ButtonState.Released)
                        {
                            IsShowingAreYouSure = true;
                            pausedPlayer = players[i].ID;
                            // A new dialog is built each time it opens, so no earlier dialog state
                            // is reused.
                            areYouSure = new AreYouSure(this, "exit the lobby");
                        }
                    }
                }

                // Breaks at the first player who is not ready; StartGame runs only when the last
                // index is reached, so all players must be ready, and an empty list never starts.
                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].IsReady == false)
                        break;
                    else
                    {
                        if (i == players.Count - 1)
                            StartGame();
                    }
                }
                return;
            }

            // While the dialog is open, lobby input is skipped and only the pad that opened it can
            // confirm.
            if (Game1.oldGamePadState[pausedPlayer].Buttons.A == ButtonState.Pressed)
            {
                if (Game1.newGamePadState[pausedPlayer].Buttons.A == ButtonState.Released)
                {
                    areYouSure.AButtonDown();
                }
            }

            areYouSure.Update(gameTime, pausedPlayer);
        }
        #endregion

        #region Draw
        public void Draw(SpriteBatch sb)
        {
            // During the game-over countdown the finished game keeps drawing itself.
            if (showGameOver > 0)
                Game1.game.Draw(sb);
            else
            {
                sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);

                sb.Draw(MainMenu.MainMenuBackGround, new Vector2(-80f, -48f), Color.White);

                sb.Draw(MainMenu.MenuBoardTexture, Vector2.Zero, Color.White);

                sb.DrawString(MainMenu.SmallerFont, "Press (X) to Skip Map", new Vector2(255f, 300f), Color.White);
                sb.DrawString(MainMenu.SmallerFont, "Votes: " + xVotes, new Vector2(255, 340f), Color.White);

                sb.DrawString(MainMenu.GameModeFont, "Players", new Vector2(115f, 60f), Color.White);
                sb.DrawString(MainMenu.GameModeFont, "Kills", new Vector2(610f, 60f), Color.White);

                for (int i = 0; i < sortedPlayers.Count; i++)
                {
                    // Rows are 30 pixels apart from y = 110, so the third player sits at y = 170.
                    sb.DrawString(MainMenu.SmallerFont, sortedPlayers[i].Name, new Vector2(150f, 110 + i * 30), Color.White);
                    sb.DrawString(MainMenu.SmallerFont, sortedPlayers[i].Tag.ToString(), new Vector2(620f, 110 + i * 30), Color.White);
                    if (sortedPlayers[i].IsReady == true)
                        sb.Draw(LiveLobby.Check, new Vector2(145f, 108 + i * 30f), Color.White);
                }
                // Subtracting the measured text width right-aligns the prompt so it ends at x =
                // 740.
                sb.DrawString(MainMenu.SmallerFont, "Press (Start) to Ready", new Vector2(740f - MainMenu.SmallerFont.MeasureString("Press (Start) to Ready").X, 375f), Color.White);

                switch (MapToPlay)
                {
                    case 1:
                        sb.Draw(LiveLobby.Map1Preview, new Vector2(50f, 295f), Color.White);
                        break;
                    case 2:
                        sb.Draw(LiveLobby.Map2Preview, new Vector2(50, 295f), Color.White);
                        break;
                }

                if (IsShowingAreYouSure == true)
                {
                    // The darkened overlay is drawn before the dialog so the dialog stays visible
                    // on top of the lobby.
                    sb.Draw(MainMenu.DarkScreen, -game1.offset, Color.White);
                    areYouSure.Draw(sb);
                }

                sb.End();
            }
        }
        #endregion
    }
}
