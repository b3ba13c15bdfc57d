/*
 * Runs a local split-screen tower defense match for up to four gamepads that share one map, one
 * round sequence, one tower manager and one UI object. The constructor lays out a viewport per
 * playing pad and builds the chosen map. Update moves a shared wave countdown and the simulation
 * forward, then points PlayingPlayer at each pad in turn so the single UI acts for that player.
 * Draw renders the whole scene once per viewport and then full-screen pause or game-over overlays.
 * Creep escapes cost every player health, and RoundOver moves through the rounds until victory.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Orb_Tower_Defense
{
    public class SplitScreenGame : Game, IMultiplayerGame
    {
        /// <summary>
        /// Indexed by pad number 0–3; the players entries are null for pads that are false here, so
        /// every loop checks this flag before touching players[i].
        /// </summary>
        private bool[] PlayingPlayers;
        /// <summary>
        /// Indexed by view order, not by pad, so its length equals the number of playing pads.
        /// </summary>
        private Viewport[] viewports;
        public static Viewport defaultViewport;
        private SplitScreenPlayerScreen playerScreen;
        /// <summary>
        /// Milliseconds gathered toward the next whole second of the pre-round countdown.
        /// </summary>
        private float time;
        /// <summary>
        /// Once set by a defeat or by the last round ending, Draw hides the per-player UI and shows
        /// the result screen instead.
        /// </summary>
        private bool done;
        private bool wasVictory;
        public int Map { get; set; }
        public int VotesToStart { get; set; }
        public int MaxVotes { get; set; }
        public sbyte SecondsTillGameStarts { get; set; }

        /// <summary>
        /// Records a vote for whichever pad PlayingPlayer currently names; a second vote from the
        /// same pad is ignored until the flags are reset. The round starts only when every playing
        /// pad that is still IsPlaying has voted, so a pad that is not IsPlaying never holds the
        /// start back.
        /// </summary>
        public void VoteToStartRound()
        {
            if (!players[PlayingPlayer].IsReadyToStartRound)
            {
                players[PlayingPlayer].IsReadyToStartRound = true;
                VotesToStart++;
                bool allReady = true;
                for (int i = 0; i < players.Length; i++)
                {
                    // The PlayingPlayers check comes first so null entries in players are never
                    // dereferenced.
                    if (PlayingPlayers[i] && players[i].IsPlaying && !players[i].IsReadyToStartRound)
                        allReady = false;
                }
                if (allReady)
                {
                    ui.StartRound();
                    for (int i = 0; i < players.Length; i++)
                    {
                        if (PlayingPlayers[i])
                            players[i].IsReadyToStartRound = false;
                    }
                    VotesToStart = 0;
                }
            }
        }

        /// <summary>
        /// PlayingPlayers must have at least four entries, one per pad. Any map number other than 1
        /// selects map 2.
        /// </summary>
        public SplitScreenGame(Game1 game1, int map, bool[] PlayingPlayers)
        {
            this.game1 = game1;
            this.playerScreen = new SplitScreenPlayerScreen();
            gameMode = GameMode.Multiplayer;
            playList = new Playlist(new Song[] { Game.CoolRock, Game.DeadDrop, Game.DelayRock, Game.PulseRock });
            pauseMenu = new PauseMenu(this);
            defaultViewport = new Viewport(0, 0, 1280, 720);
            int numOfPlayers = 0;
            // MaxVotes and the viewport count both come from this tally of playing pads.
            for (int i = 0; i < 4; i++)
            {
                if (PlayingPlayers[i])
                    ++numOfPlayers;
            }
            this.MaxVotes = numOfPlayers;
            viewports = new Viewport[numOfPlayers];
            switch (numOfPlayers)
            {
                case 4:
                    // Quadrants of the 1280x720 screen, each 638x358, which leaves a 4-pixel gap
                    // between views on both axes.
                    viewports[0] = new Viewport(0, 0, 638, 358);
                    viewports[1] = new Viewport(642, 0, 638, 358);
                    viewports[2] = new Viewport(0, 362, 638, 358);
                    viewports[3] = new Viewport(642, 362, 638, 358);
                    break;
                case 3:
                    viewports[0] = new Viewport(0, 0, 638, 358);
                    viewports[1] = new Viewport(642, 0, 638, 358);
                    viewports[2] = new Viewport(0, 362, 638, 358);
                    break;
                case 2:
                    // Two 720-wide views sit one above the other and are staggered sideways: the
                    // first spans x 150–870 and the second spans x 410–1130.
                    viewports[0] = new Viewport(150, 0, 720, 358);
                    viewports[1] = new Viewport(410, 362, 720, 358);
                    break;
                case 1:
                    viewports[0] = defaultViewport;
                    break;
            }
            this.PlayingPlayers = PlayingPlayers;
            // Always four slots so pad numbers can index it directly; pads that are not playing
            // stay null.
            players = new Player[4];
            for (int i = 0; i < 4; i++)
            {
                if (PlayingPlayers[i])
                    players[i] = new Player(500, 1000, i);
            }
            numberOfRounds = 30;
            difficulty = GameDifficulty.Hard;
            elementRounds = new ElementRounds(this, numberOfRounds);
            ui = new UI(this);
            ssm = new SpecialStructureManager(this);

            if (map == 1)
            {
                this.map = new MultiplayerMap1(this);
                towerManager = new Map1TowerManager(this);
                this.Map = 1;
            }
            else
            {
                this.map = new MultiplayerMap2(this);
                towerManager = new Map2TowerManager(this);
                this.Map = 2;
            }
            if (this.Map == 1)
            {
                currentRound = new Map1Round(this, numberOfRounds);
            }
            else
            {
                currentRound = new Map2Round(this, numberOfRounds);
            }
            // Runs once here to advance the round counter and load the next round into
            // currentRound before play begins; it also sets the countdown to 90, which the next
            // line raises to 120 for the opening wait.
            RoundOver();
            SecondsTillGameStarts = 120;
        }

        public override void Update(GameTime gameTime)
        {
            // Fades the previous music by 0.03 per update and swaps in this match's playlist only
            // once the fade reports it has finished. Reassigning MusicVolume to itself runs its
            // setter again.
            if (!IsFadedOut)
            {
                IsFadedOut = game1.songPlayer.FadeOut(0.03f);
                if (IsFadedOut)
                {
                    game1.songPlayer.SetPlaylist(playList);
                    game1.songPlayer.PlayAll();
                    game1.MusicVolume = game1.MusicVolume;
                }
            }

            // Lowers the opening black fade's alpha by 15 per update, so a fade that starts at 255
            // clears in 17 updates.
            if (startColor.A != 0)
            {
                startColor.A -= 15;
            }

            if (!paused)
            {
                // The countdown runs only between rounds. Each full 1000 ms removes one second and
                // keeps the remainder, and at zero the round starts just as it does when every
                // player has voted.
                if (!ui.HasStarted)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    if (time >= 1000)
                    {
                        time -= 1000;
                        SecondsTillGameStarts--;
                    }
                    if (SecondsTillGameStarts == 0)
                    {
                        ui.StartRound();
                        for (int i = 0; i < players.Length; i++)
                        {
                            if (PlayingPlayers[i])
                                players[i].IsReadyToStartRound = false;
                        }
                        VotesToStart = 0;
                    }
                }
                playerScreen.Update(gameTime);
                // Adds this frame's elapsed time to each playing pad's play time.
                for (int i = 0; i < 4; i++)
                {
                    if (PlayingPlayers[i])
                    {
                        PlayingPlayer = i;
                        players[PlayingPlayer].TimePlayed += gameTime.ElapsedGameTime;
                    }
                }

                int playingPlayerCount = 0;
                int speedUpPlayerCount = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (PlayingPlayers[i])
                    {
                        playingPlayerCount++;
                        // A right trigger beyond half counts as a request to speed up.
                        if (Game1.newGamePadState[i].Triggers.Right > 0.5f)
                            speedUpPlayerCount++;
                        if (!playerScreen.IsShown(i))
                        {
                            // Back toggles the pad's player screen on the frame the button is
                            // released (pressed last frame, released now).
                            if (Game1.oldGamePadState[i].Buttons.Back == ButtonState.Pressed && Game1.newGamePadState[i].Buttons.Back == ButtonState.Released)
                            {
                                playerScreen.Show(i);
                            }
                        }
                        else
                        {
                            if (Game1.oldGamePadState[i].Buttons.Back == ButtonState.Pressed && Game1.newGamePadState[i].Buttons.Back == ButtonState.Released)
                            {
                                playerScreen.Hide(i);
                            }
                        }
                    }
                }
                // When every playing pad holds the trigger, the updates that follow get a fixed 48
                // ms step instead of the real frame time; against a 16 ms frame that is three
                // times the step.
                if (playingPlayerCount == speedUpPlayerCount)
                    gameTime = new GameTime(gameTime.TotalGameTime, new TimeSpan(0, 0, 0, 0, 48));
                ssm.Update(gameTime);
                if (currentRound != null)
                    currentRound.Update(gameTime);
                ((IFrameUpdatePath)map).FrameUpdatePath();
                towerManager.Update(gameTime);
                // The UI is one shared object, so PlayingPlayer is set before each call. A pad
                // with its player screen open gets only the round part of the UI update.
                for (int i = 0; i < 4; i++)
                {
                    if (PlayingPlayers[i])
                    {
                        PlayingPlayer = i;
                        if (!playerScreen.IsShown(i))
                        {
                            ui.Update(gameTime);
                        }
                        else
                        {
                            ui.UiUpdateRound();
                        }
                    }
                }
            }
            else
            {
                pauseMenu.Update(gameTime, pausedPlayer);
            }
            for (int i = 0; i < 4; i++)
            {
                if (PlayingPlayers[i])
                {
                    // A released Start pauses or unpauses for that pad. The return ends the
                    // update, so pads after it are not checked this frame.
                    if (Game1.oldGamePadState[i].Buttons.Start == ButtonState.Pressed)
                    {
                        if (Game1.newGamePadState[i].Buttons.Start == ButtonState.Released)
                        {
                            Pause(i);
                            return;
                        }
                    }
                }
                // This check is not limited to playing pads, so any pad that loses its connection
                // pauses the match. Pause toggles, which is why it is called only when the match
                // is not already paused.
                if (Game1.oldGamePadState[i].IsConnected && !Game1.newGamePadState[i].IsConnected)
                {
                    if (!paused)
                    {
                        Pause(i);
                    }
                    ControllerDisconnected(i);
                    return;
                }
                if (!Game1.oldGamePadState[i].IsConnected && Game1.newGamePadState[i].IsConnected)
                {
                    IsPlayerDisconnected = false;
                }
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            // The views go to the playing pads in pad order, so pads 2 and 3 alone get the first
            // two.
            int view = 0;
            for (int i = 0; i < 4; i++)
            {
                if (!PlayingPlayers[i])
                    continue;
                // Each view gets its own Begin/End pair because the deferred batch draws only at
                // End, and that must happen before the viewport changes for the next pad.
                game1.GraphicsDevice.Viewport = viewports[view++];
                sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);
                PlayingPlayer = i;
                if (PlayingPlayers[i])
                {
                    // Layer order runs from the map, spots and burn marks, special structures,
                    // creeps, towers and effects, up to the UI, the player-screen overlay and the
                    // opening fade on top.
                    map.Draw(sb);
                    currentRound.DrawSpots(sb);
                    towerManager.DrawBurn(sb);
                    ssm.Draw(sb);
                    currentRound.Draw(sb);
                    towerManager.Draw(sb);
                    towerManager.DrawEffects(sb);
                    if (!done)
                    {
                        ui.Draw(sb);
                    }
                    if (!done)
                    {
                        if (playerScreen.IsShown(i))
                        {
                            sb.Draw(MainMenu.DarkScreen, new Vector2(-game1.offset.X, -game1.offset.Y), Color.White);
                        }
                        playerScreen.Draw(sb);
                    }
                    if (startColor.A != 0)
                    {
                        sb.Draw(Game.BlackScreen, -game1.offset, startColor);
                    }
                }
                else
                {
                    map.Draw(sb);
                    currentRound.DrawSpots(sb);
                    towerManager.DrawBurn(sb);
                    ssm.Draw(sb);
                    currentRound.Draw(sb);
                    towerManager.Draw(sb);
                    towerManager.DrawEffects(sb);
                    if (gameMode != GameMode.Multiplayer)
                        currentRound.DrawPath(sb);
                    if (startColor.A != 0)
                    {
                        sb.Draw(Game.BlackScreen, -game1.offset, startColor);
                    }
                }
                sb.End();
            }


            // The result screen is drawn once over the full screen after all views are done, using
            // pad 0's player screen. The title is centred in an 800-pixel width: a 300-pixel-wide
            // string starts at x 250.
            if (done)
            {
                sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);
                game1.GraphicsDevice.Viewport = defaultViewport;
                sb.Draw(MainMenu.DarkScreen, new Vector2(-game1.offset.X, -game1.offset.Y), Color.White);
                PlayingPlayer = 0;
                playerScreen.Show(0);
                playerScreen.Draw(sb);
                if (!this.wasVictory)
                    sb.DrawString(MainMenu.Font, "Game Over - Defeat", new Vector2((800 - MainMenu.Font.MeasureString("Game Over - Defeat").X) / 2f, 30), Color.Red);
                else
                    sb.DrawString(MainMenu.Font, "Game Over - Victory", new Vector2((800 - MainMenu.Font.MeasureString("Game Over - Victory").X) / 2f, 30), Color.LightGreen);
                sb.End();
            }
            else
            {
                if (paused)
                {
                    sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);

                    game1.GraphicsDevice.Viewport = defaultViewport;
                    pauseMenu.Draw(sb);
                    if (IsPlayerDisconnected)
                    {
                        DrawDisconnect(sb);
                    }
                    sb.End();
                }
            }
        }

        /// <summary>
        /// Each escaped creep takes one health from every playing pad. Any pad reaching zero ends
        /// the match for everyone, and the game-over event is raised once for the whole escape.
        /// </summary>
        public override void CreepEscaped()
        {
            bool callGameOverEvent = false;
            for (int i = 0; i < 4; i++)
            {
                if (PlayingPlayers[i])
                {
                    players[i].Health--;
                    if (players[i].Health <= 0)
                    {
                        gameOver(i);
                        callGameOverEvent = true;
                    }
                }
            }
            if (callGameOverEvent)
                CallGameOverEvent();
        }

        private void gameOver(int player)
        {
            // The done guard plays the defeat sound only once, even when several pads reach zero
            // on the same escape.
            if (!done)
            {
                game1.soundEffectPlayer.PlaySound("defeat");
                wasVictory = false;
                done = true;
            }
        }

        public override void Pause(int Player, bool overridePause = false)
        {
            // Toggles the pause unless overridePause forces it on. The pad that caused the change
            // becomes the one driving the pause menu, which always reopens on its main page.
            paused = !paused;
            if (overridePause)
                paused = true;
            pausedPlayer = Player;
            pauseMenu.state = PauseMenu.States.PauseMenu;
        }

        public override void RoundOver()
        {
            currentRoundNumber++;
            // Going past numberOfRounds means the final round is over. The counter is set back so
            // it still reads 30 of 30, and victory is recorded.
            if (currentRoundNumber > numberOfRounds)
            {
                currentRoundNumber--;
                game1.soundEffectPlayer.PlaySound("victory");
                wasVictory = true;
                done = true;
                CallGameOverEvent();
            }
            else
            {
                // The second argument is the previous round's element data. Round 1 has no
                // previous round, so index 1 is used again; round 5 uses entries 5 and 4. Every
                // later round gets a 90-second countdown.
                currentRound.MakeNextRound(
                    elementRounds[currentRoundNumber], elementRounds[(currentRoundNumber - 1 == 0) ? 1 : currentRoundNumber - 1], currentRoundNumber);
                SecondsTillGameStarts = 90;
            }
        }
    }
}
