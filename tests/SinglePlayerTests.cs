/*
 * Drives real single-player games through a GameDriver, pressing pad buttons and stepping frames
 * as a player would, then checks the public state of the game, its players, UI and tower manager.
 * Stick, Push and Radial turn cursor moves and radial-menu picks into stick deflections. Start
 * puts a game in Game1.game and waits for its map and music. RunRound plays one round at full
 * speed. The Jobs tests follow whole pad flows from menu to result screen. The Rules tests mostly
 * call game methods such as RoundOver, CreepEscaped, Attack and the tower upgrades directly, and
 * check the numbers they produce.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Orb_Tower_Defense.Tests
{
    /// <summary>
    /// Single-player games: built by the play menu, played with the pad until the win or lose
    /// screen. Map 1 of Classic is 11 by 8 cells of 75 px; the cursor starts over cell (5, 3),
    /// beside the path's column 4.
    /// </summary>
    public class SinglePlayerTests
    {
        #region Helpers
        /// <summary>
        /// Left stick, full deflection for 1 or -1; y is positive upward as on the pad.
        /// </summary>
        static void Stick(GameDriver d, int x, int y)
        {
            // 32767 is the largest short, so 1 or -1 gives full deflection and 0 centres the axis.
            d.Axis(0, (short)(x * 32767));
            // The y value is negated before it is written, so y = 1 (up) writes -32767 to axis 1.
            // Callers therefore give up as positive.
            d.Axis(1, (short)(-y * 32767));
        }

        /// <summary>
        /// Holds the stick one way for some frames; in the map view it scrolls 5 px a frame.
        /// </summary>
        static void Push(GameDriver d, int x, int y, int frames)
        {
            // In the map view the cursor scrolls 5 px a frame, so 15 frames is one 75 px cell. For
            // example, Push(d, 1, 0, 10) moves the map corner from (0, 0) to (-50, 0).
            Stick(d, x, y);
            d.Frames(frames);
            // The stick is centred and one more frame is run so the release is seen before the
            // next input. Without this, a following Press would still have the stick deflected.
            Stick(d, 0, 0);
            d.Frames(1);
        }

        /// <summary>
        /// A opens the radial menu (build, tower or attack upgrade), the stick picks a slice and
        /// is let go (the slice stays), A acts on it.
        /// </summary>
        static void Radial(GameDriver d, int x, int y, bool open = true)
        {
            // Pass open = false when the radial menu is already showing, as after A has selected a
            // tower or LB has opened the attack upgrades. A second A would then act on the slice
            // instead of opening the menu.
            if (open)
                d.Press(Pad.A);
            Stick(d, x, y);
            d.Frames(2);
            // The stick is let go before A is pressed. The slice stays chosen after release, so
            // pressing A at rest tests that the pick is remembered.
            Stick(d, 0, 0);
            d.Frames(2);
            d.Press(Pad.A);
        }

        // Slices of the radial menus: Electric/range up, Fire/melee right, Plant/sell down,
        // Water/move down-left.
        const int Up = 0, Right = 1, Down = 2, DownLeft = 3;
        /// <summary>
        /// Each row is the (x, y) stick direction for the slice constant of the same index, with y
        /// positive upward. Down is therefore (0, -1) and DownLeft is (-1, -1).
        /// </summary>
        static readonly int[,] Slice = { { 0, 1 }, { 1, 0 }, { 0, -1 }, { -1, -1 } };
        static void Radial(GameDriver d, int slice, bool open = true)
        {
            Radial(d, Slice[slice, 0], Slice[slice, 1], open);
        }

        /// <summary>
        /// Starts a game as the play menu does and steps until the map is loaded and the game's
        /// songs have replaced the menu's.
        /// </summary>
        static SinglePlayerGame Start(GameDriver d, SinglePlayerGame game)
        {
            // Game1.game is the game the driver's frames update and draw, so setting it alone
            // switches play from the menu to this game.
            Game1.game = game;
            // The game counts its time only once the map is loaded; the song fades in 34 frames.
            for (int i = 0; i < 300 && game.players[game.PlayingPlayer].TimePlayed < TimeSpan.FromMilliseconds(40 * 18); i++)
                d.Frames(1);
            // The placeholder songs last a second, so a slow frame may already have moved on.
            Assert.Contains(MediaPlayer.Queue.ActiveSong, game.playList.Songs);
            // Returns the same game it was given, so calls can be written inline, as in Start(d,
            // new SinglePlayerGame(...)).
            return game;
        }

        /// <summary>
        /// The int overload picks Classic map number 1; false turns sandbox off.
        /// </summary>
        static SinglePlayerGame Classic(GameDriver d, GameDifficulty difficulty = GameDifficulty.Easy, Rounds rounds = Rounds.Ten)
        {
            // Defaults to easy and ten rounds, which start the player with 225 cash and 150
            // health.
            return Start(d, new SinglePlayerGame(d.Game, rounds, difficulty, 1, false));
        }

        static Tower TowerAt(SinglePlayerGame game, int x, int y)
        {
            // Asks for a point 10 px inside the cell's top-left corner, so it finds the tower that
            // covers the cell. For example, cell (5, 3) is queried at (385, 235).
            return game.towerManager.GetTower(x * 75 + 10, y * 75 + 10);
        }

        /// <summary>
        /// RB starts the round; RT is held until it ends (or the game does). The frames are run
        /// without waiting out the 18 ms step (under RT every frame is 48 ms of game time anyway),
        /// and only every eighth is drawn, on the pad that plays the game.
        /// </summary>
        static void RunRound(GameDriver d, SinglePlayerGame game)
        {
            // The round number and pad are read before RB is pressed so the loop can stop when
            // RoundOver moves the number on. The same pad is used throughout, so a game played on
            // another pad works.
            int round = game.currentRoundNumber, pad = game.PlayingPlayer;
            d.Press(Pad.RB, pad);
            Assert.True(game.ui.HasStarted);
            d.Axis(5, short.MaxValue, pad);
            // With fixed time step off, each Frames(1) runs at once instead of waiting 18 ms. The
            // test then takes less wall time, while RT keeps each step at 48 ms of game time.
            d.Game.IsFixedTimeStep = false;
            // The loop is capped at 6000 frames and also stops when a win or lose screen appears,
            // since the round number does not change then.
            for (int i = 0; i < 6000 && game.currentRoundNumber == round && game.players[pad].GameOverScreen == null; i++)
            {
                // SuppressDraw skips the next Draw, so only every eighth frame is drawn.
                if (i % 8 != 0)
                    d.Game.SuppressDraw();
                d.Frames(1);
            }
            // The fixed step is restored and RT released (a trigger rests at short.MinValue) so
            // the following frames and presses run at normal speed.
            d.Game.IsFixedTimeStep = true;
            d.Axis(5, short.MinValue, pad);
            d.Frames(1);
        }

        static Color[] Screen(GameDriver d)
        {
            // 1280 by 720 is the back buffer size these tests read. A pixel (x, y) is at index y *
            // 1280 + x.
            Color[] pixels = new Color[1280 * 720];
            d.Game.GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }
        #endregion

        #region Jobs
        /// <summary>
        /// Walks Play, Singleplayer, Classic, 10 rounds, easy and map 1 with the pad, then checks
        /// the game that is built and its loading.
        /// </summary>
        [Fact]
        public void PlayMenuStartsClassicMapOneWhichLoadsAndPlaysTheGameSongs()
        {
            using (GameDriver d = new GameDriver())
            {
                d.Press(Pad.Start);
                d.Press(Pad.A);         // Play
                d.Press(Pad.A);         // Singleplayer
                // The 12-frame waits keep two moves more than 200 ms apart (12 × 18 ms = 216 ms).
                // A move made sooner would be ignored by the menus.
                d.Frames(12);
                d.Press(Pad.Right);     // Random -> Classic
                d.Press(Pad.A);
                d.Frames(12);
                d.Press(Pad.Down);      // Rounds -> Difficulty (10 rounds, easy stay chosen)
                d.Frames(12);
                d.Press(Pad.Down);      // -> Select a Map
                d.Press(Pad.A);
                for (int i = 0; i < 2; i++)
                {
                    d.Frames(12);
                    d.Press(Pad.Left);  // the map bar opens on map 3
                }
                // Up to this point the menu's song is still the active one.
                Assert.Equal(MainMenu.WallpaperSong, MediaPlayer.Queue.ActiveSong);
                d.Press(Pad.A);

                // Assert.IsType both checks the type and returns the game already cast.
                SinglePlayerGame game = Assert.IsType<SinglePlayerGame>(Game1.game);
                Assert.Equal(GameMode.Classic, game.gameMode);
                Assert.Equal(10, game.numberOfRounds);
                Assert.Equal(GameDifficulty.Easy, game.difficulty);
                Assert.Equal(1, game.currentRoundNumber);
                Assert.Equal(225, game.players[0].Cash);
                Assert.Equal(150, game.players[0].Health);

                // "loading" on black while the map picture is read on its own thread.
                Color[] loading = Screen(d);
                // While the map loads, the top-left pixel is black and the white "loading" text is
                // somewhere on screen.
                Assert.Equal(Color.Black, loading[10]);
                Assert.Contains(loading, c => c == Color.White);

                Start(d, game);
                Assert.IsType<ClassicMap1>(game.map);
                // Read as a plain file from Maps/, not through the content pipeline.
                Assert.Equal(1825, ClassicMap1.MapTexture.Width);
                d.Frames(1);
                // One drawn frame after loading, the map covers the top-left pixel, so it is no
                // longer black.
                Assert.NotEqual(Color.Black, Screen(d)[10]);

                // A Classic game made by its mode, as Random and Freestyle are, loads map one too.
                ClassicMap1.MapTexture = null;
                game = Start(d, new SinglePlayerGame(d.Game, Rounds.Ten, GameDifficulty.Easy, GameMode.Classic, false));
                Assert.IsType<ClassicMap1>(game.map);
                Assert.Equal(1825, ClassicMap1.MapTexture.Width);
            }
        }

        /// <summary>
        /// The cursor stays at the screen centre (400, 240) and the map scrolls under it. The map
        /// corner is limited so the cursor can reach only cells 0 to 10 across and 0 to 7 down.
        /// </summary>
        [Fact]
        public void CursorScrollsTheMapWithinItsLimits()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Push(d, 1, 0, 10);
                Assert.Equal(new Vector2(-50, 0), game.map.TopCorner[0]);
                // 11 cells: the last column's right part stays under the cursor.
                Push(d, 1, -1, 200);
                // The corner stops at (-420, -355). The cursor is then over map point (820, 595),
                // which is cell (10, 7), as the next two lines work out.
                Assert.Equal(new Vector2(-420, -355), game.map.TopCorner[0]);
                Assert.Equal(10, (int)(400 - game.map.TopCorner[0].X) / 75);
                Assert.Equal(7, (int)(240 - game.map.TopCorner[0].Y) / 75);
                Push(d, -1, 1, 200);
                // Pushing back up-left stops at corner (400, 240), which puts the cursor over map
                // point (0, 0).
                Assert.Equal(new Vector2(400, 240), game.map.TopCorner[0]);
            }
        }

        /// <summary>
        /// Builds one tower of each element on the four cells (5, 3), (6, 3), (6, 4) and (5, 4),
        /// moving one cell between builds.
        /// </summary>
        [Fact]
        public void RadialMenuBuildsATowerOfEachElementPaidFromCash()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                game.players[0].Cash = 500;
                Radial(d, Right);
                Assert.IsType<FireTowerBase>(TowerAt(game, 5, 3));
                Assert.Equal(400, game.players[0].Cash);
                Push(d, 1, 0, 15);
                Radial(d, DownLeft);
                Assert.IsType<WaterTowerBase>(TowerAt(game, 6, 3));
                Push(d, 0, -1, 15);
                Radial(d, Down);
                Assert.IsType<PlantTowerBase>(TowerAt(game, 6, 4));
                Push(d, -1, 0, 15);
                Radial(d, Up);
                Assert.IsType<ElectricTowerBase>(TowerAt(game, 5, 4));
                // Fire, Water and Plant cost 100 each and Electric 120, so 500 − 420 leaves 80.
                Assert.Equal(500 - 100 - 100 - 100 - 120, game.players[0].Cash);
                Assert.Equal(4, game.players[0].TowersBuilt);
                Assert.Equal(UI.UIStates.Main, game.ui.uiState[0]);
            }
        }

        /// <summary>
        /// The starting cash is exactly the Fire base price plus three range tiers and three melee
        /// tiers, 2100 in all. The final check of 0 cash therefore proves every price was charged
        /// in full.
        /// </summary>
        [Fact]
        public void TowerUpgradesAlongRangeAndMeleePathsToTheFourthTier()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                game.players[0].Cash = 100 + 175 + 300 + 525 + 100 + 150 + 275 + 475;
                Radial(d, Right);
                // A on a built tower selects it and shows its upgrade radial, so the following
                // picks pass open = false.
                d.Press(Pad.A);                 // selects the tower
                Assert.Equal(UI.UIStates.TowerSelected, game.ui.uiState[0]);
                Radial(d, Up, false);           // range
                Assert.IsType<FireTowerRange>(TowerAt(game, 5, 3));
                Radial(d, Up, false);
                Radial(d, Up, false);
                Assert.IsType<FireTowerRange2>(TowerAt(game, 5, 3));
                Assert.Equal(Tower.TowerTier.FourR, TowerAt(game, 5, 3).tier);
                // Each upgrade replaces the tower with a new object, and the UI's selection is
                // expected to follow the replacement.
                Assert.Same(TowerAt(game, 5, 3), game.ui.selectedTower[0]);
                d.Press(Pad.B);
                Push(d, 0, -1, 15);
                Radial(d, Right);
                d.Press(Pad.A);
                Radial(d, Right, false);        // melee
                Assert.IsType<FireTowerMelee>(TowerAt(game, 5, 4));
                Radial(d, Right, false);
                Radial(d, Right, false);
                Assert.IsType<FireTowerMelee2>(TowerAt(game, 5, 4));
                Assert.Equal(Tower.TowerTier.FourM, TowerAt(game, 5, 4).tier);
                Assert.Equal(0, game.players[0].Cash);
                Assert.Equal(6, game.players[0].UpgradesPurchased);
            }
        }

        /// <summary>
        /// The last range Plant tower's shot splashes the creeps near its target; with none near,
        /// it ends once its hit has played.
        /// </summary>
        [Fact]
        public void LastRangePlantShotWithNoCreepNearToSplashEnds()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Round round = game.currentRound;
                round.StartRound();
                // GameTime takes total time and then elapsed time. One update of 999 ms spawns
                // exactly one creep, which Assert.Single checks.
                round.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(999)));
                Creep creep = Assert.Single(round.GetCreepsInCircle(new BoundingCircle(Vector2.Zero, 100000)));
                PlantTowerRange2.PlantAttack shot = new PlantTowerRange2.PlantAttack(creep.bCircle.position, creep, 0);
                // The shot gets at most 500 updates of 18 ms, about 9 s of game time, to report
                // Done.
                for (int i = 0; i < 500 && !shot.Done; i++)
                    shot.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(18)));
                Assert.True(creep.Dead);
                Assert.True(shot.Done);
            }
        }

        [Fact]
        public void SoldTowerPaysItsShareAndFreesItsCell()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Radial(d, Right);
                d.Press(Pad.A);
                Radial(d, Down, false);
                Assert.Null(TowerAt(game, 5, 3));
                // A Fire tower costs 100 and sells for (int)(100 × 0.65) = 65, so 225 − 100 + 65 =
                // 190.
                Assert.Equal(225 - 100 + 65, game.players[0].Cash);
                Assert.Equal(1, game.players[0].TowersSold);
                Assert.Equal(UI.UIStates.Main, game.ui.uiState[0]);
                // Building again on the same cell succeeds only because selling freed it.
                Radial(d, Right);
                Assert.IsType<FireTowerBase>(TowerAt(game, 5, 3));
            }
        }

        [Fact]
        public void TowerMovesOnlyBeforeTheRoundStarts()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Radial(d, Right);
                d.Press(Pad.A);
                Radial(d, DownLeft, false);     // Move
                Assert.Equal(UI.UIStates.TowerMoving, game.ui.uiState[0]);
                Push(d, 1, 0, 15);
                d.Press(Pad.A);
                Assert.Null(TowerAt(game, 5, 3));
                Tower tower = Assert.IsType<FireTowerBase>(TowerAt(game, 6, 3));
                // The tower's position is the top-left corner of cell (6, 3): 6 × 75 = 450 and 3 ×
                // 75 = 225.
                Assert.Equal(new Vector2(450, 225), tower.Position);

                d.Press(Pad.RB);
                Assert.True(game.ui.HasStarted);
                d.Press(Pad.A);
                // Once the round runs, the Move slice cancels. The state returns to Main and the
                // same tower object stays on its cell.
                Radial(d, DownLeft, false);     // Move is Cancel once the round runs
                Assert.Equal(UI.UIStates.Main, game.ui.uiState[0]);
                Assert.Same(tower, TowerAt(game, 6, 3));
            }
        }

        /// <summary>
        /// Each attack upgrade is bought from the LB radial, which stays open between picks until
        /// LB closes it.
        /// </summary>
        [Fact]
        public void LBBuysTheAttackUpgradeOfEachElement()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                game.players[0].Cash = 1000;
                d.Press(Pad.LB);
                Assert.Equal(UI.UIStates.AttackUpgrade, game.ui.uiState[0]);
                Radial(d, Up, false);
                Radial(d, Right, false);
                Radial(d, Right, false);
                Radial(d, Down, false);
                Radial(d, DownLeft, false);
                Player player = game.players[0];
                Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { player.ElectricUpgrades, player.FireUpgrades, player.PlantUpgrades, player.WaterUpgrades });
                // Most picks cost 50, but the second Fire upgrade costs 55.
                Assert.Equal(1000 - 50 - 50 - 55 - 50 - 50, player.Cash);
                d.Press(Pad.LB);
                Assert.Equal(UI.UIStates.Main, game.ui.uiState[0]);
            }
        }

        /// <summary>
        /// Buys spikes for 100 and tar for 75 on the path cell (4, 3), then plays round 1 with no
        /// towers.
        /// </summary>
        [Fact]
        public void DPadPlacesSpikesWhichKillTwentyFiveCreepsAndTar()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Push(d, -1, 0, 15);             // over the path at (4, 3)
                d.Press(Pad.Left);
                Assert.Equal(UI.UIStates.SpecialBuild, game.ui.uiState[0]);
                d.Press(Pad.A);
                Assert.Equal(125, game.players[0].Cash);
                d.Press(Pad.Right);
                d.Press(Pad.A);
                Assert.Equal(50, game.players[0].Cash);
                d.Press(Pad.B);

                RunRound(d, game);
                // 79 creeps, 25 of them on the spikes; the round bonus on easy is 79 * 0.75.
                Assert.Equal(150 - (79 - 25), game.players[0].Health);
                // The cash shows that kills by spikes pay no bounty. Only the round bonus of 59 is
                // added, which is 79 × 0.75 = 59.25 rounded down.
                Assert.Equal(50 + 59, game.players[0].Cash);
            }
        }

        [Fact]
        public void RBStartsARoundWhereTowersKillForBountyAndEscapesCostHealth()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Assert.Equal(GameDifficulty.Easy, game.difficulty);
                Radial(d, Right);
                // Thirty frames left is two cells and fifteen up is one, so the second Fire tower
                // goes to cell (3, 2). The two towers leave 225 − 200 = 25 cash.
                Push(d, -1, 0, 30);
                Push(d, 0, 1, 15);
                Radial(d, Right);               // (3, 2), inside the path's bend
                RunRound(d, game);

                Player player = game.players[0];
                Assert.Equal(2, game.currentRoundNumber);
                Assert.False(game.ui.HasStarted);
                Assert.True(player.CreepsKilled > 0);
                Assert.Equal(150 - (79 - player.CreepsKilled), player.Health);
                // Each kill pays 2 on easy Classic, and the round bonus of 59 is added at the end.
                Assert.Equal(25 + 2 * player.CreepsKilled + 59, player.Cash);
            }
        }

        /// <summary>
        /// Compares how far one creep moves in 20 frames without RT and in 20 frames with RT held.
        /// </summary>
        [Fact]
        public void RTSpeedsTheGameUp()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                d.Press(Pad.RB);
                BoundingCircle all = new BoundingCircle(Vector2.Zero, 5000);
                Creep creep = null;
                // Waits up to 200 frames for the first creep to appear. FindOldestCreep returns
                // null until then.
                for (int i = 0; i < 200 && (creep = game.currentRound.FindOldestCreep(all)) == null; i++)
                    d.Frames(1);
                float x0 = creep.Position.X;
                d.Frames(20);
                float x1 = creep.Position.X;
                d.Axis(5, short.MaxValue);
                d.Frames(20);
                float x2 = creep.Position.X;
                // The distance ratio should be close to 48 / 18 ≈ 2.67, the game time of a frame
                // under RT over a normal one. A margin of ±0.2 is allowed.
                Assert.InRange((x2 - x1) / (x1 - x0), 48 / 18f - 0.2f, 48 / 18f + 0.2f);
            }
        }

        [Fact]
        public void RandomGameWalksANewCourseEachRoundAndWillNotStartOneThroughATower()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Start(d, new SinglePlayerGame(d.Game, Rounds.Endless, GameDifficulty.Easy, GameMode.Random, false));
                Assert.IsType<RandomMap>(game.map);
                // A tower can't go on the course: draw courses, as RoundOver does, until one passes
                // beside the cursor's cell (5, 3). The game stays in round 1, whose 79 creeps can't
                // take all the health.
                RandomCourse c;
                // (375, 225) is the centre of cell (5, 3), and the other four points are the
                // centres of its neighbours. The loop draws new courses until the cell itself is
                // clear and at least one neighbour is on the course.
                while (!(c = game.currentCourse).isNotOnPath(375, 225) || (c.isNotOnPath(300, 225) && c.isNotOnPath(450, 225) && c.isNotOnPath(375, 150) && c.isNotOnPath(375, 300)))
                    game.currentCourse = new RandomCourse(game);
                Radial(d, Right);
                Assert.IsType<FireTowerBase>(TowerAt(game, 5, 3));

                RandomCourse course = game.currentCourse;
                int round = game.currentRoundNumber;
                RunRound(d, game);
                Player player = game.players[0];
                Assert.Equal(round + 1, game.currentRoundNumber);
                Assert.NotSame(course, game.currentCourse);
                // Whether the tower kills depends on the draw; health counts only the escapes.
                Assert.Equal(150 - (75 + 4 * round - player.CreepsKilled), player.Health);

                // Ends rounds directly until a drawn course runs over the tower's cell.
                while (game.currentCourse.isNotOnPath(375, 225))
                    game.RoundOver();
                d.Press(Pad.RB);
                Assert.False(game.ui.HasStarted);
                // RB is refused while a tower stands on the course, and the UI raises its
                // tower-in-way flag.
                Assert.True(game.ui.drawTowerInWay[0]);
                d.Press(Pad.A);
                Radial(d, Down, false);         // sold
                d.Press(Pad.RB);
                Assert.True(game.ui.HasStarted);
            }
        }

        [Fact]
        public void FreestyleGameRunsARoundAlongTheSearchedRoute()
        {
            using (GameDriver d = new GameDriver())
            {
                // Freestyle on easy starts with 450 cash, so the Fire tower leaves 350, the base
                // of the final cash check.
                SinglePlayerGame game = Start(d, new SinglePlayerGame(d.Game, Rounds.Ten, GameDifficulty.Easy, GameMode.Freestyle, false));
                Assert.Equal(450, game.players[0].Cash);
                Radial(d, Right);
                Assert.IsType<FireTowerBase>(game.towerManager.GetTower(400, 390));
                RunRound(d, game);
                Assert.Equal(2, game.currentRoundNumber);
                Player player = game.players[0];
                Assert.True(player.CreepsKilled > 0);
                Assert.Equal(150 - (79 - player.CreepsKilled), player.Health);
                // Freestyle on easy pays 2 a kill and 82 as the round 1 bonus.
                Assert.Equal(350 + 2 * player.CreepsKilled + 82, player.Cash);
            }
        }

        [Fact]
        public void BossRoundChangesTheSongAndTheNextRoundChangesItBack()
        {
            using (GameDriver d = new GameDriver())
            {
                // Twenty rounds are used so that round 10 is a boss round and not the last round.
                SinglePlayerGame game = Classic(d, GameDifficulty.Easy, Rounds.Twenty);
                for (int i = 0; i < 9; i++)
                    game.RoundOver();
                Assert.Equal(10, game.currentRoundNumber);
                // Forty frames give the song change time to take effect before the active song is
                // checked.
                d.Frames(40);
                Assert.Equal(Game.Raw, MediaPlayer.Queue.ActiveSong);
                game.RoundOver();
                d.Frames(40);
                Assert.Contains(MediaPlayer.Queue.ActiveSong, game.playList.Songs);
            }
        }

        [Fact]
        public void GameSongThatEndsMovesOnToTheNextAndStopLeavesTheMusicStopped()
        {
            using (GameDriver d = new GameDriver())
            {
                // The game is set directly rather than through Start, so the menu's song is still
                // playing when recording begins.
                Game1.game = new SinglePlayerGame(d.Game, Rounds.Ten, GameDifficulty.Easy, 1, false);
                // The songs heard in turn, each once, until the second game song plays.
                var heard = new System.Collections.Generic.List<Song>();
                d.Until(() =>
                {
                    // (the queue is briefly empty while the player's thread starts the next song)
                    Song song = MediaPlayer.Queue.ActiveSong;
                    // A song is added only when it differs from the last one heard. The same song
                    // seen on many frames then counts once.
                    if (song != null && (heard.Count == 0 || heard[heard.Count - 1] != song))
                        heard.Add(song);
                    return heard.Contains(Game.DeadDrop);
                }, 1000);
                // The expected order is the menu's song, then the game's first song, then its
                // second, each once.
                Assert.Equal(new[] { MainMenu.WallpaperSong, Game.CoolRock, Game.DeadDrop }, heard);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                d.Game.songPlayer.Stop();
                // Ninety frames is longer than one placeholder song. Still being stopped
                // afterwards shows no next song was started.
                d.Frames(90);           // longer than a song
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            }
        }

        [Fact]
        public void WinScreenAfterTheLastRoundThenContinueToTheMainMenu()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Radial(d, Right);
                d.Press(Pad.A);
                // Building and selling one tower gives the win screen's towers built and sold
                // counts of 1 each.
                Radial(d, Down, false);         // sold
                for (int i = 0; i < 9; i++)
                    game.RoundOver();
                // Round 10 has 75 + 40 = 115 creeps. With no towers all of them escape, leaving
                // 150 − 115 = 35 health.
                RunRound(d, game);              // 115 creeps walk through
                WinScreen win = Assert.IsType<WinScreen>(game.players[0].GameOverScreen);
                Assert.Equal("Health: 35/150", win.AdditionalText);
                Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { win.towersBuilt, win.towersSold, win.upgradesPurchased, win.creepsKilled });
                // Winning does not move past the last round's number.
                Assert.Equal(10, game.currentRoundNumber);
                d.Press(Pad.A);
                Assert.Null(Game1.game);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
            }
        }

        [Fact]
        public void LoseScreenAtNoHealthThenContinueToTheMainMenu()
        {
            // Played on the second pad, which took the menus with Start on the title screen.
            using (GameDriver d = new GameDriver(2))
            {
                // Pressing Start with the second pad on the title screen gives that pad the menus.
                // The game is then played as players[1].
                d.Press(Pad.Start, 1);
                SinglePlayerGame game = Classic(d, GameDifficulty.Hard);
                // Six RoundOver calls bring the game to round 7, whose creeps take all of hard's
                // health.
                for (int i = 0; i < 6; i++)
                    game.RoundOver();
                RunRound(d, game);
                LoseScreen lose = Assert.IsType<LoseScreen>(game.players[1].GameOverScreen);
                Assert.Equal("Round: 7/10", lose.AdditionalText);
                Assert.Equal(0, game.players[1].Health);
                d.Press(Pad.A, 1);
                Assert.Null(Game1.game);
            }
        }

        [Fact]
        public void PauseMenuResumesOpensOptionsAsksBeforeMainMenuAndOffersThePurchaseOnExit()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                d.Press(Pad.Start);
                Assert.Equal(PauseMenu.States.PauseMenu, game.pauseMenu.state);
                // While the pause menu is open it reads the pad, so RB does not start the round.
                d.Press(Pad.RB);                // the pause menu has the pad
                Assert.False(game.ui.HasStarted);
                d.Press(Pad.A);                 // Resume
                d.Press(Pad.RB);
                Assert.True(game.ui.HasStarted);

                d.Press(Pad.Start);
                d.Press(Pad.Right);
                // The wait keeps the two Right moves far enough apart for the menu to take both.
                d.Frames(12);
                d.Press(Pad.Right);             // Options
                d.Press(Pad.A);
                Assert.Equal(PauseMenu.States.Options, game.pauseMenu.state);
                d.Press(Pad.B);
                Assert.Equal(PauseMenu.States.PauseMenu, game.pauseMenu.state);

                d.Frames(12);
                d.Press(Pad.Right);             // Exit
                d.Press(Pad.A);
                Assert.Equal(PauseMenu.States.Exit, game.pauseMenu.state);
                d.Press(Pad.A);                 // Yes: the trial offers the purchase first
                // On Yes, the exit is not immediate; showingExiting is set first.
                Assert.True(game.pauseMenu.showingExiting);
            }
        }

        [Fact]
        public void PauseMenuMainMenuAsksAreYouSure()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                d.Press(Pad.Start);
                d.Press(Pad.Right);             // Menu
                d.Press(Pad.A);
                Assert.Equal(PauseMenu.States.MainMenu, game.pauseMenu.state);
                // The confirmation opens on Yes, so one Right reaches No.
                d.Press(Pad.Right);             // No
                d.Press(Pad.A);
                Assert.Equal(PauseMenu.States.PauseMenu, game.pauseMenu.state);
                Assert.Same(game, Game1.game);
                // Menu is still highlighted, so A reopens the confirmation and A again takes its
                // first choice, Yes.
                d.Press(Pad.A);
                d.Press(Pad.A);                 // Yes
                Assert.Null(Game1.game);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
            }
        }
        #endregion

        #region Rules
        /// <summary>
        /// Any element other than Fire, Water or Plant, in practice Electric, falls through to an
        /// Electric tower.
        /// </summary>
        static Tower BaseTower(ElementType element, Game game)
        {
            switch (element)
            {
                case ElementType.Fire: return new FireTowerBase(Vector2.Zero, game, 0);
                case ElementType.Water: return new WaterTowerBase(Vector2.Zero, game, 0);
                case ElementType.Plant: return new PlantTowerBase(Vector2.Zero, game, 0);
                default: return new ElectricTowerBase(Vector2.Zero, game, 0);
            }
        }

        /// <summary>
        /// Runs both upgrade paths for each element and checks the price shown before each step
        /// against what the tower costs afterwards.
        /// </summary>
        [Fact]
        public void UpgradesCostWhatTheyShowAndTowersSellForTheirShareOfAllPaid()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Tower.TowerTier[][] paths = { new[] { Tower.TowerTier.TwoR, Tower.TowerTier.ThreeR, Tower.TowerTier.FourR },
                    new[] { Tower.TowerTier.TwoM, Tower.TowerTier.ThreeM, Tower.TowerTier.FourM } };
                foreach (ElementType element in new[] { ElementType.Fire, ElementType.Water, ElementType.Plant, ElementType.Electric })
                {
                    foreach (Tower.TowerTier[] path in paths)
                    {
                        Tower tower = BaseTower(element, game);
                        Assert.Equal(element == ElementType.Electric ? 120 : 100, tower.Cost);
                        int paid = tower.Cost;
                        // The sell price is 65 % of everything paid, rounded down. For a Fire
                        // base, 100 gives 65.
                        Assert.Equal((int)(paid * 0.65f), tower.SellPrice);
                        foreach (Tower.TowerTier tier in path)
                        {
                            // The step from the base reads upgrade1Cost for range or upgrade2Cost
                            // for melee; later steps read upgradeCost. The tower is replaced on
                            // the next line, so the price must be read first.
                            int shown = tier == Tower.TowerTier.TwoR ? tower.upgrade1Cost : tier == Tower.TowerTier.TwoM ? tower.upgrade2Cost : tower.upgradeCost;
                            tower = tier == Tower.TowerTier.TwoR ? tower.UpgradeRange() : tier == Tower.TowerTier.TwoM ? tower.UpgradeMelee() : tower.Upgrade();
                            Assert.Equal(tier, tower.tier);
                            Assert.Equal(element, tower.element);
                            Assert.Equal(shown, tower.Cost);
                            paid += tower.Cost;
                            // For example, after Fire's first range tier costing 175, paid is 275
                            // and the sell price is (int)178.75 = 178.
                            Assert.Equal((int)(paid * 0.65f), tower.SellPrice);
                            // upUpgrade stays true until the path's last tier, and there Upgrade
                            // returns null.
                            Assert.Equal(tier != path[2], tower.upUpgrade);
                        }
                        Assert.Null(tower.Upgrade());
                    }
                }
            }
        }

        [Fact]
        public void RefusedPlacementsAndUpgradesShowWhy()
        {
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Player player = game.players[0];
                // Two Fire towers on (5, 3) and (5, 4) leave 25 cash, too little for a third on
                // (5, 5).
                Radial(d, Right);
                Push(d, 0, -1, 15);
                Radial(d, Right);
                Assert.Equal(25, player.Cash);
                Push(d, 0, -1, 15);
                Radial(d, Right);
                Assert.True(game.ui.drawInsufficientFunds[0]);
                Assert.Null(TowerAt(game, 5, 5));
                Assert.Equal(25, player.Cash);

                // Upgrade buttons the cash can't pay for are drawn grey, and refused.
                Push(d, 0, 1, 15);
                d.Press(Pad.A);
                Color[] screen = Screen(d);
                // The range button is sampled at (640, 210) and the melee button at (800, 331),
                // since 221 × 1.5 = 331.5 truncates to 331.
                Color range = screen[210 * 1280 + 640], melee = screen[(int)(221 * 1.5f) * 1280 + 800];
                // Red and blue within 10 of each other is taken as grey for both buttons while the
                // cash is short.
                Assert.True(Math.Abs(range.R - range.B) < 10 && Math.Abs(melee.R - melee.B) < 10);
                Radial(d, Up, false);
                Assert.True(game.ui.drawInsufficientFunds[0]);
                Assert.IsType<FireTowerBase>(TowerAt(game, 5, 4));
                player.Cash = 1000;
                d.Frames(1);
                screen = Screen(d);
                range = screen[210 * 1280 + 640];
                melee = screen[(int)(221 * 1.5f) * 1280 + 800];
                // With 1000 cash the buttons regain their colours: the range pixel is far bluer
                // than red, and the melee pixel far redder than blue.
                Assert.True(range.B - range.R > 50 && melee.R - melee.B > 50);
                player.Cash = 25;
                d.Press(Pad.B);

                // Spikes can't go on a tower.
                d.Press(Pad.Left);
                d.Press(Pad.A);
                Assert.True(game.ui.drawCantBuildThere[0]);
                Assert.Equal(25, player.Cash);
                d.Press(Pad.B);

                // No build menu over the path.
                Push(d, -1, 0, 15);
                // One cell left of the selected tower is the path at (4, 4). A there opens no
                // build menu, and nothing is marked as being built.
                d.Press(Pad.A);
                Assert.Equal(UI.UIStates.Main, game.ui.uiState[0]);
                Assert.False(game.towerManager.BuildingTower[0]);
            }
        }

        /// <summary>
        /// For each mode and difficulty, kills all 79 creeps of round 1, then checks the cash and
        /// the boss round's bounty.
        /// </summary>
        [Fact]
        public void KillsPayBountyAndRoundsPayABonusByModeAndDifficulty()
        {
            // mode, difficulty, bounty, boss round bounty, round 1 bonus (79 creeps)
            object[][] table =
            {
                new object[] { GameMode.Classic, GameDifficulty.Easy, 2, 3, 59 },
                new object[] { GameMode.Classic, GameDifficulty.Medium, 1, 2, 31 },
                new object[] { GameMode.Classic, GameDifficulty.Hard, 1, 2, 19 },
                new object[] { GameMode.Freestyle, GameDifficulty.Easy, 2, 4, 82 },
                new object[] { GameMode.Freestyle, GameDifficulty.Medium, 2, 3, 59 },
                new object[] { GameMode.Freestyle, GameDifficulty.Hard, 2, 3, 51 },
            };
            using (GameDriver d = new GameDriver())
            {
                GameTime second = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(999));
                BoundingCircle all = new BoundingCircle(Vector2.Zero, 100000);
                foreach (object[] row in table)
                {
                    GameDifficulty difficulty = (GameDifficulty)row[1];
                    SinglePlayerGame game = Start(d, (GameMode)row[0] == GameMode.Classic ? new SinglePlayerGame(d.Game, Rounds.Ten, difficulty, 1, false)
                        : new SinglePlayerGame(d.Game, Rounds.Ten, difficulty, GameMode.Freestyle, false));
                    Player player = game.players[0];
                    int cash = player.Cash;
                    Round round = game.currentRound;
                    round.StartRound();
                    // Each pass advances the round by 999 ms and kills every creep on the field,
                    // until the round reports Done.
                    while (!round.Done)
                    {
                        round.Update(second);
                        foreach (Creep creep in round.GetCreepsInCircle(all))
                        {
                            // The second hit in the frame finds the creep dead and pays nothing.
                            creep.Attack(1000000, ElementType.Fire, 0);
                            creep.Attack(1000000, ElementType.Fire, 0);
                        }
                    }
                    Assert.Equal(79, player.CreepsKilled);
                    // For Classic on easy, for example, 79 × 2 + 59 = 217 is added to the starting
                    // cash.
                    Assert.Equal(cash + 79 * (int)row[2] + (int)row[4], player.Cash);
                    // Nine more rounds reach round 10, whose bounty is the boss-round column.
                    for (int i = 0; i < 9; i++)
                        game.RoundOver();
                    Assert.Equal((int)row[3], game.currentRound.GetBounty());
                }
            }
        }

        [Fact]
        public void EscapedCreepsCostOneHealthEachUntilTheLoseScreenButNotInSandbox()
        {
            using (GameDriver d = new GameDriver())
            {
                foreach (bool sandbox in new[] { false, true })
                {
                    SinglePlayerGame game = Start(d, new SinglePlayerGame(d.Game, Rounds.Ten, GameDifficulty.Hard, 1, sandbox));
                    Player player = game.players[0];
                    // RoundOver moves the game to round 2, the round the lose screen reports.
                    game.RoundOver();
                    for (int i = 0; i < 99; i++)
                        game.CreepEscaped();
                    // Hard starts with 100 health, so 99 escapes leave 1. In sandbox escapes cost
                    // nothing and health stays at 100.
                    Assert.Equal(sandbox ? 100 : 1, player.Health);
                    Assert.Null(player.GameOverScreen);
                    // The hundredth escape empties the health and shows the lose screen, except in
                    // sandbox.
                    game.CreepEscaped();
                    if (sandbox)
                        Assert.Null(player.GameOverScreen);
                    else
                        Assert.Equal("Round: 2/10", Assert.IsType<LoseScreen>(player.GameOverScreen).AdditionalText);
                }
            }
        }

        /// <summary>
        /// Each row plays to its last round with RoundOver and checks that one more call shows the
        /// win screen.
        /// </summary>
        [Fact]
        public void WinScreenFollowsTheLastRound()
        {
            // rounds, last round, sandbox, health line
            object[][] table =
            {
                new object[] { Rounds.Ten, 10, false, "Health: 150/150" },
                new object[] { Rounds.Thirty, 30, false, "Health: 150/150" },
                new object[] { Rounds.Endless, 1000, false, "Health: 150/150" },
                new object[] { Rounds.Twenty, 20, true, "Health: 0/0" },
            };
            using (GameDriver d = new GameDriver())
            {
                foreach (object[] row in table)
                {
                    SinglePlayerGame game = Start(d, new SinglePlayerGame(d.Game, (Rounds)row[0], GameDifficulty.Easy, 1, (bool)row[2]));
                    // Starting from round 1, last − 1 calls reach the last round. Endless stops at
                    // round 1000.
                    for (int i = 1; i < (int)row[1]; i++)
                        game.RoundOver();
                    Assert.Equal((int)row[1], game.currentRoundNumber);
                    Assert.Null(game.players[0].GameOverScreen);
                    game.RoundOver();
                    Assert.Equal((int)row[1], game.currentRoundNumber);
                    // A sandbox game's win screen reports its health as "0/0".
                    Assert.Equal((string)row[3], Assert.IsType<WinScreen>(game.players[0].GameOverScreen).AdditionalText);
                }
            }
        }

        [Fact]
        public void ElementDamageTable()
        {
            ElementType E = ElementType.Electric, F = ElementType.Fire, P = ElementType.Plant, W = ElementType.Water;
            // creep, attacker, multiplier
            object[][] table =
            {
                new object[] { E, E, 1f }, new object[] { E, F, 1f }, new object[] { E, P, 1f }, new object[] { E, W, 1f },
                new object[] { F, E, 1f }, new object[] { F, F, 1f }, new object[] { F, P, 0.75f }, new object[] { F, W, 1.25f },
                new object[] { P, E, 1f }, new object[] { P, F, 1.25f }, new object[] { P, P, 1f }, new object[] { P, W, 0.75f },
                new object[] { W, E, 1.25f }, new object[] { W, F, 0.75f }, new object[] { W, P, 1.25f }, new object[] { W, W, 1f },
            };
            using (GameDriver d = new GameDriver())
            {
                SinglePlayerGame game = Classic(d);
                Player player = game.players[0];
                // Each attack upgrade adds 5 damage to towers of its element.
                player.ElectricUpgrades = 1;
                player.FireUpgrades = 2;
                player.PlantUpgrades = 3;
                player.WaterUpgrades = 4;
                foreach (object[] row in table)
                {
                    ElementType attacker = (ElementType)row[1];
                    // The upgrade count matches the values set above for the attacking element.
                    int upgrades = attacker == E ? 1 : attacker == F ? 2 : attacker == P ? 3 : 4;
                    Creep creep = new Creep((ElementType)row[0], game, Vector2.Zero, 1000);
                    // Attack returns false here, since no hit in the table brings 1000 health to
                    // zero.
                    Assert.False(creep.Attack(100, attacker, 0));
                    // The remaining health is 1000 − (100 + 5 × upgrades) × multiplier. For
                    // example, Plant hitting a Water creep gives 1000 − 115 × 1.25 = 856.25.
                    Assert.Equal(1000 - (100 + 5 * upgrades) * (float)row[2], creep.Health, 3);
                }
            }
        }
        #endregion
    }
}
