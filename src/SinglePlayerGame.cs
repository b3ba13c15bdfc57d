/*
 * Sets up and runs a single-player tower-defence match on top of the inherited Game fields such as
 * players, map, currentRound and towerManager. Each constructor sets the round count, starting
 * cash by difficulty, the map, tower manager and round type, prepares the first round, and then
 * starts a background thread that loads the map textures. Until that thread sets toLoad to Done,
 * Update only animates the loading dots and Draw only shows the loading text. After that, Update
 * fades the menu music into the game playlist, advances the round, towers and UI, and handles
 * pausing, game-over screens and controller disconnects. RoundOver moves to the next round or
 * shows the win screen, and CreepEscaped takes health away until gameOver shows the lose screen.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Orb_Tower_Defense
{
    public class SinglePlayerGame : Game
    {
        /// <summary>
        /// In sandbox mode cash is reset to 10000 every update, escaped creeps cost no health, and
        /// the win screen reports 0 health.
        /// </summary>
        public bool SandBoxMode = false;
        #region Constructor / Fields
        /// <summary>
        /// The order matters: players, rounds and the round objects are created before RoundOver,
        /// and the loader thread starts last, once every field it touches is set.
        /// </summary>
        public SinglePlayerGame(Game1 game1, Rounds rounds, GameDifficulty gameDifficulty, GameMode gameMode, bool sandBoxMode = false)
        {
            SandBoxMode = sandBoxMode;

            Game1.SetAllGamerPresences(GamerPresenceMode.SinglePlayer);
            
            // 4 players (2 spots for net)
            players = new Player[4];
            // Only this slot of the four-entry players array gets a Player; the other slots stay
            // null.
            PlayingPlayer = game1.ControllingPlayer;
            IsFadedOut = false;
            // Played only once the current song has faded out in Update.
            playList = new Playlist(Game.CoolRock, Game.DeadDrop, Game.DelayRock, Game.PulseRock);
            
            this.game1 = game1;

            this.gameMode = gameMode;

            // A Rounds value not listed here leaves numberOfRounds unchanged.
            switch (rounds)
            {
                case Rounds.Ten:
                    numberOfRounds = 10;
                    break;
                case Rounds.Twenty:
                    numberOfRounds = 20;
                    break;
                case Rounds.Thirty:
                    numberOfRounds = 30;
                    break;
                case Rounds.Endless:
                    // Endless uses int.MaxValue - 1 as its round count, while the round objects
                    // below are capped at 1000.
                    numberOfRounds = 2147483646;
                    break;
            }

            difficulty = gameDifficulty;
            switch (difficulty)
            {
                case GameDifficulty.Easy:
                    // Each step up in difficulty lowers both starting values by 25, from 150/225
                    // on Easy down to 75/150 on Impossible.
                    players[PlayingPlayer] = new Player(150, 225);  // set cash/current cash
                    break;
                case GameDifficulty.Medium:
                    players[PlayingPlayer] = new Player(125, 200);  // set cash/current cash
                    break;
                case GameDifficulty.Hard:
                    players[PlayingPlayer] = new Player(100, 175);  // set cash/current cash
                    break;
                case GameDifficulty.Impossible:
                    players[PlayingPlayer] = new Player(75, 150);  // set cash/current cash
                    break;
            }
            // Freestyle doubles whatever Cash the difficulty gave.
            if(gameMode == GameMode.Freestyle)
                players[PlayingPlayer].Cash *= 2;
            // Endless games get 1000 element rounds, which matches the 1001 limit checked in
            // RoundOver.
            if(rounds != Rounds.Endless)
                elementRounds = new ElementRounds(this, numberOfRounds);
            else
                elementRounds = new ElementRounds(this, 1000);

            ui = new Orb_Tower_Defense.UI(this);

            // choose gameMode
            switch (gameMode)
            {
                case GameMode.Random:
                    map = new RandomMap(this);
                    towerManager = new RandomTowerManager(this);
                    // Random also needs a course; RoundOver builds a new one each round.
                    currentCourse = new RandomCourse(this);
                    if(rounds != Rounds.Endless)
                        currentRound = new RandomRound(this, numberOfRounds);
                    else
                        currentRound = new RandomRound(this, 1000);
                    // Random and Freestyle give their map and round objects to Loadmap unchanged;
                    // it only loads their textures.
                    toLoad = MapTextureToLoad.Random;
                    break;
                case GameMode.Freestyle:
                    map = new FreestyleMap(this);
                    towerManager = new FreestyleTowerManager(this);
                    if(rounds != Rounds.Endless)
                        currentRound = new FreestyleRound(this, numberOfRounds);
                    else
                        currentRound = new FreestyleRound(this, 1000);
                    toLoad = MapTextureToLoad.Freestyle;
                    break;
                // Classic plays map one, whose texture the thread started below loads.
                case GameMode.Classic:
                    map = new ClassicMap1(this);
                    // Loadmap builds ClassicMap1 again once its textures are loaded.
                    toLoad = MapTextureToLoad.Map1;
                    towerManager = new ClassicTowerManager(this);
                    if (rounds != Rounds.Endless)
                        currentRound = new ClassicRound(this, numberOfRounds);
                    else
                        currentRound = new ClassicRound(this, 1000);
                    break;
            }
            // Prepares the first round before the map has finished loading, so the round is ready
            // when play begins.
            RoundOver();
            paused = false;

            ssm = new SpecialStructureManager(this);

            pauseMenu = new PauseMenu(this);

            // Loading runs off the main thread; Update and Draw wait for it by watching toLoad.
            thread = new System.Threading.Thread(Loadmap);
            thread.Start();
        }

        /// <summary>
        /// Plays one of the classic maps, numbered 1 to 5, in Classic mode; Freestyle cash doubling
        /// does not apply here.
        /// </summary>
        public SinglePlayerGame(Game1 game1, Rounds rounds, GameDifficulty gameDifficulty, int map, bool sandBoxMode = false)
        {
            SandBoxMode = sandBoxMode;

            Game1.SetAllGamerPresences(GamerPresenceMode.SinglePlayer);


            // players[1] for net
            players = new Player[4];
            // Set the controlling player to whichever is there
            PlayingPlayer = game1.ControllingPlayer;

            playList = new Playlist(Game.CoolRock, Game.DeadDrop, Game.DelayRock,
                                                Game.PulseRock);
            IsFadedOut = false;

            this.game1 = game1;

            // make it classic, to play a classic map
            gameMode = GameMode.Classic;

            switch (rounds)
            {
                case Rounds.Ten:
                    numberOfRounds = 10;
                    break;
                case Rounds.Twenty:
                    numberOfRounds = 20;
                    break;
                case Rounds.Thirty:
                    numberOfRounds = 30;
                    break;
                case Rounds.Endless:
                    numberOfRounds = 2147483646;
                    break;
            }

            difficulty = gameDifficulty;
            switch (difficulty)
            {
                case GameDifficulty.Easy:
                    players[PlayingPlayer] = new Player(150, 225);  // set cash/current cash
                    break;
                case GameDifficulty.Medium:
                    players[PlayingPlayer] = new Player(125, 200);  // set cash/current cash
                    break;
                case GameDifficulty.Hard:
                    players[PlayingPlayer] = new Player(100, 175);  // set cash/current cash
                    break;
                case GameDifficulty.Impossible:
                    players[PlayingPlayer] = new Player(75, 150);  // set cash/current cash
                    break;
            }

            if (rounds != Rounds.Endless)
                elementRounds = new ElementRounds(this, numberOfRounds);
            else
                elementRounds = new ElementRounds(this, 1000);
            ui = new Orb_Tower_Defense.UI(this);

            // Any other number leaves this.map unset and toLoad at its default of Done, so no
            // loading happens.
            switch (map)
            {
                case 1:
                    this.map = new ClassicMap1(this);
                    toLoad = MapTextureToLoad.Map1;
                    break;
                case 2:
                    this.map = new ClassicMap2(this);
                    toLoad = MapTextureToLoad.Map2;
                    break;
                case 3:
                    this.map = new ClassicMap3(this);
                    toLoad = MapTextureToLoad.Map3;
                    break;
                case 4:
                    this.map = new ClassicMap4(this);
                    toLoad = MapTextureToLoad.Map4;
                    break;
                case 5:
                    this.map = new ClassicMap5(this);
                    toLoad = MapTextureToLoad.Map5;
                    break;
            }
            towerManager = new ClassicTowerManager(this);
            if (rounds != Rounds.Endless)
                currentRound = new ClassicRound(this, numberOfRounds);
            else
                currentRound = new ClassicRound(this, 1000);
            RoundOver();
            paused = false;

            ssm = new SpecialStructureManager(this);

            pauseMenu = new PauseMenu(this);

            // Only this constructor resets TimePlayed explicitly.
            players[PlayingPlayer].TimePlayed = new TimeSpan(0);

            thread = new System.Threading.Thread(Loadmap);
            thread.Start();
        }
        #endregion

        #region Map Loading
        /// <summary>
        /// Done comes first, so an unset field counts as nothing to load.
        /// </summary>
        enum MapTextureToLoad
        {
            Done,
            Map1,
            Map2,
            Map3,
            Map4,
            Map5,
            Random,
            Freestyle,
        }

        /// <summary>
        /// Volatile because the loader thread writes it and Update and Draw on the game thread read
        /// it.
        /// </summary>
        volatile MapTextureToLoad toLoad;
        System.Threading.Thread thread;
        /// <summary>
        /// Runs on the loader thread. Textures are kept on the map classes and loaded only when
        /// still null, so later games reuse them.
        /// </summary>
        private void Loadmap()
        {
            switch (toLoad)
            {
                // Map1 always rebuilds its map after the check, while maps 2 to 5 rebuild only
                // when they load for the first time and otherwise keep the constructor's instance.
                case MapTextureToLoad.Map1:
                    if (ClassicMap1.MapTexture == null)
                    {
                        ClassicMap1.MapTexture = game1.LoadTextureFromStream("Maps\\ClassicMap1.jpg");
                        ClassicMap1.MapGridTexture = game1.Content.Load<Texture2D>("Textures\\Map\\Classic\\ClassicMap1Grid");
                    }
                    map = new ClassicMap1(this);
                    break;
                case MapTextureToLoad.Map2:
                    if (ClassicMap2.MapTexture == null)
                    {
                        ClassicMap2.MapTexture = game1.LoadTextureFromStream("Maps\\ClassicMap2.jpg");
                        ClassicMap2.MapGridTexture = game1.Content.Load<Texture2D>("Textures\\Map\\Classic\\ClassicMap2Grid");
                        map = new ClassicMap2(this);
                    }
                    break;
                case MapTextureToLoad.Map3:
                    if (ClassicMap3.MapTexture == null)
                    {
                        ClassicMap3.MapTexture = game1.LoadTextureFromStream("Maps\\ClassicMap3.jpg");
                        ClassicMap3.MapGridTexture = game1.Content.Load<Texture2D>("Textures\\Map\\Classic\\ClassicMap3Grid");
                        map = new ClassicMap3(this);
                    }
                    break;
                case MapTextureToLoad.Map4:
                    if (ClassicMap4.MapTexture == null)
                    {
                        ClassicMap4.MapTexture = game1.LoadTextureFromStream("Maps\\ClassicMap4.jpg");
                        ClassicMap4.MapGridTexture = game1.Content.Load<Texture2D>("Textures\\Map\\Classic\\ClassicMap4Grid");
                        map = new ClassicMap4(this);
                    }
                    break;
                case MapTextureToLoad.Map5:
                    if (ClassicMap5.MapTexture == null)
                    {
                        ClassicMap5.MapTexture = game1.LoadTextureFromStream("Maps\\ClassicMap5.jpg");
                        ClassicMap5.MapGridTexture = game1.Content.Load<Texture2D>("Textures\\Map\\Classic\\ClassicMap5Grid");
                        map = new ClassicMap5(this);
                    }
                    break;
                // Random loads only the map image and no grid texture.
                case MapTextureToLoad.Random:
                    if (RandomMap.MapTexture == null)
                    {
                        RandomMap.MapTexture = game1.LoadTextureFromStream("Maps\\RandomMap.jpg");
                    }
                    break;
                case MapTextureToLoad.Freestyle:
                    if (FreestyleMap.MapTexture == null)
                    {
                        FreestyleMap.MapTexture = game1.LoadTextureFromStream("Maps\\FreestyleMap.jpg");
                        FreestyleMap.MapGridTexture = game1.Content.Load<Texture2D>("Textures\\Map\\Freestyle\\FreestyleMapGrid");
                    }
                    break;
            }
            // Set last, after the textures and the map are assigned, because this switches Update
            // and Draw from loading to play.
            toLoad = MapTextureToLoad.Done;
            thread = null;
        }
        #endregion

        /// <summary>
        /// Moves to the next round number. Once it passes numberOfRounds or reaches 1001, it steps
        /// back one, plays the victory sound and shows the win screen. For example, in a Ten game,
        /// finishing round 10 gives 11, which goes back to 10 and wins.
        /// </summary>
        public override void RoundOver()
        {
            currentRoundNumber++;

            if (currentRoundNumber == 1001 || currentRoundNumber > numberOfRounds)
            {
                currentRoundNumber--;
                game1.soundEffectPlayer.PlaySound("victory");
                if(!SandBoxMode)
                    players[PlayingPlayer].GameOverScreen = new WinScreen(players[PlayingPlayer].Health, players[PlayingPlayer].HealthMax, players[PlayingPlayer].TowersBuilt, players[PlayingPlayer].TowersSold, players[PlayingPlayer].UpgradesPurchased, players[PlayingPlayer].CreepsKilled, players[PlayingPlayer].TimePlayed, true);
                else
                    players[PlayingPlayer].GameOverScreen = new WinScreen(0, 0, players[PlayingPlayer].TowersBuilt, players[PlayingPlayer].TowersSold, players[PlayingPlayer].UpgradesPurchased, players[PlayingPlayer].CreepsKilled, players[PlayingPlayer].TimePlayed, true);

                return;
            }

            // Round 1 passes elementRounds[1] as both the current and the previous round; later
            // rounds pass the round before as the previous one.
            if (gameMode == GameMode.Random)
            {
                currentCourse = new RandomCourse(this);
            }

            // passing the currentRound and the previous round for colors/resting time
            if (currentRoundNumber - 1 == 0)
                currentRound.MakeNextRound(elementRounds[currentRoundNumber], elementRounds[1], currentRoundNumber);
            else
                currentRound.MakeNextRound(elementRounds[currentRoundNumber], elementRounds[currentRoundNumber - 1], currentRoundNumber);
        }
        //set the pause to false or true, so it takes the to gamepad states
        public override void Pause(int Player, bool overridePause = false)
        {
            // Start toggles pause, overridePause forces it on, and the menu always reopens at its
            // top page. Once a game-over screen is up, the same call returns to the main menu
            // instead.
            pausedPlayer = Player;
            if(players[PlayingPlayer].GameOverScreen == null)
            {
                paused = !paused;
                if (overridePause)
                    paused = true;
                pauseMenu.state = PauseMenu.States.PauseMenu;
            }
            else
                game1.GoToMainMenu();
        }
        /// <summary>
        /// The lose screen records the round reached out of the total.
        /// </summary>
        void gameOver()
        {
            game1.soundEffectPlayer.PlaySound("defeat");
            players[PlayingPlayer].GameOverScreen = new LoseScreen(currentRoundNumber, numberOfRounds, players[PlayingPlayer].TowersBuilt, players[PlayingPlayer].TowersSold, players[PlayingPlayer].UpgradesPurchased, players[PlayingPlayer].CreepsKilled, players[PlayingPlayer].TimePlayed, true);
        }
        /// <summary>
        /// Milliseconds gathered toward the next loading-dot step.
        /// </summary>
        int dotDelay = 0;
        /// <summary>
        /// Number of dots after "loading", cycling 0 to 3.
        /// </summary>
        int dotCount = 0;
        /// <summary>
        /// Does nothing but animate the loading dots until the map is loaded.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if(toLoad == MapTextureToLoad.Done)
            {
                if (!IsFadedOut)
                {
                    // Keeps fading the menu music each frame until FadeOut reports it has
                    // finished, then starts the game playlist.
                    IsFadedOut = game1.songPlayer.FadeOut(.03f);
                    if (IsFadedOut)
                    {
                        game1.songPlayer.SetPlaylist(playList);
                        game1.songPlayer.PlayAll();
                        game1.MusicVolume = game1.MusicVolume;
                    }
                }
                if (startColor.A != 0)
                {
                    // Fades the black start overlay by 15 alpha per frame, so starting from 255 it
                    // is gone after 17 frames.
                    startColor.A -= 15;
                }

                // if there is a gameover screen up, don't do anything
                if (players[PlayingPlayer].GameOverScreen == null)
                {
                    // Play time uses real frame time, and it keeps counting while paused but stops
                    // once a game-over screen appears.
                    players[PlayingPlayer].TimePlayed += gameTime.ElapsedGameTime;

                    if (!paused) // only update if game isn't paused
                    {
                        if (Game1.newGamePadState[PlayingPlayer].Triggers.Right > 0.5f)
                        {
                            // Holding the right trigger past half replaces the frame time with 48
                            // ms times the trigger value, e.g. a full trigger gives 48 ms per
                            // frame, about three times normal speed at 60 fps; 0.6 gives 28 ms
                            // after truncation.
                            gameTime = new GameTime(gameTime.TotalGameTime, new TimeSpan(0, 0, 0, 0, (int)(48f * Game1.newGamePadState[PlayingPlayer].Triggers.Right)));
                        }
                        ssm.Update(gameTime);
                        if (currentRound != null)
                            currentRound.Update(gameTime);
                        // Systems are only updated in this order when not paused; the pause menu
                        // gets input otherwise.
                        towerManager.Update(gameTime);    // first update the tower manager, which checks its towers for targets
                        ui.Update(gameTime);
                    }
                    else
                        pauseMenu.Update(gameTime, pausedPlayer);
                }
                else
                {
                    players[PlayingPlayer].GameOverScreen.Update();
                }

                // Applied even while paused or after game over.
                if (SandBoxMode)
                    players[PlayingPlayer].Cash = 10000;

                // check to see if the start button is pressed to pause the game
                if (Game1.oldGamePadState[PlayingPlayer].Buttons.Start == ButtonState.Pressed &&
                    Game1.newGamePadState[PlayingPlayer].Buttons.Start == ButtonState.Released)
                {
                    // Triggered on the release of Start, so one press toggles pause once.
                    Pause(PlayingPlayer);
                }
                // When the controlling pad disconnects, the game pauses only if it is not paused
                // already, since Pause toggles, and then reports the disconnect.
                if (Game1.oldGamePadState[game1.ControllingPlayer].IsConnected && !Game1.newGamePadState[game1.ControllingPlayer].IsConnected)
                {
                    if (!paused)
                        Pause(game1.ControllingPlayer);
                    this.ControllerDisconnected(game1.ControllingPlayer);
                }
                // Reconnecting only clears the disconnect message; the game stays paused.
                if (!Game1.oldGamePadState[game1.ControllingPlayer].IsConnected && Game1.newGamePadState[game1.ControllingPlayer].IsConnected)
                {
                    IsPlayerDisconnected = false;
                }
            }
            else
            {
                // Adds a dot about every half second, so the text cycles through four states.
                dotDelay += gameTime.ElapsedGameTime.Milliseconds;
                if (dotDelay > 500)
                {
                    dotDelay = 0;
                    dotCount++;
                    if (dotCount > 3)
                        dotCount = 0;
                }
            }
        }
        
        /// <summary>
        /// Everything is drawn in one sprite batch using Game1.effect, back to front.
        /// </summary>
        public override void Draw(SpriteBatch sb)
        {
            sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);
            if (toLoad == MapTextureToLoad.Done)
            {
                // Layer order: map, spots, special structures, burn effects, creeps, towers, tower
                // effects, path, then UI.
                map.Draw(sb);               // first draw the map
                currentRound.DrawSpots(sb);
                ssm.Draw(sb);

                towerManager.DrawBurn(sb);
                currentRound.Draw(sb);      // draw the creep after the tower base/range
                towerManager.Draw(sb);
                towerManager.DrawEffects(sb);
                currentRound.DrawPath(sb);
                ui.Draw(sb);

                // The game-over screen takes the place of the pause menu when both would apply.
                if (players[PlayingPlayer].GameOverScreen != null)
                {
                    players[PlayingPlayer].GameOverScreen.Draw(sb);
                }
                else if (paused)
                {
                    pauseMenu.Draw(sb);
                }
                if (startColor.A != 0)
                {
                    // The fading black overlay goes over the game and its menus, shifted by the
                    // negative of game1.offset.
                    sb.Draw(Game.BlackScreen, -game1.offset, startColor);
                }

                if (IsPlayerDisconnected)
                {
                    // The disconnect message is drawn last, on top of everything else.
                    DrawDisconnect(sb);
                }
            }
            else
            {
                // Centred on an 800-pixel width using the width of the longest text, so the start
                // of the word does not move as dots appear.
                sb.DrawString(MainMenu.Font, dotCount == 0 ? "loading" : dotCount == 1 ? "loading." : dotCount == 2 ? "loading.." : "loading...", new Vector2((800 - MainMenu.Font.MeasureString("loading...").X) / 2f, 210), Color.White);
            }
            sb.End();
        }

        /// <summary>
        /// In sandbox mode health is not lowered, but the check still runs.
        /// </summary>
        public override void CreepEscaped()
        {
            if (!SandBoxMode)
                players[PlayingPlayer].Health--;

            if (players[PlayingPlayer].Health <= 0)
            {
                // The end
                gameOver();
            }
        }
    }
}
