using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using XnaPathfidingLibrary;
using Xunit;

namespace Orb_Tower_Defense.Tests
{
    /// <summary>
    /// The creeps' routes: Freestyle's open field and the two multiplayer maps, then the A* search
    /// they all run.
    /// </summary>
    public class PathSearchTests
    {
        // Starts a Freestyle game as the menu's Play builds it, and steps until its map has loaded.
        static SinglePlayerGame StartFreestyle(GameDriver driver, GameDifficulty difficulty, bool sandBox)
        {
            driver.Press(Pad.Start);
            SinglePlayerGame game = new SinglePlayerGame(driver.Game, Rounds.Ten, difficulty, GameMode.Freestyle, sandBox);
            Game1.game = game;
            driver.Until(() => FreestyleMap.MapTexture != null, 600);
            driver.Frames(20);
            return game;
        }

        // Scrolls field cell (x, y) under the cursor at the screen centre (400, 240).
        static void Aim(Game game, int x, int y)
        {
            game.map.TopCorner[game.PlayingPlayer] = new Vector2(400 - (75 + x * 75 + 37), 240 - (75 + y * 75 + 37));
        }

        // The field cell's centre in map pixels.
        static Vector2 Centre(int x, int y)
        {
            return new Vector2(75 + x * 75 + 37.5f, 75 + y * 75 + 37.5f);
        }

        // A on the cell opens the build menu, the stick to the right picks Fire, A builds.
        static void Build(GameDriver driver, Game game, int x, int y)
        {
            Aim(game, x, y);
            driver.Press(Pad.A);
            PickFireAndPressA(driver);
        }

        static void PickFireAndPressA(GameDriver driver)
        {
            driver.Axis(0, short.MaxValue);
            driver.Frames(2);
            driver.Axis(0, 0);
            driver.Press(Pad.A);
        }

        static Creep[] CreepsNear(Game game, Vector2 centre, float radius)
        {
            return game.currentRound.GetCreepsInCircle(new BoundingCircle(centre, radius));
        }

        // Right trigger fully down: each frame counts as 48 ms.
        static void FastForward(GameDriver driver, bool on)
        {
            driver.Axis(5, on ? short.MaxValue : short.MinValue);
        }

        [Fact]
        public void FreestyleCreepsWalkTheMiddleRowToTheEndAndEachCostsOneHealth()
        {
            using (GameDriver driver = new GameDriver())
            {
                SinglePlayerGame game = StartFreestyle(driver, GameDifficulty.Easy, false);
                Vector2[] route = ((FreestyleMap)game.map).Course.CoursePoints;
                // The empty field's shortest route: the entry, the middle row's 15 cells, the exit.
                Assert.Equal(17, route.Length);
                Assert.Equal(new Vector2(0, 375), route[0]);
                Assert.Equal(new Vector2(1200, 375), route[16]);
                Assert.All(route, p => Assert.Equal(375, p.Y));

                Player player = game.players[game.PlayingPlayer];
                HashSet<Creep> seen = new HashSet<Creep>();
                driver.Press(Pad.RB);
                FastForward(driver, true);
                for (int frame = 0; frame < 1500 && player.Health > player.HealthMax - 5; frame++)
                {
                    driver.Frames(1);
                    Creep[] walking = CreepsNear(game, new Vector2(600, 400), 2000);
                    seen.UnionWith(walking);
                    // On the field every creep keeps to the middle row's centre line.
                    foreach (Creep creep in walking)
                        if (creep.Position.X > 110 && creep.Position.X < 1235)
                            Assert.InRange(creep.Position.Y, 408f, 412f);
                }
                // With no towers a creep leaves play only by walking off the end.
                Assert.Equal(5, seen.Count(c => c.Dead));
                Assert.Equal(player.HealthMax - 5, player.Health);
            }
        }

