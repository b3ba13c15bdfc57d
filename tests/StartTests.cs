/*
 * Boots the game through a GameDriver, confirms the title screen waits in PressStart, then presses
 * Start and expects MainMenu.
 */
using Xunit;

namespace Orb_Tower_Defense.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameLoadsToTitleAndStartOpensMainMenu()
        {
            // The using block disposes the driver even when an assertion fails.
            using (GameDriver driver = new GameDriver())
            {
                Assert.NotNull(MainMenu.Font);
                Assert.Equal(MainMenu.MenuStates.PressStart, Game1.mainMenu.State);
                driver.Press(Pad.Start);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
            }
        }
    }
}
