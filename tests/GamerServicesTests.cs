/*
 * Drives the real game through a GameDriver with button sequences and checks how the trial copy,
 * the purchase offer, sign-in, online privileges and presence steer the main and multiplayer
 * menus. Each test builds its own driver in a using block, so the constructor's reset (trial on,
 * nobody signed in) holds at the start and Dispose ends the game before the next test. Tests that
 * need another start set Guide.IsTrialMode or call Guide.ShowSignIn after the driver is built and
 * before the first menu input. Private menu states are read by name through GameDriver.Field and
 * compared as strings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Orb_Tower_Defense.Tests
{
    public class GamerServicesTests
    {
        // Yes is chosen at first; Right moves to No.
        [Fact]
        public void BuyGameNoReturnsToTheMenu()
        {
            using (GameDriver driver = new GameDriver())
            {
                // Start leaves the title, then Down and A reach the purchase question, as the
                // assertion below checks.
                driver.Go(Pad.Start, Pad.Down, Pad.A);
                Assert.Equal(MainMenu.MenuStates.BuyGame, Game1.mainMenu.State);
                driver.Go(Pad.Right, Pad.A);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
                // Declining touches no Guide screen, so the list of gamers stays as empty as the
                // driver left it.
                Assert.Empty(Gamer.SignedInGamers);
            }
        }

        [Fact]
        public void BuyGameYesSignsInFirstThenOpensTheMarketplace()
        {
            using (GameDriver driver = new GameDriver())
            {
                // Nobody signed in: the marketplace refuses and the sign-in opens.
                driver.Go(Pad.Start, Pad.Down, Pad.A, Pad.A);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
                Assert.True(Gamer.SignedInGamers[PlayerIndex.One].Privileges.AllowOnlineSessions);
                // Signed in: the marketplace opens, sells nothing, and the menu is back.
                driver.Go(Pad.A);
                Assert.Equal(MainMenu.MenuStates.BuyGame, Game1.mainMenu.State);
                driver.Go(Pad.A);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
                // Nothing was bought, so the copy is still a trial, and closing the marketplace
                // does not leave the game set to exit later.
                Assert.True(Guide.IsTrialMode);
                Assert.False(Game1.ShouldExitOnResume);
            }
        }

        [Theory]
        [InlineData(false, false, true, false)]  // No: the game exits
        [InlineData(true, false, false, false)]  // Yes, nobody signed in: sign-in, back to the menu
        [InlineData(true, true, true, true)]     // Yes, signed in: exits as the marketplace closes
        public void ExitOffersThePurchaseFirst(bool yes, bool signedIn, bool exits, bool exitsOnResume)
        {
            using (GameDriver driver = new GameDriver())
            {
                bool exiting = false;
                driver.Game.Exiting += (s, e) => exiting = true;
                if (signedIn)
                    Guide.ShowSignIn(1, false);
                // Start, then Right three times along the main menu and A, reaches the exit
                // question.
                driver.Go(Pad.Start, Pad.Right, Pad.Right, Pad.Right, Pad.A);
                Assert.Equal(MainMenu.MenuStates.Exit, Game1.mainMenu.State);
                // Only the No row moves off the default Yes.
                if (!yes)
                    driver.Go(Pad.Right);
                driver.Go(Pad.A);
                Assert.Equal(exits, exiting);
                // exiting is set by the handler hooked above; only the signed-in Yes row has
                // ShouldExitOnResume set alongside it.
                Assert.Equal(exitsOnResume, Game1.ShouldExitOnResume);
                if (!exits)
                {
                    Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
                    // Only the Yes row without a profile stays in the game, and its sign-in has
                    // put Player One in.
                    Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                }
            }
        }

        // Random mode, difficulty pushed right past hard to sandbox, then Play.
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void SandboxIsForTheFullGame(bool trial, bool sandbox)
        {
            using (GameDriver driver = new GameDriver())
            {
                // Set after the driver is built, because its constructor turns the trial back on.
                Guide.IsTrialMode = trial;
                driver.Go(Pad.Start, Pad.A, Pad.A, Pad.A, Pad.Down, Pad.Right, Pad.Right, Pad.Right, Pad.Down, Pad.A);
                // Game1.game holds the started game; its SandBoxMode shows whether the difficulty
                // could move past hard.
                Assert.Equal(sandbox, ((SinglePlayerGame)Game1.game).SandBoxMode);
            }
        }

        // Play, Multiplayer, down to Xbox LIVE Match and A.
        static object OpenXboxLive(GameDriver driver)
        {
            driver.Go(Pad.Start, Pad.A, Pad.Right, Pad.A, Pad.Down, Pad.A);
            // playMenu and multiplayerMenu are private fields read by name. The menu object is
            // returned so callers can read its state after later presses.
            return GameDriver.Field<object>(GameDriver.Field<object>(Game1.mainMenu, "playMenu"), "multiplayerMenu");
        }

        [Fact]
        public void XboxLiveInTheTrialOffersThePurchase()
        {
            using (GameDriver driver = new GameDriver())
            {
                object menu = OpenXboxLive(driver);
                // The state is compared by its ToString name, so the test never names the private
                // enum type.
                Assert.Equal("NotAvaible", GameDriver.Field<object>(menu, "state").ToString());
                driver.Go(Pad.A);
                Assert.Equal("BuyGame", GameDriver.Field<object>(menu, "state").ToString());
                // Right then A declines the offer, so no sign-in happens and the menu goes back to
                // the multiplayer choice.
                driver.Go(Pad.Right, Pad.A);
                Assert.Equal("TypeOfMultiplayer", GameDriver.Field<object>(menu, "state").ToString());
                Assert.Empty(Gamer.SignedInGamers);
            }
        }

        [Fact]
        public void XboxLiveWithoutAProfileOpensTheSignIn()
        {
            using (GameDriver driver = new GameDriver())
            {
                Guide.IsTrialMode = false;
                object menu = OpenXboxLive(driver);
                Assert.Equal("TypeOfMultiplayer", GameDriver.Field<object>(menu, "state").ToString());
                Assert.True(Gamer.SignedInGamers[PlayerIndex.One].Privileges.AllowOnlineSessions);
                driver.Go(Pad.A);
                Assert.Equal("HostOrJoin", GameDriver.Field<object>(menu, "state").ToString());
            }
        }

        [Fact]
        public void XboxLiveWithoutOnlinePrivilegesOffersAnotherAccount()
        {
            using (GameDriver driver = new GameDriver())
            {
                Guide.IsTrialMode = false;
                // One gamer is signed in before the menu opens; with this profile the menu stops
                // at NoPerm instead of opening the sign-in.
                Guide.ShowSignIn(1, false);
                object menu = OpenXboxLive(driver);
                Assert.Equal("NoPerm", GameDriver.Field<object>(menu, "state").ToString());
                // Ok, then Yes to signing in with another account.
                driver.Go(Pad.A);
                Assert.NotNull(GameDriver.Field<object>(GameDriver.Field<object>(menu, "npb"), "yesNo"));
                driver.Go(Pad.A);
                Assert.Equal("TypeOfMultiplayer", GameDriver.Field<object>(menu, "state").ToString());
                // The second account is signed in beside the first, so two gamers are counted.
                Assert.Equal(2, Gamer.SignedInGamers.Count);
            }
        }

        [Fact]
        public void PresenceFollowsTheGameAndTheMenu()
        {
            using (GameDriver driver = new GameDriver())
            {
                // A gamer must be signed in, because the presence is read from SignedInGamers[0].
                Guide.ShowSignIn(1, false);
                driver.Go(Pad.Start, Pad.A, Pad.A, Pad.A, Pad.Down, Pad.Down, Pad.A);
                Assert.Equal(GamerPresenceMode.SinglePlayer, Gamer.SignedInGamers[0].Presence.PresenceMode);
                // No frame runs between this call and the assertion, so the presence changes
                // inside GoToMainMenu itself.
                driver.Game.GoToMainMenu();
                Assert.Equal(GamerPresenceMode.MainMenu, Gamer.SignedInGamers[0].Presence.PresenceMode);
            }
        }
    }
}