        [Fact]
        public void PlacingATowerReplansTheRouteAndReaimsTheCreepsAlreadyWalking()
        {
            using (GameDriver driver = new GameDriver())
            {
                SinglePlayerGame game = StartFreestyle(driver, GameDifficulty.Easy, false);
                FreestyleMap map = (FreestyleMap)game.map;
                driver.Press(Pad.RB);
                FastForward(driver, true);
                driver.Until(() => CreepsNear(game, new Vector2(600, 400), 2000).Any(c => c.Position.X > 150), 600);
                FastForward(driver, false);

                // A tower on the middle row, in the walking creeps' way.
                Creep[] walking = CreepsNear(game, new Vector2(600, 400), 2000);
                Build(driver, game, 7, 4);
                Assert.NotNull(game.towerManager.GetTower(75 + 7 * 75, 75 + 4 * 75));
                Assert.DoesNotContain(new Vector2(600, 375), map.Course.CoursePoints);
                Assert.Equal(19, map.Course.CoursePoints.Length);

                // They go round it, and on to the end.
                Player player = game.players[game.PlayingPlayer];
                FastForward(driver, true);
                for (int frame = 0; frame < 1500 && !walking.All(c => c.Dead); frame++)
                {
                    driver.Frames(1);
                    Assert.Empty(CreepsNear(game, Centre(7, 4), 37));
                }
                Assert.True(walking.All(c => c.Dead));
                Assert.Equal(player.HealthMax - walking.Count(c => c.DeathCauseReachedEndOfCourse), player.Health);
            }
        }

        [Fact]
        public void ATowerClosingTheOnlyGapOrStandingOnACreepIsRefused()
        {
            using (GameDriver driver = new GameDriver())
            {
                // Impossible as the menu starts it: sandbox, so money never runs out.
                SinglePlayerGame game = StartFreestyle(driver, GameDifficulty.Hard, true);
                FreestyleMap map = (FreestyleMap)game.map;

                // A wall down column 7 with one gap, at the bottom.
                for (int y = 0; y < 8; y++)
                {
                    Build(driver, game, 7, y);
                    Assert.NotNull(game.towerManager.GetTower(75 + 7 * 75, 75 + y * 75));
                }
                Assert.Contains(new Vector2(600, 675), map.Course.CoursePoints);

                // A on the gap opens no build menu, and nothing is built.
                Aim(game, 7, 8);
                driver.Press(Pad.A);
                Assert.Equal(UI.UIStates.Main, game.ui.uiState[game.PlayingPlayer]);
                Assert.Null(game.towerManager.GetTower(75 + 7 * 75, 75 + 8 * 75));
                Assert.Contains(new Vector2(600, 675), map.Course.CoursePoints);

                // The build menu is opened on a cell of the route ahead of the creeps; once a creep
                // stands on it, A is refused with "Can't Place There".
                Vector2 node = map.Course.CoursePoints[3] / 75;
                int cx = (int)node.X - 1, cy = (int)node.Y - 1;
                driver.Press(Pad.RB);
                Aim(game, cx, cy);
                driver.Press(Pad.A);
                Assert.Equal(UI.UIStates.Building, game.ui.uiState[game.PlayingPlayer]);
                FastForward(driver, true);
                driver.Until(() => CreepsNear(game, Centre(cx, cy), 37).Length > 0, 600);
                FastForward(driver, false);
                PickFireAndPressA(driver);
                Assert.True(game.ui.drawCantBuildThere[game.PlayingPlayer]);
                Assert.Null(game.towerManager.GetTower(75 + cx * 75, 75 + cy * 75));
            }
        }

        // The UI's query before a multiplayer tower goes up: one route a call until it answers.
        static bool AllRoutesStayOpen(Game game, int x, int y)
        {
            IMultiplayerMap query = (IMultiplayerMap)game.towerManager;
            bool passed;
            query.StartTowerTrulyPlaceable(game.PlayingPlayer);
            int calls = 0;
            while (!query.IsTowerTrulyPlaceableUpdate(x, y, out passed, game.PlayingPlayer) && ++calls < 20)
            {
            }
            return passed;
        }

        [Theory]
        // Map 1: column 3, rows 3 to 8, closes the pocket of the TopLeft_Left spawn.
        [InlineData(1, 10, 3, 3)]
        // Map 2: column 10, rows 0 to 5, closes the pocket of the TopLeft spawn.
        [InlineData(2, 6, 10, 0)]
        public void MultiplayerMapBuildsEverySpawnRouteAndRefusesATowerThatBlocksOne(int mapNumber, int spawns, int wallX, int wallTop)
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.Press(Pad.Start);
                // As the split-screen lobby starts it, for the first pad.
                bool[] playing = new[] { true, false, false, false };
                SplitScreenLobby lobby = new SplitScreenLobby(driver.Game, playing);
                Game1.lobby = lobby;
                Game game = new SplitScreenGame(driver.Game, mapNumber, playing);
                Game1.game = game;

                // Two lanes a spawn, each an unbroken four-way route.
                FreestyleCourse[,] routes = ((IFrameUpdatePath)game.map).Course;
                for (int i = 0; i < spawns; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        Vector2[] points = routes[i, j].CoursePoints;
                        Assert.NotEmpty(points);
                        for (int k = 1; k < points.Length; k++)
                            Assert.Equal(75f, Vector2.Distance(points[k - 1], points[k]));
                    }
                }

