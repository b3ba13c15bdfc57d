using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Orb_Tower_Defense.Tests
{
    /// <summary>
    /// Split-screen games played with virtual pads, from Play -> Multiplayer -> Split Screen Match
    /// through the lobby, the game and back.
    /// </summary>
    public class SplitScreenTests
    {
        // From the title: Play, Multiplayer, Split Screen Match; each pad joins with A, and a
        // second A on the first of them opens the lobby.
        static SplitScreenLobby OpenLobby(GameDriver driver, params int[] pads)
        {
            // Game1 loads the two map pictures on worker threads at the start; a player takes
            // longer than this to reach a game.
            while (MultiplayerMap1.MapTexture == null || MultiplayerMap2.MapTexture == null)
                driver.Frames(1);
            driver.Press(Pad.Start);
            driver.Press(Pad.A);
            driver.Axis(0, short.MaxValue);
            driver.Frames(2);
            driver.Axis(0, 0);
            driver.Press(Pad.A);
            driver.Press(Pad.A);
            foreach (int pad in pads)
                driver.Press(Pad.A, pad);
            driver.Press(Pad.A, pads[0]);
            return (SplitScreenLobby)Game1.lobby;
        }

        static SplitScreenGame StartGame(GameDriver driver, params int[] pads)
        {
            foreach (int pad in pads)
                driver.Press(Pad.Start, pad);
            return (SplitScreenGame)Game1.game;
        }

        // A at the centre of each pad's view opens the build wheel, the stick up picks the
        // electric tower, and A places it once the map has checked every spawn route (one a
        // frame). The pads press together. Returns the points of the map the views were centred
        // on.
        static Vector2[] BuildTower(GameDriver driver, SplitScreenGame game, params int[] pads)
        {
            Vector2[] centres = pads.Select(pad => new Vector2(400, 240) - game.map.TopCorner[pad]).ToArray();
            Hold(driver, Pad.A, pads);
            foreach (int pad in pads)
                driver.Axis(1, short.MinValue, pad);
            driver.Frames(2);
            foreach (int pad in pads)
                driver.Axis(1, 0, pad);
            Hold(driver, Pad.A, pads);
            driver.Frames(12);
            return centres;
        }

        static void Hold(GameDriver driver, Pad button, int[] pads)
        {
            foreach (int pad in pads)
                driver.Hold(button, true, pad);
            driver.Frames(2);
            foreach (int pad in pads)
                driver.Hold(button, false, pad);
            driver.Frames(2);
        }

        // LB opens the attack upgrades, the stick up picks electric, A buys twice and LB closes
        // them: 40 damage a hit kills a round-1 creep on either map.
        static void UpgradeElectricTwice(GameDriver driver, int pad)
        {
            driver.Press(Pad.LB, pad);
            driver.Axis(1, short.MinValue, pad);
            driver.Frames(2);
            driver.Axis(1, 0, pad);
            driver.Press(Pad.A, pad);
            driver.Press(Pad.A, pad);
            driver.Press(Pad.LB, pad);
        }

        [Fact]
        public void BothPadsJoinReadyAndStartAGame()
        {
            using (GameDriver driver = new GameDriver(2))
            {
                SplitScreenLobby lobby = OpenLobby(driver, 0, 1);

                Assert.Equal(new[] { "Player 1", "Player 2" }, lobby.players.Select(p => p.Name));
                driver.Press(Pad.Start, 1);
                Assert.True(lobby.players[1].IsReady);
                Assert.False(lobby.IsGamePlaying);
                SplitScreenGame game = StartGame(driver, 0);

                Assert.True(lobby.IsGamePlaying);
                Assert.Contains(game.Map, new[] { 1, 2 });
                Assert.NotNull(game.players[0]);
                Assert.NotNull(game.players[1]);
                Assert.Null(game.players[2]);
            }
        }

        [Fact]
        public void EachPlayerBuildsATowerInTheirOwnView()
        {
            // Pads 2 and 3 play; pad 1 stays out.
            using (GameDriver driver = new GameDriver(3))
            {
                OpenLobby(driver, 1, 2);
                SplitScreenGame game = StartGame(driver, 1, 2);
                driver.Frames(20);

                Vector2[] centres = BuildTower(driver, game, 1, 2);

                // Each view opens on its own spawn corner.
                Assert.NotEqual(centres[0], centres[1]);
                Assert.Equal(1, game.towerManager.GetTower((int)centres[0].X, (int)centres[0].Y).TowerOwner);
                Assert.Equal(2, game.towerManager.GetTower((int)centres[1].X, (int)centres[1].Y).TowerOwner);
                Assert.Equal(1000 - ElectricTowerBase.Price, game.players[1].Cash);
                Assert.Equal(1000 - ElectricTowerBase.Price, game.players[2].Cash);

                // Both views are drawn with their player's interface: the yellow money icon in
                // the top left of the upper view (x 150) and of the lower view (x 410, y 362).
                Color[] screen = new Color[1280 * 720];
                driver.Game.GraphicsDevice.GetBackBufferData(screen);
                foreach (Point icon in new[] { new Point(150 + 70, 45), new Point(410 + 70, 362 + 45) })
                {
                    Color c = screen[icon.X + 1280 * icon.Y];
                    Assert.True(c.R > 150 && c.G > 150 && c.B < 100, "no money icon at " + icon + ": " + c);
                }
            }
        }

        [Fact]
        public void AKillIsCreditedToTheTowerOwnerAndGameOverReturnsToTheLobby()
        {
            // Pads 2 and 3 play; pad 2 ("Player 2") makes the kills.
            using (GameDriver driver = new GameDriver(3))
            {
                SplitScreenLobby lobby = OpenLobby(driver, 1, 2);
                SplitScreenGame game = StartGame(driver, 1, 2);
                driver.Frames(20);
                BuildTower(driver, game, 1);
                UpgradeElectricTwice(driver, 1);
                driver.Press(Pad.RB, 1);
                driver.Press(Pad.RB, 2);
                driver.Axis(5, short.MaxValue, 1);
                driver.Axis(5, short.MaxValue, 2);
                for (int i = 0; i < 1000 && lobby.players.All(p => p.Tag == 0); i++)
                    driver.Frames(1);
                // Pads 2 and 3 joined, so the lobby's players (in join order) are not indexed by
                // pad: the kill goes to pad 2's own player.
                Assert.True(lobby.players[0].Tag > 0);
                Assert.Equal(1, lobby.players[0].ID);
                Assert.Equal(0, lobby.players[1].Tag);

                // The next creep to get through ends the game.
                game.players[1].Health = 1;
                game.players[2].Health = 1;
                for (int i = 0; i < 1500 && lobby.IsGamePlaying; i++)
                    driver.Frames(1);
                Assert.False(lobby.IsGamePlaying);
                Assert.Same(game, Game1.game);

                // The result shows for ten seconds, then the lobby lists the players by kills,
                // none of them ready, and a new game starts when both are.
                driver.Frames(570);
                Assert.Equal("Player 2", lobby.sortedPlayers[0].Name);
                Assert.True(lobby.sortedPlayers[0].Tag > 0);
                Assert.All(lobby.players, p => Assert.False(p.IsReady));
                SplitScreenGame next = StartGame(driver, 1, 2);
                Assert.NotSame(game, next);
                Assert.True(lobby.IsGamePlaying);
            }
        }

        [Fact]
        public void LobbyNamesFollowSignInAndSignOut()
        {
            using (GameDriver driver = new GameDriver(2))
            {
                // The first sign-in takes the first pad.
                Guide.ShowSignIn(1, false);
                SplitScreenLobby lobby = OpenLobby(driver, 0, 1);
                Assert.Equal(new[] { "Player One", "Player 2" }, lobby.players.Select(p => p.Name));

                Guide.ShowSignIn(1, false);
                Assert.Equal(new[] { "Player One", "Player Two" }, lobby.players.Select(p => p.Name));

                Guide.SignOut(PlayerIndex.One);
                Assert.Equal(new[] { "Player 1", "Player Two" }, lobby.players.Select(p => p.Name));
            }
        }

        // The map preview changes when enough players vote with X to skip the map: one of two,
        // two of three. A player's second X does not count.
        [Theory]
        [InlineData(2, 1)]
        [InlineData(3, 2)]
        public void SkipMapVoteNeedsEnoughPlayers(int players, int votes)
        {
            using (GameDriver driver = new GameDriver(players))
            {
                OpenLobby(driver, Enumerable.Range(0, players).ToArray());
                Color preview = PreviewPixel(driver);
                for (int pad = 0; pad < votes - 1; pad++)
                {
                    driver.Press(Pad.X, pad);
                    driver.Press(Pad.X, pad);
                }
                Assert.Equal(preview, PreviewPixel(driver));
                driver.Press(Pad.X, votes - 1);
                Assert.NotEqual(preview, PreviewPixel(driver));
            }
        }

        // A point inside the lobby's map preview; the two maps' previews differ in colour.
        static Color PreviewPixel(GameDriver driver)
        {
            Color[] screen = new Color[1280 * 720];
            driver.Game.GraphicsDevice.GetBackBufferData(screen);
            return screen[280 + 1280 * 510];
        }
    }
}
