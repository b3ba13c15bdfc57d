/*
 * Runs the help screen's menu logic: the constructor fixes every text and marker position once
 * from font measurements, and the other methods move through a nested state machine of sections
 * and sub pages. State holds the current section, tuState and htpState record whether a sub page
 * is open, and selectedState holds the highlighted entry. AButtonDown and Back move between these
 * states, create and show a page object when a sub page opens, and return true when the caller
 * should leave the help menu. Update fades the screen in after each state change, forwards the
 * frame to the open page and then reads the controlling player's thumbsticks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
    public partial class MainMenu:IYesNo
    {
        #region HelpMenu

        public partial class HelpMenu
        {
            #region Variables

            /// <summary>
            /// Sub page open inside How To Play; None means the list of modes is showing and no
            /// page is active.
            /// </summary>
            public enum HTPState { None, RandomPage, ClassicPage, FreestylePage, GeneralPage };
            /// <summary>
            /// Element whose upgrade page is open inside Tower Upgrades; None means the element
            /// list is showing.
            /// </summary>
            public enum TUState { None, Water, Fire, Plant, Electric };
            public TUState tuState;
            public HTPState htpState;

            public static Texture2D TypeChartTexture, FireUpgradeTexture, WaterUpgradeTexture, ElectricUpgradeTexture, PlantUpgradeTexture, Controls1, Controls2;

            /// <summary>
            /// Current help section; set it through State so that each change restarts the fade-in.
            /// </summary>
            MState state;
            /// <summary>
            /// Every assignment, even one to the same section, resets color to dim translucent
            /// gray, which Update then brightens frame by frame.
            /// </summary>
            public MState State { get { return state; } set { state = value; color = new Color(80, 80, 80, 80); } }
            /// <summary>
            /// Fade colour with all four channels kept equal; it starts at 80 and Update raises it
            /// to 255.
            /// </summary>
            Color color = new Color(80, 80, 80, 80);

            /// <summary>
            /// Screen positions, all computed once in the constructor from GameModeFont and Font
            /// measurements, so a font change needs a new HelpMenu to take effect.
            /// </summary>
            Vector2 TowerUpgradesTextPos,
                    TUElectricTextPos,
                    TUFireTextPos,
                    TUWaterTextPos,
                    TUPlantTextPos,
                    HTPTextPos,
                    HTPRandomTextPos,
                    HTPClassicTextPos,
                    HTPFreestyleTextPos,
                    HTPGeneralTextPos,
                    HTPTitle,
                    randomModeTextPos,
                    classicModeTextPos,
                    freestyleModeTextPos,
                    towerUpgradesDot,
                    howToPlayDot,
                    typeChartDot,
                    controlsDot;
            /// <summary>
            /// Marker positions under selectable words: dotsA holds Electric, Fire, Water, Plant in
            /// that order, which differs from the on-screen order; dotsB holds Random, Classic,
            /// Freestyle and the general entry.
            /// </summary>
            Vector2[] dotsA, dotsB;

            Vector2 ControlTextPos,
                    TypeChartTextPos,
                    TypeChartTitleTextPos,
                    ChartPosition,
                    backTextPosition;

            /// <summary>
            /// Back and Next button textures shared by all instances; loaded in Game1.LoadContent.
            /// </summary>
            public static Texture2D BackTexture, NextTexture;

            /// <summary>
            /// Sub page that is currently open; it is replaced with a new instance each time a sub
            /// page or the controls page is entered, and it keeps the last instance after that page
            /// is left.
            /// </summary>
            Page page;
            SelectedState selectedState;
            /// <summary>
            /// Countdown in milliseconds; Update lowers it each frame and stops once it reaches
            /// zero or below.
            /// </summary>
            int delay;

            #endregion

            #region Constructor

            /// <summary>
            /// Starts on the section list with Tower Upgrades highlighted and no sub page open.
            /// </summary>
            public HelpMenu()
            {
                htpState = HTPState.None;
                tuState = TUState.None;
                selectedState = SelectedState.SelectUpgrades;

                // Centres the two section names on one line inside the band from x 45 to x 755
                // (width 710): for a measured width of 310 the first word starts at (710 - 310) /
                // 2 + 45 = 245.
                float spot = MainMenu.GameModeFont.MeasureString("Tower Upgrades  How To Play").X;
                spot = 710 - spot;
                spot /= 2;
                spot += 45;

                TowerUpgradesTextPos = new Vector2(spot, 165);
                // Advances spot past "Tower Upgrades" and two spaces, so How To Play is placed on
                // the same line right after it.
                spot += MainMenu.GameModeFont.MeasureString("Tower Upgrades  ").X;
                // Centres a 26 pixel wide marker under the word and raises it 8 pixels into the
                // bottom of the text's measured height; every marker below uses this same formula.
                towerUpgradesDot = new Vector2((MainMenu.GameModeFont.MeasureString("Tower Upgrades").X - 26) / 2 + TowerUpgradesTextPos.X, TowerUpgradesTextPos.Y + MainMenu.GameModeFont.MeasureString("Tower Upgrades").Y - 8);

                // Places the four element names on one centred line at y 200, with each name
                // starting after the previous one plus two spaces.
                float spot2 = MainMenu.GameModeFont.MeasureString("Electric  Water  Plant  Fire").X;
                spot2 = 710 - spot2;
                spot2 /= 2;
                spot2 += 45;
                TUElectricTextPos = new Vector2(spot2, 200);
                spot2 += MainMenu.GameModeFont.MeasureString("Electric  ").X;
                TUWaterTextPos = new Vector2(spot2, 200);
                spot2 += MainMenu.GameModeFont.MeasureString("Water  ").X;
                TUPlantTextPos = new Vector2(spot2, 200);
                spot2 += MainMenu.GameModeFont.MeasureString("Plant  ").X;
                TUFireTextPos = new Vector2(spot2, 200);

                // Markers are built in index order Electric, Fire, Water, Plant, so code that
                // indexes dotsA must follow this order rather than the on-screen one.
                dotsA = new Vector2[4];
                dotsA[0] = new Vector2((MainMenu.GameModeFont.MeasureString("Electric").X - 26) / 2 + TUElectricTextPos.X, TUElectricTextPos.Y + MainMenu.GameModeFont.MeasureString("Electric").Y - 8);
                dotsA[1] = new Vector2((MainMenu.GameModeFont.MeasureString("Fire").X - 26) / 2 + TUFireTextPos.X, TUFireTextPos.Y + MainMenu.GameModeFont.MeasureString("Fire").Y - 8);
                dotsA[2] = new Vector2((MainMenu.GameModeFont.MeasureString("Water").X - 26) / 2 + TUWaterTextPos.X, TUWaterTextPos.Y + MainMenu.GameModeFont.MeasureString("Water").Y - 8);
                dotsA[3] = new Vector2((MainMenu.GameModeFont.MeasureString("Plant").X - 26) / 2 + TUPlantTextPos.X, TUPlantTextPos.Y + MainMenu.GameModeFont.MeasureString("Plant").Y - 8);
                
                // Uses spot as already advanced, so How To Play shares the y 165 line with Tower
                // Upgrades.
                HTPTextPos = new Vector2(spot, 165);
                howToPlayDot = new Vector2((MainMenu.GameModeFont.MeasureString("How To Play").X - 26) / 2 + HTPTextPos.X, HTPTextPos.Y + MainMenu.GameModeFont.MeasureString("How To Play").Y - 8);

                // The three mode names share one centred line at y 160, separated by three spaces.
                float spot3 = MainMenu.GameModeFont.MeasureString("Random   Classic   Freestyle").X;
                spot3 = 710 - spot3;
                spot3 /= 2;
                spot3 += 45;
                HTPRandomTextPos = new Vector2(spot3, 160);
                spot3 += MainMenu.GameModeFont.MeasureString("Random   ").X;
                HTPClassicTextPos = new Vector2(spot3, 160);
                spot3 += MainMenu.GameModeFont.MeasureString("Classic   ").X;
                HTPFreestyleTextPos = new Vector2(spot3, 160);
                // The general entry sits alone, centred across the full 800 pixel width at y 290,
                // below the mode names.
                HTPGeneralTextPos = new Vector2((800 - MainMenu.GameModeFont.MeasureString("Orb TD in General").X) / 2, 290);

                dotsB = new Vector2[4];

                // Each "Mode" caption is centred under its mode name and placed one line lower,
                // pulled up 5 pixels.
                randomModeTextPos = new Vector2((MainMenu.GameModeFont.MeasureString("Random").X - MainMenu.GameModeFont.MeasureString("Mode").X) / 2 + HTPRandomTextPos.X, HTPRandomTextPos.Y + MainMenu.GameModeFont.MeasureString("Random").Y-5);
                // These markers sit under the second line: twice the text height, minus 5 for the
                // caption offset and 8 for the marker overlap.
                dotsB[0] = new Vector2((MainMenu.GameModeFont.MeasureString("Random").X - 26) / 2 + HTPRandomTextPos.X, HTPRandomTextPos.Y + MainMenu.GameModeFont.MeasureString("Random").Y * 2 - 5 - 8);
                classicModeTextPos = new Vector2((MainMenu.GameModeFont.MeasureString("Classic").X - MainMenu.GameModeFont.MeasureString("Mode").X) / 2 + HTPClassicTextPos.X, HTPClassicTextPos.Y + MainMenu.GameModeFont.MeasureString("Classic").Y-5);
                dotsB[1] = new Vector2((MainMenu.GameModeFont.MeasureString("Classic").X - 26) / 2 + HTPClassicTextPos.X, HTPClassicTextPos.Y + MainMenu.GameModeFont.MeasureString("Classic").Y * 2 - 5 - 8);
                freestyleModeTextPos = new Vector2((MainMenu.GameModeFont.MeasureString("Freestyle").X - MainMenu.GameModeFont.MeasureString("Mode").X) / 2 + HTPFreestyleTextPos.X, HTPFreestyleTextPos.Y + MainMenu.GameModeFont.MeasureString("Freestyle").Y-5);
                dotsB[2] = new Vector2((MainMenu.GameModeFont.MeasureString("Freestyle").X - 26) / 2 + HTPFreestyleTextPos.X, HTPFreestyleTextPos.Y + MainMenu.GameModeFont.MeasureString("Freestyle").Y * 2 - 5 - 8);
                dotsB[3] = new Vector2((MainMenu.GameModeFont.MeasureString("Orb TD in General").X - 26) / 2 + HTPGeneralTextPos.X, HTPGeneralTextPos.Y + MainMenu.GameModeFont.MeasureString("Orb TD in General").Y - 8);

                // The title is centred across 800 pixels using Font, not GameModeFont.
                HTPTitle = new Vector2((800 - Font.MeasureString("How To Play").X) / 2, 60);
                // Centres the Type Chart title inside a 355 pixel area that starts at x 45.
                TypeChartTitleTextPos = new Vector2((355 - Font.MeasureString("Type Chart").X) / 2 + 45, 80);

                // Controls and Type Chart are centred as one string at y 250; Type Chart starts
                // after "Controls" and six spaces.
                ControlTextPos = new Vector2((800 - MainMenu.GameModeFont.MeasureString("Controls      Type Chart").X) / 2, 250);
                TypeChartTextPos = new Vector2((800 - MainMenu.GameModeFont.MeasureString("Controls      Type Chart").X) / 2 + MainMenu.GameModeFont.MeasureString("Controls      ").X, 250);
                controlsDot = new Vector2((MainMenu.GameModeFont.MeasureString("Controls").X - 26) / 2 + ControlTextPos.X, ControlTextPos.Y + MainMenu.GameModeFont.MeasureString("Controls").Y - 8);
                typeChartDot = new Vector2((MainMenu.GameModeFont.MeasureString("Type Chart").X - 26) / 2 + TypeChartTextPos.X, TypeChartTextPos.Y + MainMenu.GameModeFont.MeasureString("Type Chart").Y - 8);
                ChartPosition = new Vector2(241, 67);

                // Bottom-aligns the Back label so its text ends at y 420.
                backTextPosition = new Vector2(60, 420 - MainMenu.Font.MeasureString("Back").Y);
            }

            #endregion

            #region Show

            /// <summary>
            /// Opens the help menu on the section list; because this goes through State, it also
            /// restarts the fade-in.
            /// </summary>
            public void Show()
            {
                State = MState.Main;
            }

            #endregion

            #region AButtonDown

            /// <summary>
            /// Handles the confirm button and returns true only when the caller should leave the
            /// help menu: Back highlighted while on the section list, or a section this switch does
            /// not handle.
            /// </summary>
            public bool AButtonDown()
            {
                // With Back highlighted, A acts as a step back up one level without asking the
                // open page, unlike Back below.
                if (selectedState == SelectedState.Back)
                {
                    switch (state)
                    {
                        // On the section list, Back means leave the help menu entirely.
                        case MState.Main:
                            return true;
                        // Returning to the list re-highlights the entry that led into the closed
                        // section, so the cursor lands where the user left.
                        case MState.Chart:
                            State = MState.Main;
                            selectedState = SelectedState.SelectChart;
                            break;
                        case MState.Controls:
                            State = MState.Main;
                            selectedState = SelectedState.SelectControls;
                            break;
                        // With no element page open, return to the section list; otherwise close
                        // the element page and highlight that element again.
                        case MState.TowerUpgrades:
                            switch (tuState)
                            {
                                case TUState.None:
                                    State = MState.Main;
                                    selectedState = SelectedState.SelectUpgrades;
                                    break;
                                case TUState.Electric:
                                    State = MState.TowerUpgrades;
                                    selectedState = SelectedState.ElectricTU;
                                    tuState = TUState.None;
                                    break;
                                case TUState.Fire:
                                    State = MState.TowerUpgrades;
                                    selectedState = SelectedState.FireTU;
                                    tuState = TUState.None;
                                    break;
                                case TUState.Plant:
                                    State = MState.TowerUpgrades;
                                    selectedState = SelectedState.PlantTU;
                                    tuState = TUState.None;
                                    break;
                                case TUState.Water:
                                    State = MState.TowerUpgrades;
                                    selectedState = SelectedState.WaterTU;
                                    tuState = TUState.None;
                                    break;
                            }
                            break;
                        // With no mode page open, return to the section list; otherwise close the
                        // mode page and highlight the mode that opened it.
                        case MState.HowToPlay:
                            switch (htpState)
                            {
                                case HTPState.None:
                                    State = MState.Main;
                                    selectedState = SelectedState.SelectHTP;
                                    break;
                                case HTPState.FreestylePage:
                                    selectedState = SelectedState.HTPFreestyle;
                                    State = MState.HowToPlay;
                                    htpState = HTPState.None;
                                    break;
                                case HTPState.RandomPage:
                                    selectedState = SelectedState.HTPRandom;
                                    State = MState.HowToPlay;
                                    htpState = HTPState.None;
                                    break;
                                case HTPState.GeneralPage:
                                    selectedState = SelectedState.HTPInGeneral;
                                    State = MState.HowToPlay;
                                    htpState = HTPState.None;
                                    break;
                                case HTPState.ClassicPage:
                                    selectedState = SelectedState.HTPClassic;
                                    State = MState.HowToPlay;
                                    htpState = HTPState.None;
                                    break;
                            }
                            break;
                        default:
                            return true;
                    }
                }
                else
                {
                    // Any other highlighted entry opens the matching section or page, or forwards
                    // the press to the page that is already open.
                    switch (state)
                    {
                        // Entering Chart or Controls highlights Back straight away, since those
                        // screens have no list of their own.
                        case MState.Main:
                            if (selectedState == SelectedState.SelectChart)
                            {
                                State = MState.Chart;
                                selectedState = SelectedState.Back;
                            }
                            else if (selectedState == SelectedState.SelectHTP)
                            {
                                State = MState.HowToPlay;
                                // How To Play opens with Random highlighted, and Tower Upgrades
                                // opens with Electric highlighted.
                                selectedState = SelectedState.HTPRandom;
                            }
                            else if (selectedState == SelectedState.SelectUpgrades)
                            {
                                State = MState.TowerUpgrades;
                                selectedState = SelectedState.ElectricTU;
                            }
                            else if (selectedState == SelectedState.SelectControls)
                            {
                                State = MState.Controls;
                                // The controls page is created fresh on each entry and shown
                                // before it is used.
                                page = new ControlPage();
                                page.Show();
                                selectedState = SelectedState.Back;
                            }
                            break;
                        case MState.HowToPlay:
                            // On the mode list, A opens the highlighted mode's page; with a page
                            // already open, the press goes to that page.
                            if (htpState == HTPState.None)
                            {
                                if (selectedState == SelectedState.HTPRandom)
                                {
                                    htpState = HTPState.RandomPage;
                                    State = MState.HowToPlay;
                                    selectedState = SelectedState.Back;
                                    // Each opened page highlights Back and gets a fresh page
                                    // object that is shown at once.
                                    page = new RandomPage();
                                    page.Show();
                                }
                                else if (selectedState == SelectedState.HTPInGeneral)
                                {
                                    htpState = HTPState.GeneralPage;
                                    State = MState.HowToPlay;
                                    selectedState = SelectedState.Back;
                                    page = new GeneralPage();
                                    page.Show();
                                }
                                else if (selectedState == SelectedState.HTPClassic)
                                {
                                    State = MState.HowToPlay;
                                    htpState = HTPState.ClassicPage;
                                    selectedState = SelectedState.Back;
                                    page = new ClassicPage();
                                    page.Show();
                                }
                                else if (selectedState == SelectedState.HTPFreestyle)
                                {
                                    State = MState.HowToPlay;
                                    selectedState = SelectedState.Back;
                                    htpState = HTPState.FreestylePage;
                                    page = new FreestylePage();
                                }
                            }
                            else
                            {
                                // A page is open here, so page holds the instance created when it
                                // was entered.
                                page.AButtonDown();
                            }
                            break;
                        case MState.TowerUpgrades:
                            // Only the element list reacts to A in this section; while an element
                            // page is open this case does nothing.
                            if (tuState == TUState.None)
                            {
                                if (selectedState == SelectedState.ElectricTU)
                                {
                                    State = MState.TowerUpgrades;
                                    tuState = TUState.Electric;
                                    selectedState = SelectedState.Back;
                                    page = new ElectricTowerUpgrades();
                                    page.Show();
                                    // The page number is reset to 0 after Show, so each element
                                    // page opens on its first page.
                                    page.pageNumber = 0;
                                }
                                else if (selectedState == SelectedState.PlantTU)
                                {
                                    tuState = TUState.Plant;
                                    State = MState.TowerUpgrades;
                                    selectedState = SelectedState.Back;
                                    page = new PlantTowerUpgrades();
                                    page.Show();
                                    page.pageNumber = 0;
                                }
                                else if (selectedState == SelectedState.WaterTU)
                                {
                                    tuState = TUState.Water;
                                    State = MState.TowerUpgrades;
                                    selectedState = SelectedState.Back;
                                    page = new WaterTowerUpgrades();
                                    page.Show();
                                    page.pageNumber = 0;
                                }
                                else if (selectedState == SelectedState.FireTU)
                                {
                                    tuState = TUState.Fire;
                                    State = MState.TowerUpgrades;
                                    page = new FireTowerUpgrades();
                                    selectedState = SelectedState.Back;
                                    page.Show();
                                    page.pageNumber = 0;
                                }
                                else
                                {
                                    // Reached with no element page open and an entry other than
                                    // the four elements highlighted, so page may hold an instance
                                    // from an earlier screen.
                                    page.AButtonDown();
                                }
                            }
                            break;
                    }
                }
                return false;
            }

            #endregion

            #region Back

            /// <summary>
            /// Handles the back input and returns true only when the caller should leave the help
            /// menu. Unlike Back highlighted with A, an open page is asked first and is closed only
            /// when its own Back returns true.
            /// </summary>
            public bool Back()
            {
                switch (State)
                {
                    case MState.Main:
                        return true;
                    // The chart has no page object, so it closes at once and Type Chart is
                    // highlighted again.
                    case MState.Chart:
                        State = MState.Main;
                        selectedState = SelectedState.SelectChart;
                        break;
                    case MState.TowerUpgrades:
                        if (tuState == TUState.None)
                        {
                            State = MState.Main;
                            selectedState = SelectedState.SelectUpgrades;
                        }
                        else
                        {
                            // The element page closes only when its Back returns true;
                            // selectedState is left as it was.
                            if (page.Back())
                            {
                                State = MState.TowerUpgrades;
                                tuState = TUState.None;
                            }
                        }
                        break;
                    case MState.Controls:
                        // Closing the controls page returns to the section list with Controls
                        // highlighted.
                        if (page.Back())
                        {
                            State = MState.Main;
                            selectedState = SelectedState.SelectControls;
                        }
                        break;
                    case MState.HowToPlay:
                        switch (htpState)
                        {
                            // On the mode list itself, back returns to the section list with How
                            // To Play highlighted.
                            case HTPState.None:
                                State = MState.Main;
                                selectedState = SelectedState.SelectHTP;
                                break;
                            case HTPState.RandomPage:
                            case HTPState.GeneralPage:
                            case HTPState.ClassicPage:
                            case HTPState.FreestylePage:
                                // All four mode pages share one path: the page decides when it can
                                // be left, and only then is the mode list shown again.
                                if (page.Back())
                                {
                                    State = MState.HowToPlay;
                                    htpState = HTPState.None;
                                }
                                break;
                        }
                        break;
                    // Unhandled sections end the help menu, the same way the section list does.
                    default:
                        return true;
                }
                return false;
            }

            #endregion

            #region Update

            /// <summary>
            /// Runs once per frame: it advances the fade, updates the open page, counts down delay
            /// and then reads the thumbsticks for moving the selection.
            /// </summary>
            public void Update(GameTime gameTime)
            {
                // Raises all four channels by 20 per frame until they reach 255: from 80 it takes
                // eight frames to reach 240, and on the ninth frame 240 + 20 would pass 255, so
                // every channel is set to exactly 255.
                if (color.A != 255)
                {
                    // The sum is checked as an int first, because adding 20 straight into the byte
                    // channel would wrap around past 255.
                    if (color.A + 20 > 255)
                        color.R = color.G = color.B = color.A = 255;
                    else
                        color.A = color.R = color.G = color.B += 20;
                }

                // Only screens with an open page forward the frame: Controls always, the other two
                // sections only when their sub state is not None, and the chart never.
                if (state == MState.Controls)
                {
                    page.Update(gameTime);
                }
                else
                {
                    if (state == MState.HowToPlay)
                    {
                        if (htpState != HTPState.None) page.Update(gameTime);
                    }
                    else
                    {
                        if (state == MState.TowerUpgrades)
                        {
                            if (tuState != TUState.None)
                                page.Update(gameTime);
                        }
                    }
                }

                // Subtracts only the millisecond part of the frame's elapsed time, so delay may
                // end up below zero.
                if (delay > 0)
                {
                    delay -= gameTime.ElapsedGameTime.Milliseconds;
                }

                // Passes the thumbsticks from the controlling player's pad state to Selecting,
                // after the page has updated for this frame.
                Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);

            }

            #endregion
        }

        #endregion
    }
}
