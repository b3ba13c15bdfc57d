using System.Reflection;
using Xunit;
using MState = Orb_Tower_Defense.MainMenu.HelpMenu.MState;

namespace Orb_Tower_Defense.Tests
{
    /// <summary>
    /// Moves through the menus as a player does, and reads the menus' own fields where nothing
    /// public shows them.
    /// </summary>
    static class Menus
    {
        /// <summary>
        /// Presses each button in turn and waits out the menus' 200 ms between two moves.
        /// </summary>
        public static void Go(this GameDriver driver, params Pad[] buttons)
        {
            foreach (Pad button in buttons)
            {
                driver.Press(button);
                driver.Frames(10);
            }
        }

        /// <summary>
        /// Holds a direction for a number of frames (a slider moves every frame it is held).
        /// </summary>
        public static void HoldFor(this GameDriver driver, Pad button, int frames)
        {
            driver.Hold(button, true);
            driver.Frames(frames);
            driver.Hold(button, false);
            driver.Frames(2);
        }
    }

    public class MenuTests
    {
        [Theory]
        [InlineData(MainMenu.MenuStates.Play)]
        [InlineData(MainMenu.MenuStates.Help, Pad.Right)]
        [InlineData(MainMenu.MenuStates.Options, Pad.Right, Pad.Right)]
        [InlineData(MainMenu.MenuStates.Credits, Pad.Right, Pad.Right, Pad.Right, Pad.Down)]
        [InlineData(MainMenu.MenuStates.Credits, Pad.Down, Pad.Right)]
        public void MainMenuEntryOpensAndBGoesBack(MainMenu.MenuStates entry, params Pad[] moves)
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.Go(Pad.Start);
                driver.Go(moves);
                driver.Go(Pad.A);
                Assert.Equal(entry, Game1.mainMenu.State);
                driver.Go(Pad.B);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
                driver.Go(Pad.B);
                Assert.Equal(MainMenu.MenuStates.PressStart, Game1.mainMenu.State);
            }
        }

        // From the help menu's first row: each page opens, turns one page to the right (a
        // one-page screen stays), and B steps back out to the help menu and the main menu.
        [Theory]
        [InlineData(MState.TowerUpgrades, "ElectricTowerUpgrades", 1, Pad.A, Pad.A)]
        [InlineData(MState.TowerUpgrades, "WaterTowerUpgrades", 1, Pad.A, Pad.Right, Pad.A)]
        [InlineData(MState.TowerUpgrades, "PlantTowerUpgrades", 1, Pad.A, Pad.Right, Pad.Right, Pad.A)]
        [InlineData(MState.TowerUpgrades, "FireTowerUpgrades", 1, Pad.A, Pad.Right, Pad.Right, Pad.Right, Pad.A)]
        [InlineData(MState.HowToPlay, "RandomPage", 2, Pad.Right, Pad.A, Pad.A)]
        [InlineData(MState.HowToPlay, "ClassicPage", 1, Pad.Right, Pad.A, Pad.Right, Pad.A)]
        [InlineData(MState.HowToPlay, "FreestylePage", 2, Pad.Right, Pad.A, Pad.Right, Pad.Right, Pad.A)]
        [InlineData(MState.HowToPlay, "GeneralPage", 2, Pad.Right, Pad.A, Pad.Left, Pad.A)]
        [InlineData(MState.Controls, "ControlPage", 1, Pad.Right, Pad.Right, Pad.A)]
        [InlineData(MState.Chart, null, 0, Pad.Right, Pad.Right, Pad.Right, Pad.A)]
        public void HelpPageOpensTurnsAndGoesBack(MState screen, string page, int pageAfterTurn, params Pad[] moves)
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.Go(Pad.Start, Pad.Right, Pad.A);
                MainMenu.HelpMenu help = (MainMenu.HelpMenu)GameDriver.Field<object>(Game1.mainMenu, "helpMenu");
                driver.Go(moves);
                Assert.Equal(screen, help.State);
                if (page != null)
                {
                    MainMenu.HelpMenu.Page shown = (MainMenu.HelpMenu.Page)GameDriver.Field<object>(help, "page");
                    Assert.Equal(page, shown.GetType().Name);
                    driver.Go(Pad.Right);
                    Assert.Equal(pageAfterTurn, shown.pageNumber);
                }
                for (int i = 0; i < 4 && help.State != MState.Main; i++)
                    driver.Go(Pad.B);
                Assert.Equal(MState.Main, help.State);
                driver.Go(Pad.B);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
            }
        }

        [Fact]
        public void HelpPageStopsAtTheLast()
        {
            using (GameDriver driver = new GameDriver())
            {
                // How To Play, Orb TD In General: eleven pages.
                driver.Go(Pad.Start, Pad.Right, Pad.A, Pad.Right, Pad.A, Pad.Left, Pad.A);
                MainMenu.HelpMenu.Page page = (MainMenu.HelpMenu.Page)GameDriver.Field<object>(GameDriver.Field<object>(Game1.mainMenu, "helpMenu"), "page");
                for (int i = 0; i < 12; i++)
                    driver.Go(Pad.Right);
                Assert.Equal(11, page.pageNumber);
            }
        }

        [Fact]
        public void ZoomSliderStopsAtItsEnd()
        {
            using (GameDriver driver = new GameDriver())
            {
                // Options, Back, Video Options, then up to Width Zoom.
                driver.Go(Pad.Start, Pad.Right, Pad.Right, Pad.A, Pad.Down, Pad.Down, Pad.Right, Pad.A, Pad.Up, Pad.Up);
                driver.HoldFor(Pad.Right, 30);
                Assert.Equal(0.2f, driver.Game.settingsInfo.Width);
                Assert.Equal(1280 * 0.2f / 2, driver.Game.offset.X);
            }
        }

        [Fact]
        public void OptionsAreSavedOnLeavingAndLoadedAtTheNextStart()
        {
            string saveDir = GameDriver.NewFolder();
            using (GameDriver driver = new GameDriver(saveDir: saveDir))
            {
                // Options opens on Sound; down to Game Music and slide it left.
                driver.Go(Pad.Start, Pad.Right, Pad.Right, Pad.A, Pad.Down);
                driver.HoldFor(Pad.Left, 10);
                Assert.Equal(0.8f, driver.Game.MusicVolume);
                // Back, Video Options, up to Width Zoom and slide it left.
                driver.Go(Pad.Down, Pad.Right, Pad.A, Pad.Up, Pad.Up);
                driver.HoldFor(Pad.Left, 3);
                Assert.Equal(0.13f, driver.Game.settingsInfo.Width);
                Assert.Equal(1280 * 0.13f / 2, driver.Game.offset.X);
                driver.Go(Pad.B);
                Assert.Equal(MainMenu.MenuStates.MainMenu, Game1.mainMenu.State);
            }
            using (GameDriver driver = new GameDriver(saveDir: saveDir))
            {
                Assert.Equal(0.8f, driver.Game.MusicVolume);
                Assert.Equal(0.13f, driver.Game.settingsInfo.Width);
                Assert.Equal(1280 * 0.13f / 2, driver.Game.offset.X);
                // The options show them too.
                MainMenu.OptionsMenu options = Game1.mainMenu.optionsMenu;
                Assert.Equal(80, ((Slider)GameDriver.Field<object>(options, "musicSlider")).Value);
                Assert.Equal(39, ((Slider)GameDriver.Field<object>(options, "widthSlider")).Value);
            }
        }
    }
}
