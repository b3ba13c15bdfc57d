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

        // A at the centre of the pad's view opens the build wheel, the stick up picks the electric
        // tower, and A places it once the map has checked every spawn route (one a frame).
        // Returns the point of the map the view was centred on.
        static Vector2 BuildTower(GameDriver driver, SplitScreenGame game, int pad)
        {
            Vector2 centre = new Vector2(400, 240) - game.map.TopCorner[pad];
            driver.Press(Pad.A, pad);
            driver.Axis(1, short.MinValue, pad);
            driver.Frames(2);
            driver.Axis(1, 0, pad);
            driver.Press(Pad.A, pad);
            driver.Frames(12);
            return centre;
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

                Vector2 centre1 = BuildTower(driver, game, 1);
                Vector2 centre2 = BuildTower(driver, game, 2);

                // Each view opens on its own spawn corner.
                Assert.NotEqual(centre1, centre2);
                Assert.Equal(1, game.towerManager.GetTower((int)centre1.X, (int)centre1.Y).TowerOwner);
                Assert.Equal(2, game.towerManager.GetTower((int)centre2.X, (int)centre2.Y).TowerOwner);
                Assert.Equal(1000 - ElectricTowerBase.Price, game.players[1].CaCash);
                Assert.Equal(1000 - ElectricTowerBase.Price, game.players[2].CaCash);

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
        public void AKillIsCreditedToTheTowerOwnersLobbyPlayer()
        {
            // Pads 2 and 3 join, so the lobby's players (in join order) are not indexed by pad.
            using (GameDriver driver = new GameDriver(3))
            {
                SplitScreenLobby lobby = OpenLobby(driver, 1, 2);
                SplitScreenGame game = StartGame(driver, 1, 2);
                driver.Frames(20);
                BuildTower(driver, game, 1);

                // Both vote to start the round with RB and hold RT to speed it up.
                driver.Press(Pad.RB, 1);
                driver.Press(Pad.RB, 2);
                Assert.True(game.ui.HasStarted);
                driver.Axis(5, short.MaxValue, 1);
                driver.Axis(5, short.MaxValue, 2);
                for (int i = 0; i < 1000 && lobby.players.All(p => p.Tag == 0); i++)
                    driver.Frames(1);

                Assert.True(lobby.players[0].Tag > 0);
                Assert.Equal(1, lobby.players[0].ID);
                Assert.Equal(0, lobby.players[1].Tag);
            }
        }
    }
}