                // Five towers of the wall leave a way out; the sixth would close it.
                for (int k = 0; k < 6; k++)
                {
                    int x = wallX * 75, y = (wallTop + k) * 75;
                    bool open = AllRoutesStayOpen(game, x, y);
                    Assert.Equal(k < 5, open);
                    if (open)
                        game.towerManager.PlaceTower(new FireTowerBase(new Vector2(x, y), game, 0), x, y);
                }
                lobby.CloseLobby();
            }
        }

        // Runs the game's search settings over a grid drawn as text: S start, E end, # blocked.
        // The map is made by size, as the game's are, or from a walkability table.
        static AStarSearch Search(params string[] rows)
        {
            return Search(false, SearchType.FourWay, rows);
        }

        static AStarSearch Search(bool fromTable, SearchType type, params string[] rows)
        {
            bool[,] table = new bool[rows.Length, rows[0].Length];
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[y].Length; x++)
                    table[y, x] = rows[y][x] != '#';
            XnaPathfidingLibrary.Map map = fromTable ? new XnaPathfidingLibrary.Map(table) : new XnaPathfidingLibrary.Map(rows[0].Length, rows.Length);
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    map.Nodes[x, y].Navigable = table[y, x];
                    if (rows[y][x] == 'S')
                        map.StartNode = map.Nodes[x, y];
                    else if (rows[y][x] == 'E')
                        map.EndNode = map.Nodes[x, y];
                }
            }
            AStarSearch search = new AStarSearch();
            search.Map = map;
            search.Heuristic = Heuristic.Manhattan;
            search.Orientation = SearchOrientation.Counterclockwise;
            search.Type = type;
            search.Configuration = SearchConfiguration.NotTimed;
            search.Start();
            search.Update();
            return search;
        }

        [Theory]
        // Round a wall.
        [InlineData(9, "S.#.E", "..#..", ".....")]
        // The straight way leads into a dead end; the shortest goes over the top.
        [InlineData(11, ".......", ".#####.", "S....#E")]
        // Walled off.
        [InlineData(0, "S.#..", "..#.E")]
        public void SearchFindsTheShortestRouteRoundBlockedNodesOrNone(int nodes, params string[] rows)
        {
            AStarSearch search = Search(rows);
            if (nodes == 0)
            {
                Assert.Equal(SearchState.FinishedNotFound, search.State);
                Assert.Empty(search.Path);
                return;
            }
            Assert.Equal(SearchState.FinishedFound, search.State);
            Assert.Equal(nodes, search.Path.Count);
            Assert.Same(search.Map.StartNode, search.Path[0]);
            Assert.Same(search.Map.EndNode, search.Path[nodes - 1]);
            for (int i = 1; i < nodes; i++)
            {
                Assert.True(search.Path[i].Navigable);
                Point a = search.Path[i - 1].Position, b = search.Path[i].Position;
                Assert.Equal(1, System.Math.Abs(a.X - b.X) + System.Math.Abs(a.Y - b.Y));
            }
        }

        /// <summary>
        /// A map that is wider than high, made from a walkability table or searched eight ways, is
        /// read [x, y] like the game's own.
        /// </summary>
        [Theory]
        [InlineData(true, SearchType.FourWay, 9)]
        [InlineData(false, SearchType.EightWay, 5)]
        public void WideMapIsSearchedTheRightWayRoundFromATableOrEightWays(bool fromTable, SearchType type, int nodes)
        {
            AStarSearch search = Search(fromTable, type, "S.#.E", "..#..", ".....");
            Assert.Equal(SearchState.FinishedFound, search.State);
            Assert.Equal(nodes, search.Path.Count);
            Assert.Equal(new Point(2, 2), search.Path[nodes / 2].Position);
            for (int i = 1; i < nodes; i++)
            {
                Point a = search.Path[i - 1].Position, b = search.Path[i].Position;
                Assert.True(search.Path[i].Navigable);
                Assert.Equal(1, System.Math.Max(System.Math.Abs(a.X - b.X), System.Math.Abs(a.Y - b.Y)));
            }
        }

        [Fact]
        public void ResetKeepsBlockedNodesBlocked()
        {
            AStarSearch search = Search("S.#.E", "..#..", ".....");
            search.Reset();
            search.Start();
            search.Update();
            Assert.False(search.Map.Nodes[2, 0].Navigable);
            Assert.Equal(9, search.Path.Count);
        }
    }
}
