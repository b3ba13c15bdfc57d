using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace Orb_Tower_Defense.Tests
{
    /// <summary>
    /// Xbox LIVE matches through the in-process session stand-in: hosting from the menu, the
    /// lobby, a LiveGame played through its packets, finding with nothing to join, and leaving.
    /// </summary>
    public class LiveTests
    {
        static void Until(GameDriver driver, Func<bool> done, int maxFrames, string what)
        {
            Assert.True(driver.Until(done, maxFrames), what);
        }

        static object MultiplayerMenu()
        {
            return GameDriver.Field<object>(GameDriver.Field<object>(Game1.mainMenu, "playMenu"), "multiplayerMenu");
        }

        /// <summary>
        /// Moves the multiplayer menu's selection to the middle item named, pressing towards it
        /// and back: a slow frame can let a held press move the selection twice.
        /// </summary>
        static void MoveTo(GameDriver driver, string item, Pad towards, Pad back)
        {
            for (int i = 0; i < 6 && Selected() != item; i++)
            {
                driver.Press(i % 2 == 0 ? towards : back);
                driver.Frames(10);
            }
            Assert.Equal(item, Selected());
        }

        static string Selected()
        {
            return GameDriver.Field<object>(MultiplayerMenu(), "selectedState").ToString();
        }

        static string MenuState()
        {
            return GameDriver.Field<object>(MultiplayerMenu(), "state").ToString();
        }

        /// <summary>
        /// From the title to the Xbox LIVE Match screen (Host Match, Join Match): the copy is
        /// paid for, and the first A signs a profile in through the Guide the menu opens.
        /// </summary>
        static void ToLiveMatch(GameDriver driver)
        {
            Guide.IsTrialMode = false;
            driver.Press(Pad.Start);
            driver.Press(Pad.A);        // Play
            driver.Press(Pad.Right);    // Multiplayer
            driver.Press(Pad.A);
            MoveTo(driver, "XboxLive", Pad.Down, Pad.Up);
            driver.Press(Pad.A);        // no one signed in: the Guide signs Player One in
            Assert.True(Gamer.SignedInGamers[PlayerIndex.One].Privileges.AllowOnlineSessions);
            driver.Press(Pad.A);
            Assert.Equal("HostOrJoin", MenuState());
        }

        static LiveLobby HostMatch(GameDriver driver)
        {
            ToLiveMatch(driver);
            driver.Press(Pad.A);        // Host Match: "Creating Session...", then the lobby
            LiveLobby lobby = Assert.IsType<LiveLobby>(Game1.lobby);
            Until(driver, () => lobby.players.Count > 0, 5, "host joined");
            Assert.Equal("Player One", Assert.Single(lobby.players).Name);
            return lobby;
        }

        /// <summary>
        /// Readies the only gamer, so the host sends the set-up packet and starts the game. The
        /// maps are loaded on the game's own threads: they must be in before the game draws.
        /// </summary>
        static LiveGame StartMatch(GameDriver driver, LiveLobby lobby)
        {
            Until(driver, () => Loaded(MultiplayerMap1.MapTexture, driver) && Loaded(MultiplayerMap2.MapTexture, driver), 300, "maps loaded");
            driver.Press(Pad.Start);
            Assert.True(lobby.IsGamePlaying);
            LiveGame game = Assert.IsType<LiveGame>(Game1.game);
            Until(driver, () => game.ui != null, 10, "set-up packet applied");
            Assert.Equal(Gamer.SignedInGamers[0].Gamertag, game.session.FindGamerById((byte)game.players[game.PlayingPlayer].ID).Gamertag);
            return game;
        }

        static bool Loaded(Microsoft.Xna.Framework.Graphics.Texture2D texture, GameDriver driver)
        {
            return texture != null && texture.GraphicsDevice == driver.Game.GraphicsDevice;
        }

        static Vector2 Centre(LiveGame game)
        {
            return new Vector2(400, 240) - game.map.TopCorner[game.PlayingPlayer];
        }

        static Tower TowerAtCentre(LiveGame game)
        {
            Vector2 at = Centre(game);
            return game.towerManager.GetTower((int)at.X, (int)at.Y);
        }

        [Fact]
        public void HostedMatchPlaysARoundAndReturnsToTheLobbyAtGameOver()
        {
            using (GameDriver driver = new GameDriver())
            {
                LiveLobby lobby = HostMatch(driver);

                // The game is played on map 1, whose first view has creeps in the tower's reach:
                // map 2 is skipped.
                if (GameDriver.Field<int>(lobby, "MapToPlay") == 2)
                {
                    driver.Press(Pad.X);
                    Until(driver, () => GameDriver.Field<int>(lobby, "MapToPlay") == 1, 10, "map skipped");
                }
                LiveGame game = StartMatch(driver, lobby);
                Assert.Equal(1, game.Map);

                // A tower built with the pad goes out as a packet and is placed when it comes back.
                int cash = game.players[0].Cash;
                driver.Press(Pad.A);
                Assert.Equal(UI.UIStates.Building, game.ui.uiState[0]);
                driver.Axis(1, short.MinValue);     // up: Electric
                driver.Frames(2);
                driver.Axis(1, 0);
                driver.Press(Pad.A);
                Until(driver, () => TowerAtCentre(game) != null, 10, "tower placed");
                Assert.IsType<ElectricTowerBase>(TowerAtCentre(game));
                Assert.Equal(cash - ElectricTowerBase.Price, game.players[0].Cash);

                // The round vote starts the round; Back shows and hides the scoreboard.
                driver.Press(Pad.RB);
                Until(driver, () => game.ui.HasStarted, 10, "round started");
                driver.Press(Pad.Back);
                Assert.True(GameDriver.Field<PlayerScreen>(game, "playerScreen").IsShown);
                driver.Press(Pad.Back);
                Assert.False(GameDriver.Field<PlayerScreen>(game, "playerScreen").IsShown);

                // Speed up, and let the next creep out end the game.
                driver.Axis(5, short.MaxValue);
                Until(driver, () => game.players[0].SpeedUp, 10, "sped up");
                game.players[0].Health = 1;
                Until(driver, () => !lobby.IsGamePlaying, 1500, "game over");
                driver.Axis(5, short.MinValue);

                // The defeat shows over the lobby, whose list is sorted by the kills of the game.
                Assert.True(game.players[0].Health <= 0);
                Assert.True(GameDriver.Field<bool>(game, "done"));
                Assert.False(GameDriver.Field<bool>(game, "wasVic"));
                Assert.Same(lobby, Game1.lobby);
                NetworkGamer host = Assert.Single(GameDriver.Field<List<NetworkGamer>>(lobby, "gamers"));
                Assert.True((int)host.Tag > 0);
            }
        }

        [Fact]
        public void LobbySkipsTheMapAndLeavingItEndsTheSession()
        {
            using (GameDriver driver = new GameDriver())
            {
                LiveLobby lobby = HostMatch(driver);
                NetworkSession session = GameDriver.Field<NetworkSession>(lobby, "session");

                // Skip map: one vote of the one gamer picks the other map, once.
                int map = GameDriver.Field<int>(lobby, "MapToPlay");
                Assert.InRange(map, 1, 2);
                driver.Press(Pad.X);
                Until(driver, () => GameDriver.Field<int>(lobby, "MapToPlay") == 3 - map, 10, "map skipped");
                Assert.True(GameDriver.Field<bool>(lobby, "NoChange"));

                driver.Press(Pad.B);
                Assert.True(GameDriver.Field<bool>(lobby, "IsShowingAreYouSure"));
                driver.Press(Pad.A);        // Yes
                Assert.Null(Game1.lobby);
                Assert.True(session.IsDisposed);
                driver.Frames(2);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
            }
        }

        [Fact]
        public void FindingWithNothingToJoinShowsTheFailures()
        {
            using (GameDriver driver = new GameDriver())
            {
                ToLiveMatch(driver);
                MoveTo(driver, "Join", Pad.Down, Pad.Up);
                driver.Press(Pad.A);
                Assert.Equal("HostOrJoinJoin", MenuState());

                // Quick Match finds nothing: "Failed to Join a Match"; A goes back.
                driver.Press(Pad.A);
                Assert.Equal("FailJoin", MenuState());
                driver.Press(Pad.A);
                Assert.Equal("HostOrJoin", MenuState());

                // Select a Match lists nothing; Y refreshes, A joins nothing, B goes back.
                MoveTo(driver, "Join", Pad.Up, Pad.Down);
                driver.Press(Pad.A);
                MoveTo(driver, "SelectJoin", Pad.Right, Pad.Right);
                driver.Press(Pad.A);
                Assert.Equal("MatchList", MenuState());
                object matchList = GameDriver.Field<object>(MultiplayerMenu(), "matchList");
                Assert.Empty(GameDriver.Field<AvailableNetworkSessionCollection>(matchList, "sessions"));
                driver.Press(Pad.Y);
                Assert.Equal("None", GameDriver.Field<object>(matchList, "state").ToString());
                driver.Press(Pad.A);
                Assert.Null(Game1.lobby);
                Assert.Equal("None", GameDriver.Field<object>(matchList, "state").ToString());
                driver.Press(Pad.B);
                Assert.Equal("HostOrJoin", MenuState());
                Assert.True(GameDriver.Field<AvailableNetworkSessionCollection>(matchList, "sessions").IsDisposed);
            }
        }

        /// <summary>
        /// Each action LiveGame sends is applied when its packet comes back, on its turn: two turns,
        /// here two frames, after it was sent.
        /// </summary>
        [Theory]
        [InlineData("PlaceTower")]
        [InlineData("SellTower")]
        [InlineData("UpgradeTower")]
        [InlineData("UpgradeAttack")]
        [InlineData("PlaceSpecial")]
        [InlineData("VoteStartRound")]
        [InlineData("SpeedUp")]
        public void ActionPacketIsAppliedWhenItComesBack(string action)
        {
            using (GameDriver driver = new GameDriver())
            {
                LiveGame game = StartMatch(driver, HostMatch(driver));
                Player player = game.players[game.PlayingPlayer];
                byte owner = (byte)game.PlayingPlayer;
                int cash = player.Cash;
                Vector2 at = Centre(game);
                if (action == "SellTower" || action == "UpgradeTower")
                {
                    game.SendPlaceTower(ElementType.Electric, at, owner);
                    Until(driver, () => TowerAtCentre(game) != null, 5, "tower placed");
                    cash = player.Cash;
                }
                Tower tower = TowerAtCentre(game);

                // The host counts the time before the round down, a packet a second besides one
                // a turn; what a player sends then still comes back on its turn, two turns on.
                int seconds = game.SecondsTillGameStarts;
                Until(driver, () => game.SecondsTillGameStarts == seconds - 1, 80, "a second counted");

                switch (action)
                {
                    case "PlaceTower":
                        game.SendPlaceTower(ElementType.Fire, at, owner);
                        Until(driver, () => TowerAtCentre(game) != null, 2, "tower placed");
                        Assert.IsType<FireTowerBase>(TowerAtCentre(game));
                        Assert.Equal(cash - FireTowerBase.Price, player.Cash);
                        break;
                    case "SellTower":
                        game.SendSellTower(tower.position);
                        Until(driver, () => TowerAtCentre(game) == null, 2, "tower sold");
                        Assert.Equal(cash + tower.SellPrice, player.Cash);
                        Assert.Equal(1, player.TowersSold);
                        break;
                    case "UpgradeTower":
                        game.SendUpgradeTower(tower.element, tower.UpgradeRange().tier, tower.position, owner);
                        Until(driver, () => TowerAtCentre(game) != tower, 2, "tower upgraded");
                        Assert.IsType<ElectricTowerRange>(TowerAtCentre(game));
                        Assert.Same(TowerAtCentre(game), game.ui.selectedTower[owner]);
                        break;
                    case "UpgradeAttack":
                        game.SendUpgradeAttack(ElementType.Plant, owner);
                        Until(driver, () => player.PlantUpgrades == 1, 2, "attack upgraded");
                        Assert.Equal(0, player.FireUpgrades);
                        break;
                    case "PlaceSpecial":
                        game.SendPlaceSpecial(SpecialStructureManager.SpecialStructType.DealDamage, at);
                        game.SendPlaceSpecial(SpecialStructureManager.SpecialStructType.SlowDown, at);
                        Until(driver, () => GameDriver.Field<List<SpecialStructure>>(game.ssm, "structsTar").Count == 1, 2, "tar placed");
                        Assert.Single(GameDriver.Field<List<SpecialStructure>>(game.ssm, "structsSpikes"));
                        break;
                    case "VoteStartRound":
                        Assert.False(game.ui.HasStarted);
                        game.VoteToStartRound();
                        Until(driver, () => game.ui.HasStarted, 2, "round started");
                        Assert.Equal(0, game.VotesToStart);
                        Assert.False(player.IsReadyToStartRound);
                        break;
                    case "SpeedUp":
                        game.SendSpeedUp(true);
                        Until(driver, () => GameDriver.Field<bool>(game, "SpeedUpGame"), 2, "sped up");
                        game.SendSpeedUp(false);
                        Until(driver, () => !GameDriver.Field<bool>(game, "SpeedUpGame"), 2, "normal speed");
                        break;
                }
            }
        }
    }
}