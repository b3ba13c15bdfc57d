/*
 * Defines the help menu's screen and selection enums and three paged help screens for the water,
 * electric and plant tower upgrades. Each screen's constructor fills four pages of Line text,
 * shown at pageNumber 1 to 4, while pageNumber 0 is a title screen with a picture and a large
 * heading. Each frame, Update counts down a delay, passes the controlling player's left stick to
 * Selecting to turn pages, and then calls the base Page update. Draw renders the title or the
 * current page with back and next buttons. Back steps one screen backward and reports leaving once
 * it passes the title, and page turns reset color (and, on entering page 1, color2) to the same
 * dim gray.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Orb_Tower_Defense
{
    public partial class MainMenu : IYesNo
    {
        public partial class HelpMenu
        {
            /// <summary>
            /// Screens the help menu can be in; values count up from 0 at Main in declaration
            /// order, so TowerUpgrades is 3.
            /// </summary>
            public enum MState : int
            {
                Main,
                Chart,
                Controls,
                TowerUpgrades,
                HowToPlay
            }//end of MState

            /// <summary>
            /// Items that can be selected across the help screens, numbered from 0 at Back to 12 at
            /// HTPClassic by declaration order, so reordering the members changes their integer
            /// values.
            /// </summary>
            private enum SelectedState : int
            {
                Back,
                SelectChart,
                SelectControls,
                SelectHTP,
                SelectUpgrades,
                /// <summary>
                /// The four element upgrade entries sit together after the four section entries,
                /// which makes FireTU equal to 5.
                /// </summary>
                FireTU,
                WaterTU,
                PlantTU,
                ElectricTU,
                HTPRandom,
                HTPInGeneral,
                HTPFreestyle,
                HTPClassic
            }//end of SelectedState

            public partial class WaterTowerUpgrades : HelpMenu.Page
            {
                /// <summary>
                /// Builds the four text pages shown after the title screen; pageNumber 0 is the
                /// title, and pageNumber n shows pageLines[n - 1].
                /// </summary>
                public WaterTowerUpgrades()
                    : base()
                {
                    // Places the corner label so its right edge lands at x = 740 and its bottom at
                    // y = 420; for a string measuring 220 by 24 the position is (520, 396). Draw
                    // uses it on text pages only.
                    textPos = new Vector2(740 - MainMenu.SmallerFont.MeasureString("Water Tower Upgrades").X,
                        420 - MainMenu.SmallerFont.MeasureString("Water Tower Upgrades").Y);
                    // Four pages, so pageNumber runs from 0 (title) to 4 (last page).
                    this.pageLines = new List<Line>[4];

                    // Page shown at pageNumber 1, holding the first two range towers.
                    this.pageLines[0] = new List<Line>();//WTRI, WTRII
                    // prevY is the top of the next line and is passed by ref, so each Line
                    // constructor is able to move it down; it starts 60 pixels below the top of
                    // the screen.
                    float prevY = 60;
                    this.pageLines[0].Add(new Line(Line.Font.GameModeFont, "Water Range I Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Attacks with a long-range water ball.", ref prevY, Line.Align.Left));
                    // A single-space line acts as a spacer between the two tower entries.
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, " ", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.GameModeFont, "Water Range II Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Attacks with a blast of water.", ref prevY, Line.Align.Left));

                    this.pageLines[1] = new List<Line>();//WTRIII
                    // Reset to 60 so each page starts at the same height, however far down the
                    // previous page ended.
                    prevY = 60;
                    this.pageLines[1].Add(new Line(Line.Font.GameModeFont, "Water Range III Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    Attacks with a stronger blast of water.", ref prevY, Line.Align.Left));

                    this.pageLines[2] = new List<Line>();//WTMI, WTMII
                    prevY = 60;
                    this.pageLines[2].Add(new Line(Line.Font.GameModeFont, "Water Melee I Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Attacks with a splash of water.", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, " ", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.GameModeFont, "Water Melee II Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Attacks with a stronger splash of water.", ref prevY, Line.Align.Left));

                    // Last page, shown at pageNumber 4; its description runs over two lines.
                    this.pageLines[3] = new List<Line>();//WTMIII
                    prevY = 60;
                    this.pageLines[3].Add(new Line(Line.Font.GameModeFont, "Water Melee III Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    Sends out waves in all directions", ref prevY, Line.Align.Left));
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    that damage all surrounding creeps.", ref prevY, Line.Align.Left));
                }//end of WaterTowerUpgrades

                /// <summary>
                /// Steps back one screen and returns true only once pageNumber drops below the
                /// title (0 to -1), which tells the caller to leave this help section.
                /// </summary>
                public override bool Back()
                {
                    // Unlike a stick push in Selecting, this step is not clamped at 0 and sets no
                    // delay or sound.
                    this.pageNumber--;

                    // The newly shown screen starts at the same dim gray used at every page
                    // change.
                    this.color = new Color(80, 80, 80, 80);

                    // Example: from pageNumber 2 the first call shows page 1 and returns false,
                    // and the third call in a row reaches -1 and returns true.
                    if (pageNumber <= -1)
                        return true;
                    else
                        return false;
                }//end of Back

                /// <summary>
                /// Runs once per frame; the order is delay countdown, then stick input, then the
                /// base update.
                /// </summary>
                public override void Update(GameTime gameTime)
                {
                    // delay holds milliseconds; ElapsedGameTime.Milliseconds is the millisecond
                    // part of the frame's TimeSpan, which equals the whole frame time for frames
                    // under a second. The value may drop below zero, which Selecting treats the
                    // same as zero.
                    if (delay > 0)
                        delay -= gameTime.ElapsedGameTime.Milliseconds;

                    // Only the left stick of the controlling player is read, from the gamepad
                    // state Game1 keeps.
                    this.Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);

                    // Called after Selecting, so the base update runs with the pageNumber and
                    // colors already changed for this frame.
                    base.Update(gameTime);
                }//end of Update

                /// <summary>
                /// Turns one page per stick push past half deflection, rate limited by delay.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    // While delay is positive the stick is ignored entirely, which keeps a held
                    // stick from flipping several pages in a row.
                    if (this.delay <= 0)
                    {
                        // A push past -0.5 steps backward; movement within plus or minus 0.5 does
                        // nothing.
                        if (ts.Left.X < -0.5f)
                        {
                            // The click and the 200 ms pause are only given for steps between text
                            // pages; the step from page 1 to the title gets neither, and a stick
                            // still held afterwards simply stays on the title.
                            if (this.pageNumber > 1)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }

                            // On the title this gives -1, which the next check pulls back.
                            this.pageNumber--;

                            // Clamped at the title before the color reset, so pushing left on the
                            // title changes nothing on screen.
                            if (this.pageNumber < 0)
                            {
                                this.pageNumber = 0;
                                return;
                            }

                            // The page just reached starts at the dim gray, like every page
                            // change.
                            this.color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > 0.5f)
                        {
                            // The click and pause are only given while a later page exists; at
                            // pageNumber 4 a push right is silent.
                            if (pageNumber < this.pageLines.Length)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }

                            // Example: from 3 this gives 4, the last page; from 4 it gives 5,
                            // which the check below handles.
                            this.pageNumber++;

                            // Leaving the title for page 1 restarts color2, the corner label's
                            // color, at the dim value and clears titleFadeDone.
                            if (this.pageNumber == 1)
                            {
                                this.color2 = new Color(80, 80, 80, 80);
                                titleFadeDone = false;
                            }

                            // pageLines.Length is 4, so 5 is pulled back to 4 and the method
                            // returns before resetting color.
                            if (this.pageNumber > this.pageLines.Length)
                            {
                                this.pageNumber = this.pageLines.Length;
                                return;
                            }

                            this.color = new Color(80, 80, 80, 80);
                        }
                    }
                }//end of Selecting

                /// <summary>
                /// Draws either the title screen or one text page, then the next arrow if a later
                /// page exists.
                /// </summary>
                public override void Draw(SpriteBatch sb)
                {
                    // Title screen: picture and large centered heading, both drawn in color.
                    if (this.pageNumber == 0)
                    {
                        sb.Draw(HelpMenu.WaterUpgradeTexture, new Vector2(90, 80), this.color);
                        // Heading centered across an 800-pixel width, so a heading 300 pixels wide
                        // starts at x = 250.
                        sb.DrawString(MainMenu.Font, "Water Tower Upgrades", new Vector2((800 - MainMenu.Font.MeasureString("Water Tower Upgrades").X) / 2, 60), this.color);
                    }
                    else
                    {
                        // pageNumber is at least 1 here, so index pageNumber - 1 stays within 0 to
                        // 3.
                        for (int i = 0; i < this.pageLines[this.pageNumber - 1].Count; i++)
                        {
                            // Every line on the page is drawn in the same color, so a page turn
                            // dims all of them together.
                            this.pageLines[this.pageNumber - 1][i].Draw(sb, color);
                        }

                        // The back button and corner label appear only on text pages, never on the
                        // title.
                        sb.Draw(MainMenu.HelpMenu.BackTexture, HelpMenu.BackButtonPosition, this.color);
                        // The corner label uses color2, which Selecting resets only when entering
                        // page 1, so later page turns do not dim it.
                        sb.DrawString(MainMenu.SmallerFont, "Water Tower Upgrades", this.textPos, this.color2);
                    }

                    // The next arrow shows on pageNumber 0 to 3 and is hidden on page 4, the same
                    // point where a push right stops turning.
                    if (this.pageNumber < this.pageLines.Length)
                        sb.Draw(HelpMenu.NextTexture, HelpMenu.NextButtonPosition, this.color);
                }//end of Draw
            }//end of WaterTowerUpgrades

            /// <summary>
            /// The electric pages follow the same paging rules as the water pages but declare their
            /// own pageLines, textPos and delay fields.
            /// </summary>
            public class ElectricTowerUpgrades : HelpMenu.Page
            {
                /// <summary>
                /// Four text pages; pageNumber n draws entry n - 1.
                /// </summary>
                List<Line>[] pageLines;

                /// <summary>
                /// Corner label position, set once in the constructor from the measured label size.
                /// </summary>
                Vector2 textPos;

                /// <summary>
                /// Milliseconds until the stick can turn another page; Selecting sets it to 200 and
                /// Update counts it down.
                /// </summary>
                int delay;

                /// <summary>
                /// Same layout as the water pages: title at pageNumber 0, then four text pages,
                /// each starting at y = 60.
                /// </summary>
                public ElectricTowerUpgrades()
                    : base()
                {
                    // Right edge at x = 740 and bottom at y = 420, taken from the measured size of
                    // the label text.
                    textPos = new Vector2(740 - MainMenu.SmallerFont.MeasureString("Electric Tower Upgrades").X,
                        420 - MainMenu.SmallerFont.MeasureString("Electric Tower Upgrades").Y);

                    // Four pages, so Selecting and Draw treat pageNumber 4 as the last screen.
                    this.pageLines = new List<Line>[4];

                    this.pageLines[0] = new List<Line>();//ETRI, ETRII
                    // Each page's text starts at y = 60, and prevY carries the position from one
                    // Line to the next.
                    float prevY = 60;
                    this.pageLines[0].Add(new Line(Line.Font.GameModeFont, "Electric Range I Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Uses a long-range lightning bolt.", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, " ", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.GameModeFont, "Electric Range II Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Uses a stronger lightining bolt.", ref prevY, Line.Align.Left));

                    this.pageLines[1] = new List<Line>();//ETRIII
                    prevY = 60;
                    this.pageLines[1].Add(new Line(Line.Font.GameModeFont, "Electric Range III Tower -", ref prevY, Line.Align.Left));
                    // A long description is split across several Line entries, each placed below
                    // the previous one through prevY.
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    Is able to attack two creeps with its", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    lightning bolts. If only one creep is", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    in range it does twice as much damage", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    as it normally would do.", ref prevY, Line.Align.Left));

                    this.pageLines[2] = new List<Line>();//ETMI, ETMII
                    prevY = 60;
                    this.pageLines[2].Add(new Line(Line.Font.GameModeFont, "Electric Melee I Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Uses a short-range lightning bolt.", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, " ", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.GameModeFont, "Electric Melee II Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Uses a stronger lightining bolt.", ref prevY, Line.Align.Left));

                    this.pageLines[3] = new List<Line>();//ETMIII
                    prevY = 60;
                    this.pageLines[3].Add(new Line(Line.Font.GameModeFont, "Electric Melee III Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    Attacks a single creep with its lightning", ref prevY, Line.Align.Left));
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    bolt. All creeps surrounding the", ref prevY, Line.Align.Left));
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    attacked creep are attacked with a", ref prevY, Line.Align.Left));
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    weaker lightning bolt.", ref prevY, Line.Align.Left));
                }//end of ElectricTowerUpgrades

                /// <summary>
                /// Returns true once pageNumber reaches -1, meaning the step went past the title.
                /// </summary>
                public override bool Back()
                {
                    this.pageNumber--;

                    this.color = new Color(80, 80, 80, 80);

                    // Any value at or below -1 counts as leaving, so further calls after that keep
                    // returning true.
                    if (pageNumber <= -1)
                        return true;
                    else
                        return false;
                }//end of Back

                public override void Update(GameTime gameTime)
                {
                    // Counting down before input lets the stick act in the same frame the delay
                    // runs out.
                    if (delay > 0)
                        delay -= gameTime.ElapsedGameTime.Milliseconds;

                    // The stick state comes from Game1, indexed by the controlling player.
                    this.Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);

                    base.Update(gameTime);
                }//end of Update

                /// <summary>
                /// Left stick page turning with the same thresholds, clamping and 200 ms pause as
                /// the water pages.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    if (this.delay <= 0)
                    {
                        if (ts.Left.X < -0.5f)
                        {
                            // Click and delay only for steps from one text page to another.
                            if (this.pageNumber > 1)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }

                            this.pageNumber--;

                            // Clamps at the title and returns early, leaving color as it was.
                            if (this.pageNumber < 0)
                            {
                                this.pageNumber = 0;
                                return;
                            }

                            this.color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > 0.5f)
                        {
                            // No click or delay when already on the last page.
                            if (pageNumber < this.pageLines.Length)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }

                            this.pageNumber++;

                            // Entering page 1 from the title restarts the corner label's color2
                            // and clears titleFadeDone.
                            if (this.pageNumber == 1)
                            {
                                this.color2 = new Color(80, 80, 80, 80);
                                titleFadeDone = false;
                            }

                            // A push past the last page is put back to 4 and stops there.
                            if (this.pageNumber > this.pageLines.Length)
                            {
                                this.pageNumber = this.pageLines.Length;
                                return;
                            }

                            this.color = new Color(80, 80, 80, 80);
                        }
                    }
                }//end of Selecting

                /// <summary>
                /// Title at pageNumber 0, a text page otherwise, and the next arrow while pages
                /// remain.
                /// </summary>
                public override void Draw(SpriteBatch sb)
                {
                    if (this.pageNumber == 0)
                    {
                        // The electric picture is drawn at (90, 80), the same spot as the water
                        // picture.
                        sb.Draw(HelpMenu.ElectricUpgradeTexture, new Vector2(90, 80), this.color);
                        sb.DrawString(MainMenu.Font, "Electric Tower Upgrades", new Vector2((800 - MainMenu.Font.MeasureString("Electric Tower Upgrades").X) / 2, 60), this.color);
                    }
                    else
                    {
                        // Text pages map pageNumber 1 to 4 onto pageLines[0] to pageLines[3].
                        for (int i = 0; i < this.pageLines[this.pageNumber - 1].Count; i++)
                        {
                            this.pageLines[this.pageNumber - 1][i].Draw(sb, color);
                        }

                        // The back button and corner label are drawn only on text pages.
                        sb.Draw(MainMenu.HelpMenu.BackTexture, HelpMenu.BackButtonPosition, this.color);
                        sb.DrawString(MainMenu.SmallerFont, "Electric Tower Upgrades", this.textPos, this.color2);
                    }

                    // The next arrow is hidden only on the last page, pageNumber 4.
                    if (this.pageNumber < this.pageLines.Length)
                        sb.Draw(HelpMenu.NextTexture, HelpMenu.NextButtonPosition, this.color);
                }//end of Draw
            }//end of ElectricTowerUpgrades

            /// <summary>
            /// The plant pages use the same paging as the water and electric pages, with their own
            /// fields.
            /// </summary>
            public class PlantTowerUpgrades : HelpMenu.Page
            {
                /// <summary>
                /// Four text pages; pageNumber n draws entry n - 1.
                /// </summary>
                List<Line>[] pageLines;

                /// <summary>
                /// Corner label position, right edge at x = 740 and bottom at y = 420.
                /// </summary>
                Vector2 textPos;

                /// <summary>
                /// Milliseconds before the stick may turn another page.
                /// </summary>
                int delay;

                /// <summary>
                /// Builds four text pages after the title, each starting at y = 60.
                /// </summary>
                public PlantTowerUpgrades()
                    : base()
                {
                    textPos = new Vector2(740 - MainMenu.SmallerFont.MeasureString("Plant Tower Upgrades").X,
                        420 - MainMenu.SmallerFont.MeasureString("Plant Tower Upgrades").Y);

                    this.pageLines = new List<Line>[4];

                    this.pageLines[0] = new List<Line>();//PTRI, PTRII
                    float prevY = 60;
                    this.pageLines[0].Add(new Line(Line.Font.GameModeFont, "Plant Range I Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Attacks with a plant bomb.", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, " ", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.GameModeFont, "Plant Range II Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Attacks with a stronger plant bomb.", ref prevY, Line.Align.Left));

                    this.pageLines[1] = new List<Line>();//PTRIII
                    prevY = 60;
                    this.pageLines[1].Add(new Line(Line.Font.GameModeFont, "Plant Range III Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    Attacks with a plant bomb that can", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    break apart and bounce off the", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    attacked creep and damage the", ref prevY, Line.Align.Left));
                    this.pageLines[1].Add(new Line(Line.Font.SmallerFont, "    surrounding creeps.", ref prevY, Line.Align.Left));

                    this.pageLines[2] = new List<Line>();//PTMI, PTMII
                    prevY = 60;
                    this.pageLines[2].Add(new Line(Line.Font.GameModeFont, "Plant Melee I Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Shoots a thorn at creeps.", ref prevY, Line.Align.Left));
                    // On this page the second heading follows the first description directly, with
                    // no spacer line between them.
                    this.pageLines[2].Add(new Line(Line.Font.GameModeFont, "Plant Melee II Tower -", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Capable of attacking two creeps at", ref prevY, Line.Align.Left));
                    this.pageLines[2].Add(new Line(Line.Font.SmallerFont, "    once using thorns.", ref prevY, Line.Align.Left));

                    this.pageLines[3] = new List<Line>();//PTMIII
                    prevY = 60;
                    this.pageLines[3].Add(new Line(Line.Font.GameModeFont, "Plant Melee III Tower -", ref prevY, Line.Align.Left));
                    // Last page, shown at pageNumber 4.
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    Shoots thorns in all 8 directions.", ref prevY, Line.Align.Left));
                    this.pageLines[3].Add(new Line(Line.Font.SmallerFont, "    No creep is specifically targeted.", ref prevY, Line.Align.Left));
                }//end of PlantTowerUpgrades

                /// <summary>
                /// Returns true once stepping back goes past the title, at pageNumber -1.
                /// </summary>
                public override bool Back()
                {
                    this.pageNumber--;

                    this.color = new Color(80, 80, 80, 80);

                    if (pageNumber <= -1)
                        return true;
                    else
                        return false;
                }//end of Back

                /// <summary>
                /// Counts delay down, reads the controlling player's left stick, then runs the base
                /// update.
                /// </summary>
                public override void Update(GameTime gameTime)
                {
                    if (delay > 0)
                        delay -= gameTime.ElapsedGameTime.Milliseconds;

                    this.Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);

                    base.Update(gameTime);
                }//end of Update

                /// <summary>
                /// Left past -0.5 goes back and right past 0.5 goes forward, with pageNumber kept
                /// between 0 and 4.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    if (this.delay <= 0)
                    {
                        if (ts.Left.X < -0.5f)
                        {
                            // Click and 200 ms pause only when stepping from one text page to
                            // another.
                            if (this.pageNumber > 1)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }

                            this.pageNumber--;

                            if (this.pageNumber < 0)
                            {
                                this.pageNumber = 0;
                                return;
                            }

                            this.color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > 0.5f)
                        {
                            // Click and pause only while another page remains ahead.
                            if (pageNumber < this.pageLines.Length)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                this.delay = 200;
                            }

                            this.pageNumber++;

                            // Entering page 1 restarts color2 and clears titleFadeDone.
                            if (this.pageNumber == 1)
                            {
                                this.color2 = new Color(80, 80, 80, 80);
                                titleFadeDone = false;
                            }

                            // Holding right on the last page leaves pageNumber at 4 and returns
                            // early.
                            if (this.pageNumber > this.pageLines.Length)
                            {
                                this.pageNumber = this.pageLines.Length;
                                return;
                            }

                            this.color = new Color(80, 80, 80, 80);
                        }
                    }
                }//end of Selecting

                /// <summary>
                /// Title picture and heading at pageNumber 0, otherwise a text page with the back
                /// button and corner label.
                /// </summary>
                public override void Draw(SpriteBatch sb)
                {
                    if (this.pageNumber == 0)
                    {
                        // The plant picture sits at x = 100, ten pixels right of where the water
                        // and electric pictures are drawn.
                        sb.Draw(HelpMenu.PlantUpgradeTexture, new Vector2(100, 80), this.color);
                        sb.DrawString(MainMenu.Font, "Plant Tower Upgrades", new Vector2((800 - MainMenu.Font.MeasureString("Plant Tower Upgrades").X) / 2, 60), this.color);
                    }
                    else
                    {
                        for (int i = 0; i < this.pageLines[this.pageNumber - 1].Count; i++)
                        {
                            this.pageLines[this.pageNumber - 1][i].Draw(sb, color);
                        }

                        sb.Draw(MainMenu.HelpMenu.BackTexture, HelpMenu.BackButtonPosition, this.color);
                        sb.DrawString(MainMenu.SmallerFont, "Plant Tower Upgrades", this.textPos, this.color2);
                    }

                    // The next arrow is drawn on every screen before page 4.
                    if (this.pageNumber < this.pageLines.Length)
                        sb.Draw(HelpMenu.NextTexture, HelpMenu.NextButtonPosition, this.color);
                }//end of Draw
            }//end of PlantTowerUpgrades
        }//end of HelpMenu
    }//end of MainMenu
}//end of Orb_Tower_Defense
