/*
 * Runs the help screen inside the main menu. Selecting reads the left thumbstick and moves
 * selectedState along a row of options or down to Back, and it hands input to the open Page when a
 * subpage is shown. Draw paints the screen for the current MState. The selected item is tinted by
 * multiplying the shared fade colour by a highlight colour, and Back is drawn on top in every
 * state. Page supplies a fade-in and a page counter to subpages. ControlPage builds a two-page
 * controls screen on it that reads the gamepad and turns its own pages.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace Orb_Tower_Defense
{
    public partial class MainMenu : IYesNo
    {
        public partial class HelpMenu
        {
            /// <summary>
            /// These are static and not readonly, so every ControlPage shares them and any
            /// assignment moves the arrows on all pages. Back sits at the left (x 60) and Next at
            /// the right (x 650), both at y 275.
            /// </summary>
            private static Vector2 BackButtonPosition = new Vector2(60, 275),
                                   NextButtonPosition = new Vector2(650, 275);

            /// <summary>
            /// Each move that changes selectedState sets delay to 200, which blocks the next move
            /// until delay falls to zero or below. A push that changes nothing sets no delay, so
            /// the same push is tried again on the next call.
            /// </summary>
            public void Selecting(GamePadThumbSticks ts)
            {
                // This check also covers the page.Selecting forwards below, so a positive delay
                // here blocks the subpages' stick handling as well.
                if (this.delay <= 0)
                {
                    // MState.Chart has no case, so on the type chart screen stick input is ignored
                    // here.
                    switch (this.state)
                    {
                        case MState.Main:
                            // The vertical axis is checked first. Any push beyond 0.5 on Y ignores
                            // X, so a diagonal such as (0.7, 0.6) is treated as up, not right.
                            if (Math.Abs(ts.Left.Y) > 0.5f)
                            {
                                // Negative Y is down on an XNA thumbstick, and it jumps to Back
                                // from any item in the row. When Back is already selected no delay
                                // is set.
                                if (ts.Left.Y < -0.5f)
                                {
                                    if (this.selectedState != SelectedState.Back)
                                    {
                                        this.selectedState = SelectedState.Back;
                                        this.delay = 200;
                                    }
                                }
                                else if (ts.Left.Y > 0.5f)
                                    if (this.selectedState == SelectedState.Back)
                                    {
                                        // Up from Back always lands on the first item,
                                        // SelectUpgrades, not on the item that was highlighted
                                        // before Back.
                                        this.selectedState = SelectedState.SelectUpgrades;
                                        this.delay = 200;
                                    }
                            }
                            else if (ts.Left.X > 0.5f)
                            {
                                // Right steps Upgrades, HTP, Controls, Chart and stops at Chart.
                                // While Back is selected none of these branches match, so
                                // horizontal pushes do nothing.
                                if (this.selectedState == SelectedState.SelectUpgrades)
                                {
                                    this.selectedState = SelectedState.SelectHTP;
                                    this.delay = 200;
                                }
                                else if (this.selectedState == SelectedState.SelectHTP)
                                {
                                    this.selectedState = SelectedState.SelectControls;
                                    this.delay = 200;
                                }
                                else if (this.selectedState == SelectedState.SelectControls)
                                {
                                    this.selectedState = SelectedState.SelectChart;
                                    this.delay = 200;
                                }
                            }
                            else if (ts.Left.X < -0.5f)
                                if (this.selectedState == SelectedState.SelectChart)
                                {
                                    // Left walks the same chain in reverse and stops at
                                    // SelectUpgrades without wrapping.
                                    this.selectedState = SelectedState.SelectControls;
                                    this.delay = 200;
                                }
                                else if (this.selectedState == SelectedState.SelectControls)
                                {
                                    this.selectedState = SelectedState.SelectHTP;
                                    this.delay = 200;
                                }
                                else if (this.selectedState == SelectedState.SelectHTP)
                                {
                                    this.selectedState = SelectedState.SelectUpgrades;
                                    this.delay = 200;
                                }
                            break;
                        case MState.Controls:
                            // The controls screen has no row of its own here, so the page gets the
                            // stick.
                            this.page.Selecting(ts);
                            break;
                        case MState.HowToPlay:
                            // HTPState.None means the list of modes is showing. Any other value
                            // means a how-to-play subpage is open, and that subpage receives the
                            // input instead.
                            if (this.htpState == HTPState.None)
                            {
                                if (Math.Abs(ts.Left.Y) > 0.5f)
                                {
                                    if (ts.Left.Y < -0.5f)
                                    {
                                        if (this.selectedState != SelectedState.Back)
                                        {
                                            this.selectedState = SelectedState.Back;
                                            this.delay = 200;
                                        }
                                    }
                                    else if (ts.Left.Y > 0.5f)
                                        if (this.selectedState == SelectedState.Back)
                                        {
                                            // Up from Back lands on HTPRandom, the first of the
                                            // four modes.
                                            this.selectedState = SelectedState.HTPRandom;
                                            this.delay = 200;
                                        }
                                }
                                else if (ts.Left.X > 0.5f)
                                {
                                    // Unlike the main row, this row wraps. Right from HTPInGeneral
                                    // goes to HTPRandom and left from HTPRandom goes to
                                    // HTPInGeneral, so the four items form a cycle.
                                    if (this.selectedState == SelectedState.HTPRandom)
                                    {
                                        this.selectedState = SelectedState.HTPClassic;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.HTPClassic)
                                    {
                                        this.selectedState = SelectedState.HTPFreestyle;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.HTPFreestyle)
                                    {
                                        this.selectedState = SelectedState.HTPInGeneral;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.HTPInGeneral)
                                    {
                                        this.selectedState = SelectedState.HTPRandom;
                                        this.delay = 200;
                                    }
                                }
                                else if (ts.Left.X < -0.5f)
                                    if (this.selectedState == SelectedState.HTPClassic)
                                    {
                                        this.selectedState = SelectedState.HTPRandom;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.HTPFreestyle)
                                    {
                                        this.selectedState = SelectedState.HTPClassic;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.HTPInGeneral)
                                    {
                                        this.selectedState = SelectedState.HTPFreestyle;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.HTPRandom)
                                    {
                                        this.selectedState = SelectedState.HTPInGeneral;
                                        this.delay = 200;
                                    }
                            }
                            else this.page.Selecting(ts);
                            break;
                        case MState.TowerUpgrades:
                            // While no element subpage is open, the stick moves through Electric,
                            // Water, Plant and Fire in that order, with no wrap at either end.
                            if (this.tuState == TUState.None)
                            {
                                if (Math.Abs(ts.Left.Y) > 0.5f)
                                {
                                    if (ts.Left.Y < -0.5f)
                                    {
                                        if (this.selectedState != SelectedState.Back)
                                        {
                                            this.selectedState = SelectedState.Back;
                                            this.delay = 200;
                                        }
                                    }
                                    else if (ts.Left.Y > 0.5f)
                                        if (this.selectedState == SelectedState.Back)
                                        {
                                            // Up from Back always returns to ElectricTU, the first
                                            // element.
                                            this.selectedState = SelectedState.ElectricTU;
                                            this.delay = 200;
                                        }
                                }
                                else if (ts.Left.X > 0.5f)
                                {
                                    if (this.selectedState == SelectedState.ElectricTU)
                                    {
                                        this.selectedState = SelectedState.WaterTU;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.WaterTU)
                                    {
                                        this.selectedState = SelectedState.PlantTU;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.PlantTU)
                                    {
                                        // Fire is the end of the row, so pushing right on FireTU
                                        // changes nothing and sets no delay.
                                        this.selectedState = SelectedState.FireTU;
                                        this.delay = 200;
                                    }
                                }
                                else if (ts.Left.X < -0.5f)
                                    if (this.selectedState == SelectedState.WaterTU)
                                    {
                                        this.selectedState = SelectedState.ElectricTU;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.PlantTU)
                                    {
                                        this.selectedState = SelectedState.WaterTU;
                                        this.delay = 200;
                                    }
                                    else if (this.selectedState == SelectedState.FireTU)
                                    {
                                        this.selectedState = SelectedState.PlantTU;
                                        this.delay = 200;
                                    }
                            }
                            else this.page.Selecting(ts);
                            break;
                    }
                }
            }

            /// <summary>
            /// Draws the screen for the current state. A highlight is the product of this.color and
            /// a tint, taken channel by channel, so highlighted items fade in and out with
            /// everything else. Back is drawn after the switch in every state.
            /// </summary>
            public void Draw(SpriteBatch sb)
            {
                switch (this.state)
                {
                    case MState.Main:
                        // The title sits at a fixed (60, 60), whereas the tower upgrades and
                        // controls titles are centred.
                        sb.DrawString(Font, "Help Menu", new Vector2(60, 60), this.color);
                        if (this.selectedState == SelectedState.SelectUpgrades)
                        {
                            // Vector4 multiplication scales each channel. A this.color of (0.5,
                            // 0.5, 0.5, 0.5) times a tint channel of 1.0 gives 0.5, so the
                            // highlight carries the current fade.
                            sb.Draw(PlayMenu.DotTexture, this.towerUpgradesDot, new Color((this.color.ToVector4() * green.ToVector4())));
                            sb.DrawString(GameModeFont, "Tower Upgrades", this.TowerUpgradesTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            // Unselected items use this.color unchanged, so they match the title's
                            // fade.
                            sb.Draw(PlayMenu.DotTexture, this.towerUpgradesDot, color);
                            sb.DrawString(GameModeFont, "Tower Upgrades", this.TowerUpgradesTextPos, this.color);
                        }
                        if (this.selectedState == SelectedState.SelectHTP)
                        {
                            sb.Draw(PlayMenu.DotTexture, this.howToPlayDot, new Color(this.color.ToVector4() * green.ToVector4()));
                            sb.DrawString(GameModeFont, "How To Play", this.HTPTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.Draw(PlayMenu.DotTexture, this.howToPlayDot, color);
                            sb.DrawString(GameModeFont, "How To Play", this.HTPTextPos, this.color);
                        }
                        if (this.selectedState == SelectedState.SelectControls)
                        {
                            sb.Draw(PlayMenu.DotTexture, this.controlsDot, new Color(this.color.ToVector4() * green.ToVector4()));
                            sb.DrawString(GameModeFont, "Controls", this.ControlTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.Draw(PlayMenu.DotTexture, this.controlsDot, color);
                            sb.DrawString(GameModeFont, "Controls", this.ControlTextPos, this.color);
                        }
                        if (this.selectedState == SelectedState.SelectChart)
                        {
                            sb.Draw(PlayMenu.DotTexture, this.typeChartDot, new Color(this.color.ToVector4() * green.ToVector4()));
                            sb.DrawString(GameModeFont, "Type Chart", this.TypeChartTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.Draw(PlayMenu.DotTexture, this.typeChartDot, color);
                            sb.DrawString(GameModeFont, "Type Chart", this.TypeChartTextPos, this.color);
                        }
                        break;
                    case MState.HowToPlay:
                        // The mode list is drawn only while no subpage is open. Otherwise the open
                        // page draws itself.
                        if (this.htpState == HTPState.None)
                        {
                            sb.DrawString(Font, "How To Play", this.HTPTitle, this.color);
                            if (this.selectedState == SelectedState.HTPRandom)
                            {
                                sb.DrawString(GameModeFont, "Random", this.HTPRandomTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                                sb.DrawString(GameModeFont, "Mode", this.randomModeTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                                // dotsB indices 0 to 3 follow Random, Classic, Freestyle,
                                // InGeneral, the same order as the stick cycle in Selecting.
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[0], new Color(this.color.ToVector4() * green.ToVector4()));

                            }
                            else
                            {
                                // Rebuilding a Color from its own Vector4 gives the same values as
                                // plain this.color.
                                sb.DrawString(GameModeFont, "Random", this.HTPRandomTextPos, new Color(this.color.ToVector4()));
                                sb.DrawString(GameModeFont, "Mode", this.randomModeTextPos, new Color(this.color.ToVector4()));
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[0], new Color(this.color.ToVector4()));
                            }
                            if (this.selectedState == SelectedState.HTPClassic)
                            {
                                sb.DrawString(GameModeFont, "Classic", this.HTPClassicTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                                sb.DrawString(GameModeFont, "Mode", this.classicModeTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[1], new Color(this.color.ToVector4() * green.ToVector4()));
                            }
                            else
                            {
                                sb.DrawString(GameModeFont, "Classic", this.HTPClassicTextPos, new Color(this.color.ToVector4()));
                                sb.DrawString(GameModeFont, "Mode", this.classicModeTextPos, new Color(this.color.ToVector4()));
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[1], new Color(this.color.ToVector4()));
                            }
                            if (this.selectedState == SelectedState.HTPFreestyle)
                            {
                                sb.DrawString(GameModeFont, "Freestyle", this.HTPFreestyleTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                                sb.DrawString(GameModeFont, "Mode", this.freestyleModeTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[2], new Color(this.color.ToVector4() * green.ToVector4()));
                            }
                            else
                            {
                                sb.DrawString(GameModeFont, "Freestyle", this.HTPFreestyleTextPos, new Color(this.color.ToVector4()));
                                sb.DrawString(GameModeFont, "Mode", this.freestyleModeTextPos, new Color(this.color.ToVector4()));
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[2], new Color(this.color.ToVector4()));
                            }
                            if (this.selectedState == SelectedState.HTPInGeneral)
                            {
                                // This entry is a single string with no second "Mode" line, so it
                                // has one text position.
                                sb.DrawString(GameModeFont, "Orb TD In General", this.HTPGeneralTextPos, new Color(this.color.ToVector4() * green.ToVector4()));
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[3], new Color(this.color.ToVector4() * green.ToVector4()));
                            }
                            else
                            {
                                sb.DrawString(GameModeFont, "Orb TD In General", this.HTPGeneralTextPos, new Color(this.color.ToVector4()));
                                sb.Draw(PlayMenu.DotTexture, this.dotsB[3], new Color(this.color.ToVector4()));
                            }
                        }
                        else this.page.Draw(sb);
                        break;
                    case MState.Controls:
                        // The controls page draws its own title and pages, and Back is still drawn
                        // over it below.
                        this.page.Draw(sb);
                        break;
                    case MState.Chart:
                        // The title and the chart texture share this.color, so they fade together.
                        sb.DrawString(Font, "Type Chart", this.TypeChartTitleTextPos, this.color);
                        sb.Draw(TypeChartTexture, this.ChartPosition, this.color);
                        break;
                    case MState.TowerUpgrades:
                        {
                            switch (this.tuState)
                            {
                                case TUState.None:
                                    {
                                        // Centres the title on an 800-pixel width. A string
                                        // measuring 300 pixels gives X = (800 - 300) / 2 = 250.
                                        sb.DrawString(Font, "Tower Upgrades", new Vector2((800 - Font.MeasureString("Tower Upgrades").X) / 2, 60), this.color);

                                        if (this.selectedState == SelectedState.ElectricTU)
                                        {
                                            // Color.Yellow is (1, 1, 0, 1) as a Vector4, so blue
                                            // is always zeroed. At a this.color of (80, 80, 80,
                                            // 80) each other channel is about 0.31, which gives a
                                            // dim, translucent yellow.
                                            sb.DrawString(GameModeFont, "Electric", this.TUElectricTextPos, new Color(this.color.ToVector4() * Color.Yellow.ToVector4()));
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[0], new Color(this.color.ToVector4() * Color.Yellow.ToVector4()));
                                        }
                                        else
                                        {
                                            sb.DrawString(GameModeFont, "Electric", this.TUElectricTextPos, this.color);
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[0], this.color);
                                        }

                                        if (this.selectedState == SelectedState.WaterTU)
                                        {
                                            // The tint (0, 127, 255) becomes about (0, 0.5, 1, 1),
                                            // so red is removed and green is halved relative to
                                            // this.color.
                                            sb.DrawString(GameModeFont, "Water", this.TUWaterTextPos, new Color(this.color.ToVector4() * new Color(0, 127, 255).ToVector4()));
                                                // Water uses dotsA[2] and Fire uses dotsA[1]. The
                                                // dot indices therefore run Electric 0, Fire 1,
                                                // Water 2, Plant 3, which is not the stick order
                                                // Electric, Water, Plant, Fire, so a change to one
                                                // order must be checked against the other.
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[2], new Color(this.color.ToVector4() * new Color(0, 127, 255).ToVector4()));
                                        }
                                        else
                                        {
                                            sb.DrawString(GameModeFont, "Water", this.TUWaterTextPos, this.color);
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[2], this.color);
                                        }

                                        if (this.selectedState == SelectedState.FireTU)
                                        {
                                            sb.DrawString(GameModeFont, "Fire", this.TUFireTextPos, new Color(this.color.ToVector4() * new Color(255, 0, 56).ToVector4()));
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[1], new Color(this.color.ToVector4() * new Color(255, 0, 56).ToVector4()));
                                        }
                                        else
                                        {
                                            sb.DrawString(GameModeFont, "Fire", this.TUFireTextPos, this.color);
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[1], this.color);
                                        }

                                        if (this.selectedState == SelectedState.PlantTU)
                                        {
                                            // Color.LimeGreen is a standard XNA colour, and
                                            // multiplying by it keeps this.color's alpha because
                                            // its alpha is 1.
                                            sb.DrawString(GameModeFont, "Plant", this.TUPlantTextPos, new Color(this.color.ToVector4() * Color.LimeGreen.ToVector4()));
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[3], new Color(this.color.ToVector4() * Color.LimeGreen.ToVector4()));
                                        }
                                        else
                                        {
                                            sb.DrawString(GameModeFont, "Plant", this.TUPlantTextPos, this.color);
                                                sb.Draw(PlayMenu.DotTexture, this.dotsA[3], this.color);
                                        }
                                    }
                                    break;
                                case TUState.Water:
                                case TUState.Fire:
                                case TUState.Plant:
                                case TUState.Electric:
                                    // All four element states share one page.Draw call. Any other
                                    // TUState value draws nothing in this branch.
                                    this.page.Draw(sb);
                                    break;
                            }
                        }
                        break;
                }

                // Back is drawn last, over the state's content, in every state including Chart and
                // Controls. It uses the same green highlight as the main row.
                if (this.selectedState == SelectedState.Back)
                    sb.DrawString(Font, "Back", this.backTextPosition, new Color(this.color.ToVector4() * green.ToVector4()));
                else sb.DrawString(Font, "Back", this.backTextPosition, this.color);
            }


            /// <summary>
            /// A page counter plus a fade colour. Update raises color from translucent grey to
            /// opaque white, and subclasses draw with it.
            /// </summary>
            public abstract class Page
            {
                /// <summary>
                /// Starts at 1, which matches Back returning true when the count reaches 0.
                /// ControlPage counts from 0 instead.
                /// </summary>
                public int pageNumber = 1;
                protected bool titleFadeDone;
                /// <summary>
                /// Both colours start at (80, 80, 80, 80), a translucent grey, and Update raises
                /// them toward 255.
                /// </summary>
                protected Color color2 = new Color(80, 80, 80, 80), color = new Color(80, 80, 80, 80);

                public abstract void Draw(SpriteBatch sb);

                /// <summary>
                /// Resets the fade and the page count, so reopening a page starts on its first page
                /// and fades in again.
                /// </summary>
                public virtual void Show()
                {
                    this.color2 = this.color = new Color(80, 80, 80, 80);
                    this.pageNumber = 1;
                    this.titleFadeDone = false;
                }

                /// <summary>
                /// Returns false in every case, whatever the page state.
                /// </summary>
                public bool AButtonDown()
                {
                    return false;
                }

                /// <summary>
                /// From page 2 this moves to page 1 and returns false. From page 1 it moves to 0
                /// and returns true, which tells the caller the first page was left. Resetting
                /// color makes the new page fade in again.
                /// </summary>
                public virtual bool Back()
                {
                    this.pageNumber--;
                    this.color = new Color(80, 80, 80, 80);
                    return this.pageNumber == 0;
                }

                /// <summary>
                /// Each call adds 20 to alpha and copies it to R, G and B. From 80 it reaches 240
                /// after eight calls. The ninth call would give 260, so it clamps to 255, and after
                /// that the outer check stops further changes.
                /// </summary>
                public virtual void Update(GameTime gameTime)
                {
                    if (this.color.A != 255)
                    {
                        // The sum is computed as an int, so the test itself cannot wrap. The clamp
                        // keeps the byte from overflowing.
                        if (this.color.A + 20 > 255) this.color.A = this.color.R = this.color.G = this.color.B = 255;
                        else this.color.B = this.color.G = this.color.R = this.color.A += 20;
                        // color2 follows color only until color first reaches 255. After that
                        // titleFadeDone stays true, so later resets of color (on Back or a page
                        // turn) do not dim color2 again until Show or ControlPage clears
                        // titleFadeDone.
                        if (!this.titleFadeDone)
                        {
                            this.color2 = this.color;
                            if (this.color.A == 255)
                                this.titleFadeDone = true;
                        }
                    }
                }

                /// <summary>
                /// The default does nothing, so pages without stick handling ignore input forwarded
                /// from HelpMenu.Selecting.
                /// </summary>
                public virtual void Selecting(GamePadThumbSticks ts)
                {
                }
            }

            /// <summary>
            /// A two-page controls screen, pages 0 and 1. It turns pages with horizontal pushes of
            /// the left stick and has its own input delay.
            /// </summary>
            public class ControlPage : Page
            {
                /// <summary>
                /// Milliseconds counted down in Update. It starts at 0, so the first push acts at
                /// once.
                /// </summary>
                private int delay;
                public ControlPage() : base()
                {
                    // Numbering from 0 makes the two pages 0 and 1. Back, Selecting and Draw all
                    // rely on this range.
                    this.pageNumber = 0;
                }

                public override void Show()
                {
                    base.Show();
                    // base.Show sets pageNumber to 1, so this line must come after it to restore
                    // page 0.
                    this.pageNumber = 0;
                }

                /// <summary>
                /// Returns true only when leaving page 0. From page 1 it moves to 0 and returns
                /// false, and from page 0 it moves to -1 and returns true. The -1 stays until Show
                /// resets it.
                /// </summary>
                public override bool Back()
                {
                    this.pageNumber--;
                    this.color = new Color(80, 80, 80, 80);
                    return this.pageNumber <= -1;
                }

                /// <summary>
                /// Subtracts ElapsedGameTime.Milliseconds. At about 16 ms per update, a delay of
                /// 200 clears after 13 updates.
                /// </summary>
                public override void Update(GameTime gameTime)
                {
                    if (this.delay > 0)
                        this.delay -= gameTime.ElapsedGameTime.Milliseconds;
                    // Polls the controlling player's new gamepad state from Game1 on every update,
                    // so page turns do not depend on anything else calling Selecting.
                    this.Selecting(Game1.newGamePadState[MainMenu.game1.ControllingPlayer].ThumbSticks);
                    // Selecting runs before the fade step. A page turn resets color to 80, and the
                    // same call raises it to 100 before the next Draw.
                    base.Update(gameTime);
                }

                /// <summary>
                /// Acts only when delay is zero or below. Left is tested before right, so a single
                /// call turns at most one way, and vertical movement is ignored.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    if (this.delay <= 0)
                        if (ts.Left.X < -0.5f)
                        {
                            // The click sound and the delay apply only when there is an earlier
                            // page to move to.
                            if (this.pageNumber > 0)
                            {
                                MainMenu.game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }
                            // On the first page this drives pageNumber to -1 and the clamp below
                            // sets it back to 0. No sound plays, no delay is set and the colour is
                            // not reset, so pushing past the first page does nothing visible.
                            this.pageNumber--;
                            // The else branch is a real move back to page 0, so color resets and
                            // that page fades in again.
                            if (this.pageNumber < 0)
                                this.pageNumber = 0;
                            else this.color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > 0.5f)
                        {
                            // Only a push from page 0 plays the click and sets the delay.
                            if (this.pageNumber < 1)
                            {
                                MainMenu.game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }
                            this.pageNumber++;
                            if (this.pageNumber == 1)
                            {
                                // Entering page 1 clears titleFadeDone, so Update copies color
                                // into color2 again until it first reaches 255.
                                this.color2 = new Color(80, 80, 80, 80);
                                this.titleFadeDone = false;
                            }
                            // Pushing right on page 1 gives 2, which is clamped back to 1 with no
                            // sound, delay or colour reset.
                            if (this.pageNumber > 1)
                                this.pageNumber = 1;
                            else this.color = new Color(80, 80, 80, 80);
                        }
                }

                /// <summary>
                /// Everything, including the centred title, uses this.color, so each page turn
                /// fades the whole screen back in.
                /// </summary>
                public override void Draw(SpriteBatch sb)
                {
                    sb.DrawString(Font, "Controls", new Vector2((800 - Font.MeasureString("Controls").X) / 2, 60), this.color);
                    // Page 0 shows Controls1 at (240, 120). Page 1 shows Controls2 at (230, 120)
                    // together with the Back arrow.
                    if (this.pageNumber == 0)
                        sb.Draw(Controls1, new Vector2(240, 120), this.color);
                    else
                    {
                        sb.Draw(Controls2, new Vector2(230, 120), this.color);

                        sb.Draw(BackTexture, BackButtonPosition, this.color);
                    }
                    // Next is drawn only on page 0, so each arrow appears only where a push in
                    // that direction turns the page.
                    if (this.pageNumber < 1)
                        sb.Draw(NextTexture, NextButtonPosition, this.color);
                }
            }

            public partial class GeneralPage : Page
            {

                /// <summary>
                /// An array of Line lists. It has no initializer, so it is null until assigned.
                /// </summary>
                private List<Line>[] pageLines;

                /// <summary>
                /// Defaults to (0, 0) because it has no initializer.
                /// </summary>
                private Vector2 htp;

                /// <summary>
                /// Defaults to 0, so a check for a delay of zero or below passes on the first call.
                /// </summary>
                private int delay;
            }
        }
    }
}
