/*
 * Builds the paged help screens of the main menu's help menu: the general How To Play pages, the
 * Random, Classic and Freestyle mode pages, and the Fire tower upgrade pages. Each constructor
 * lays out its text once as Line objects, and Draw only draws them. Each Line gets a y position by
 * ref that starts at 60 on every page. Update counts a millisecond delay down, passes the
 * controlling player's left thumbstick to Selecting to step pageNumber, then calls base.Update.
 * Draw picks the lines for the current pageNumber and shows Back and Next buttons only where a
 * further move exists. Every class that overrides Selecting uses the same page-turn rule: a 200 ms
 * delay, a click sound and a dim colour reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace Orb_Tower_Defense
{
    public partial class MainMenu : IYesNo
    {
        #region HelpMenu
        public partial class HelpMenu
        {
            #region GeneralPage
            public partial class GeneralPage : Page
            {
                /// <summary>
                /// Lays out all eleven general pages up front, so Draw does no layout work.
                /// </summary>
                public GeneralPage()
                {
                    // Anchors the corner title so its right edge is at x 740 and its bottom at y
                    // 420. A title 300 wide and 20 high starts at (440, 400).
                    htp = new Vector2(740f - SmallerFont.MeasureString("How To Play - Orb TD In General").X, 420f - SmallerFont.MeasureString("How To Play - Orb TD In General").Y);

                    // Eleven text pages, shown for pageNumber 1 to 11. pageLines.Length also
                    // serves as the last page number in Selecting and Draw.
                    pageLines = new List<Line>[11];

                    // Pages are numbered from 1, so Draw reads pageLines[pageNumber - 1].
                    pageNumber = 1;

                    pageLines[0] = new List<Line>();
                    // Each page restarts at y 60. Because the Line constructor takes tempYPos by
                    // ref, the lines of one page stack downward from that point.
                    float tempYPos = 60f;
                    pageLines[0].Add(new Line(Line.Font.SmallerFont, "The objective of a Tower Defense", ref tempYPos, Line.Align.Center));
                    pageLines[0].Add(new Line(Line.Font.SmallerFont, "game is to last as many rounds as", ref tempYPos, Line.Align.Center));
                    pageLines[0].Add(new Line(Line.Font.SmallerFont, "possible without losing all your health.", ref tempYPos, Line.Align.Center));

                    pageLines[1] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[1].Add(new Line(Line.Font.SmallerFont, "To do this you must build Towers, which", ref tempYPos, Line.Align.Center));
                    pageLines[1].Add(new Line(Line.Font.SmallerFont, "automatically target and attack Creeps.", ref tempYPos, Line.Align.Center));
                    pageLines[1].Add(new Line(Line.Font.SmallerFont, "Creeps are the \"bad guys\" of the game.", ref tempYPos, Line.Align.Center));

                    pageLines[2] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[2].Add(new Line(Line.Font.SmallerFont, "Creeps follow a certain path, and", ref tempYPos, Line.Align.Center));
                    pageLines[2].Add(new Line(Line.Font.SmallerFont, "when they reach the end of the path", ref tempYPos, Line.Align.Center));
                    pageLines[2].Add(new Line(Line.Font.SmallerFont, "they die and you lose one health point.", ref tempYPos, Line.Align.Center));

                    pageLines[3] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[3].Add(new Line(Line.Font.SmallerFont, "The rounds of Creeps progressively", ref tempYPos, Line.Align.Center));
                    pageLines[3].Add(new Line(Line.Font.SmallerFont, "get stronger, and to counter this", ref tempYPos, Line.Align.Center));
                    pageLines[3].Add(new Line(Line.Font.SmallerFont, "you must upgrade your Towers.", ref tempYPos, Line.Align.Center));

                    pageLines[4] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[4].Add(new Line(Line.Font.SmallerFont, "There are two ways to do this;", ref tempYPos, Line.Align.Center));
                    pageLines[4].Add(new Line(Line.Font.SmallerFont, "one is to upgrade a certain tower", ref tempYPos, Line.Align.Center));
                    pageLines[4].Add(new Line(Line.Font.SmallerFont, "to have a more powerful attack.", ref tempYPos, Line.Align.Center));

                    pageLines[5] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[5].Add(new Line(Line.Font.SmallerFont, "The other is to upgrade all the Towers'", ref tempYPos, Line.Align.Center));
                    pageLines[5].Add(new Line(Line.Font.SmallerFont, "attack power, you can only upgrade", ref tempYPos, Line.Align.Center));
                    pageLines[5].Add(new Line(Line.Font.SmallerFont, "a certain Tower type at a time, though.", ref tempYPos, Line.Align.Center));

                    pageLines[6] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[6].Add(new Line(Line.Font.SmallerFont, "Every Tower and Creep has an Element:", ref tempYPos, Line.Align.Center));

                    // This single-space line in TowerCostFont only pushes tempYPos down to leave a
                    // gap under the heading. Draw skips it, index 1, on this page.
                    pageLines[6].Add(new Line(Line.Font.TowerCostFont, " ", ref tempYPos, Line.Align.Center));

                    // The element names go in pairs on one row. rowY keeps the row's top so the
                    // right-aligned name can be set back to the same height as the left-aligned
                    // one.
                    float rowY = tempYPos;
                    // The padding spaces move the left-aligned name in from its side, and the
                    // trailing spaces in the right-aligned names do the same from the other side.
                    pageLines[6].Add(new Line(Line.Font.GameModeFont, "        Electric", ref tempYPos, Line.Align.Left));
                    tempYPos = rowY;
                    pageLines[6].Add(new Line(Line.Font.GameModeFont, "Fire        ", ref tempYPos, Line.Align.Right));
                    // After the right-hand name, tempYPos is one row height below rowY.
                    // Adding that difference again leaves a blank row before the next pair. With
                    // rowY 100 and a row 30 high, the next pair starts at 160, not 130.
                    tempYPos += (tempYPos - rowY);

                    // The second row uses the same reset. Nothing is added after it because it is
                    // the page's last content.
                    rowY = tempYPos;
                    pageLines[6].Add(new Line(Line.Font.GameModeFont, "        Water", ref tempYPos, Line.Align.Left));
                    tempYPos = rowY;
                    pageLines[6].Add(new Line(Line.Font.GameModeFont, "Plant        ", ref tempYPos, Line.Align.Right));

                    pageLines[7] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[7].Add(new Line(Line.Font.SmallerFont, "Elements can be weak or resistant to", ref tempYPos, Line.Align.Center));
                    pageLines[7].Add(new Line(Line.Font.SmallerFont, "other Elements, which can cause less", ref tempYPos, Line.Align.Center));
                    pageLines[7].Add(new Line(Line.Font.SmallerFont, "or more damage to be taken.", ref tempYPos, Line.Align.Center));

                    pageLines[8] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[8].Add(new Line(Line.Font.SmallerFont, "Every round the Creeps are a different", ref tempYPos, Line.Align.Center));
                    pageLines[8].Add(new Line(Line.Font.SmallerFont, "Element, which means only having one", ref tempYPos, Line.Align.Center));
                    pageLines[8].Add(new Line(Line.Font.SmallerFont, "type of Towers may not end well.", ref tempYPos, Line.Align.Center));

                    pageLines[9] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[9].Add(new Line(Line.Font.SmallerFont, "Using the left and right D-Pad you", ref tempYPos, Line.Align.Center));
                    pageLines[9].Add(new Line(Line.Font.SmallerFont, "can place Special Items. They are", ref tempYPos, Line.Align.Center));
                    pageLines[9].Add(new Line(Line.Font.SmallerFont, "Spikes and Tar, respectively.", ref tempYPos, Line.Align.Center));

                    pageLines[10] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[10].Add(new Line(Line.Font.SmallerFont, "Spikes instantly kill whatever creep", ref tempYPos, Line.Align.Center));
                    pageLines[10].Add(new Line(Line.Font.SmallerFont, "touches them. Tar slows down creeps", ref tempYPos, Line.Align.Center));
                    pageLines[10].Add(new Line(Line.Font.SmallerFont, "that are passing over the Tar.", ref tempYPos, Line.Align.Center));
                }

                /// <summary>
                /// Delay drops by the frame's ElapsedGameTime.Milliseconds. At about 16 ms a frame,
                /// the 200 ms set on a page turn lasts about 13 frames.
                /// </summary>
                public override void Update(GameTime gameTime)
                {
                    if (delay > 0)
                        delay -= gameTime.ElapsedGameTime.Milliseconds;
                    // Input comes from Game1.newGamePadState for the controlling player, and it is
                    // read before base.Update runs.
                    Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);
                    base.Update(gameTime);
                }

                /// <summary>
                /// Turns a page only when no delay is pending and the stick is pushed more than
                /// half its travel left or right. Left takes priority if both checks could pass.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    // A delay that has gone below zero, such as 200 minus 13 frames of 16 ms
                    // giving -8, counts as expired.
                    if (delay <= 0)
                    {
                        if (ts.Left.X < -.5f)
                        {
                            // Click and delay happen only when a move is possible. At page 1 a
                            // left push decrements to 0 and is clamped back to 1 with no sound, no
                            // delay and no colour change, so the same check simply repeats next
                            // frame.
                            if (pageNumber > 1)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber--;
                            if (pageNumber < 1)
                                pageNumber = 1;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > .5f)
                        {
                            // The same pattern applies at the top: a right push from page 11 goes
                            // to 12 and is clamped back to pageLines.Length.
                            if (pageNumber < pageLines.Length)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber++;
                            if (pageNumber > pageLines.Length)
                                pageNumber = pageLines.Length;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                    }
                }

                public override void Draw(SpriteBatch sb)
                {
                    // The corner title is drawn on every page in color2, separate from the body
                    // colour.
                    sb.DrawString(SmallerFont, "How To Play - Orb TD In General", htp, color2);

                    // Page 7 holds the element names and is drawn line by line so that each name
                    // can get its own tint.
                    if (pageNumber != 7)
                        for (int i = 0; i < pageLines[pageNumber - 1].Count; i++)
                            pageLines[pageNumber - 1][i].Draw(sb, color);
                    else
                    {
                        // Index 0 is the heading. Index 1, the spacer line, is never drawn.
                        pageLines[pageNumber - 1][0].Draw(sb, color);
                        // Each tint multiplies the current body colour by the element colour
                        // channel by channel, so the name follows the page's colour. With the body
                        // at 80/255, about 0.31 per channel, yellow (1, 1, 0, 1) gives about
                        // (0.31, 0.31, 0, 0.31).
                        pageLines[pageNumber - 1][2].Draw(sb, new Color(Vector4.Multiply(color.ToVector4(), Color.Yellow.ToVector4())));//electric
                        pageLines[pageNumber - 1][3].Draw(sb, new Color(Vector4.Multiply(color.ToVector4(), new Color(255, 0, 56).ToVector4())));//fire
                        pageLines[pageNumber - 1][4].Draw(sb, new Color(Vector4.Multiply(color.ToVector4(), new Color(0, 127, 255).ToVector4())));//water
                        pageLines[pageNumber - 1][5].Draw(sb, new Color(Vector4.Multiply(color.ToVector4(), Color.LimeGreen.ToVector4())));//plant
                    }
                    // Back shows from page 2 and Next up to page 10, which matches the moves
                    // Selecting allows.
                    if (pageNumber > 1)
                        sb.Draw(BackTexture, BackButtonPosition, color);
                    if (pageNumber < pageLines.Length)
                        sb.Draw(NextTexture, NextButtonPosition, color);
                }
            }
            #endregion

            #region RandomPage
            /// <summary>
            /// Two-page help for Random mode. Its pages are held in two named lists rather than an
            /// array, so the page count 2 is written directly into Selecting and Draw.
            /// </summary>
            public class RandomPage : Page
            {
                public RandomPage()
                {
                    // Starts on the first page.
                    pageNumber = 1;
                    // The title is right- and bottom-aligned to (740, 420), the same way as the
                    // general page.
                    htp = new Vector2(740f - SmallerFont.MeasureString("How To Play - Random Mode").X, 420f - SmallerFont.MeasureString("How To Play - Random Mode").Y);

                    page1Lines = new List<Line>();
                    float tempYpos = 60f;
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "In this mode the path that the", ref tempYpos, Line.Align.Center));
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "Creeps follow is randomly generated.", ref tempYpos, Line.Align.Center));
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "So sometimes the path will be in your", ref tempYpos, Line.Align.Center));
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "favor, other times not.", ref tempYpos, Line.Align.Center));

                    page2Lines = new List<Line>();
                    tempYpos = 60f;
                    page2Lines.Add(new Line(Line.Font.SmallerFont, "Also, sometimes the path will intersect", ref tempYpos, Line.Align.Center));
                    page2Lines.Add(new Line(Line.Font.SmallerFont, "your Towers. In order to solve this", ref tempYpos, Line.Align.Center));
                    page2Lines.Add(new Line(Line.Font.SmallerFont, "dilemma you must Move your Towers", ref tempYpos, Line.Align.Center));
                    page2Lines.Add(new Line(Line.Font.SmallerFont, "in between rounds.", ref tempYpos, Line.Align.Center));
                }

                /// <summary>
                /// Corner title position, computed once in the constructor.
                /// </summary>
                Vector2 htp;

                /// <summary>
                /// Lines of the first page, drawn when pageNumber is 1.
                /// </summary>
                private List<Line> page1Lines;
                private List<Line> page2Lines;

                /// <summary>
                /// Milliseconds left before another page turn is accepted. Starting at 0 lets the
                /// first stick push act at once.
                /// </summary>
                int delay = 0;

                /// <summary>
                /// The same countdown and input path as the general page, with this class's own
                /// delay field.
                /// </summary>
                public override void Update(GameTime gameTime)
                {
                    if (delay > 0)
                        delay -= gameTime.ElapsedGameTime.Milliseconds;
                    Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);
                    base.Update(gameTime);
                }

                /// <summary>
                /// Same rule as GeneralPage.Selecting, with the upper bound fixed at 2.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    if (delay <= 0)
                    {
                        if (ts.Left.X < -.5f)
                        {
                            if (pageNumber > 1)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber--;
                            if (pageNumber < 1)
                                pageNumber = 1;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > .5f)
                        {
                            // A click and delay only when leaving page 1. On page 2 a right push
                            // goes to 3 and is silently clamped back.
                            if (pageNumber < 2)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber++;
                            if (pageNumber > 2)
                                pageNumber = 2;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                    }
                }

                public override void Draw(SpriteBatch sb)
                {
                    sb.DrawString(SmallerFont, "How To Play - Random Mode", htp, color2);

                    // Any pageNumber other than 1 or 2 draws no body text.
                    if (pageNumber == 1)
                        for (int i = 0; i < page1Lines.Count; i++)
                            page1Lines[i].Draw(sb, color);
                    else if (pageNumber == 2)
                        for (int i = 0; i < page2Lines.Count; i++)
                            page2Lines[i].Draw(sb, color);
                    // Back shows only on page 2 and Next only on page 1.
                    if (pageNumber > 1)
                        sb.Draw(BackTexture, BackButtonPosition, color);
                    if (pageNumber < 2)
                        sb.Draw(NextTexture, NextButtonPosition, color);
                }
            }
            #endregion

            #region ClassicPage
            /// <summary>
            /// Single-page help for Classic mode. It overrides neither Update nor Selecting, so
            /// whatever Page's versions do applies here, and its Draw shows no Back or Next button.
            /// </summary>
            public class ClassicPage : Page
            {
                public ClassicPage()
                {
                    // Set to 1 like the other pages, though Draw here does not read it.
                    pageNumber = 1;
                    htp = new Vector2(740f - SmallerFont.MeasureString("How To Play - Classic Mode").X, 420f - SmallerFont.MeasureString("How To Play - Classic Mode").Y);

                    page1Lines = new List<Line>();
                    float tempYpos = 60f;
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "This mode involves the Creeps following", ref tempYpos, Line.Align.Center));
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "a pre-determined path, which you", ref tempYpos, Line.Align.Center));
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "determine by selecting a map to play.", ref tempYpos, Line.Align.Center));
                }

                Vector2 htp;

                /// <summary>
                /// The only page's lines. Three lines starting at y 60.
                /// </summary>
                private List<Line> page1Lines;

                public override void Draw(SpriteBatch sb)
                {
                    sb.DrawString(SmallerFont, "How To Play - Classic Mode", htp, color2);

                    // Draws every line of the one page whatever pageNumber holds.
                    for (int i = 0; i < page1Lines.Count; i++)
                        page1Lines[i].Draw(sb, color);
                }
            }
            #endregion

            #region FreestylePage
            /// <summary>
            /// Two-page help for Freestyle mode, built and paged the same way as RandomPage.
            /// </summary>
            public class FreestylePage : Page
            {
                public FreestylePage()
                {
                    pageNumber = 1;
                    // Right edge of the title at 740 and bottom at 420.
                    htp = new Vector2(740f - SmallerFont.MeasureString("How To Play - Freestyle Mode").X, 420f - SmallerFont.MeasureString("How To Play - Freestyle Mode").Y);

                    page1Lines = new List<Line>();
                    float tempYpos = 60f;
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "The Creeps in this mode try to", ref tempYpos, Line.Align.Center));
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "get from the left to the right", ref tempYpos, Line.Align.Center));
                    page1Lines.Add(new Line(Line.Font.SmallerFont, "side of the map.", ref tempYpos, Line.Align.Center));

                    page2Lines = new List<Line>();
                    tempYpos = 60f;
                    page2Lines.Add(new Line(Line.Font.SmallerFont, "You create the path for them by", ref tempYpos, Line.Align.Center));
                    page2Lines.Add(new Line(Line.Font.SmallerFont, "placing Towers in their way and", ref tempYpos, Line.Align.Center));
                    page2Lines.Add(new Line(Line.Font.SmallerFont, "making them go around your Towers.", ref tempYpos, Line.Align.Center));
                }

                Vector2 htp;

                private List<Line> page1Lines;
                private List<Line> page2Lines;

                /// <summary>
                /// Countdown in milliseconds between page turns. 0 means input is accepted.
                /// </summary>
                int delay = 0;

                public override void Update(GameTime gameTime)
                {
                    if (delay > 0)
                        delay -= gameTime.ElapsedGameTime.Milliseconds;
                    Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);
                    base.Update(gameTime);
                }

                /// <summary>
                /// A left push clamps at 1 and a right push clamps at 2. Only a move that really
                /// changes the page plays the click, sets 200 ms and dims the body.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    if (delay <= 0)
                    {
                        if (ts.Left.X < -.5f)
                        {
                            if (pageNumber > 1)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber--;
                            if (pageNumber < 1)
                                pageNumber = 1;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > .5f)
                        {
                            if (pageNumber < 2)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber++;
                            if (pageNumber > 2)
                                pageNumber = 2;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                    }
                }

                public override void Draw(SpriteBatch sb)
                {
                    sb.DrawString(SmallerFont, "How To Play - Freestyle Mode", htp, color2);

                    // Only pageNumber 1 or 2 draws body text.
                    if (pageNumber == 1)
                        for (int i = 0; i < page1Lines.Count; i++)
                            page1Lines[i].Draw(sb, color);
                    else if (pageNumber == 2)
                        for (int i = 0; i < page2Lines.Count; i++)
                            page2Lines[i].Draw(sb, color);
                    // The buttons mirror the two-page range: Back on page 2, Next on page 1.
                    if (pageNumber > 1)
                        sb.Draw(BackTexture, BackButtonPosition, color);
                    if (pageNumber < 2)
                        sb.Draw(NextTexture, NextButtonPosition, color);
                }
            }
            #endregion

            #region FireTowerUpgrades
            /// <summary>
            /// pageNumber 0 is a cover page with a picture and a large centred title. Pages 1 to 4
            /// show pageLines[0] to pageLines[3].
            /// </summary>
            public class FireTowerUpgrades : Page
            {
                /// <summary>
                /// Unlike the other pages, pageNumber is not set here, so the page shown first is
                /// whatever value Page leaves in it.
                /// </summary>
                public FireTowerUpgrades()
                {
                    // Corner title for the text pages, anchored with its right edge at 740 and
                    // bottom at 420.
                    textPos = new Vector2(740f - SmallerFont.MeasureString("Fire Tower Upgrades").X, 420f - SmallerFont.MeasureString("Fire Tower Upgrades").Y);

                    // Four text pages. pageLines.Length is the last valid pageNumber, because the
                    // cover takes the number 0.
                    pageLines = new List<Line>[4];
                    pageLines[0] = new List<Line>();
                    float tempYPos = 60f;
                    // Tower names use GameModeFont and their descriptions SmallerFont. The leading
                    // spaces indent each description under its left-aligned name.
                    pageLines[0].Add(new Line(Line.Font.GameModeFont, "Fire Range I Tower -", ref tempYPos, Line.Align.Left));
                    pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Attacks with a long-range fire ball.", ref tempYPos, Line.Align.Left));
                    // A one-space line that only adds a vertical gap between two towers.
                    pageLines[0].Add(new Line(Line.Font.SmallerFont, " ", ref tempYPos, Line.Align.Left));
                    pageLines[0].Add(new Line(Line.Font.GameModeFont, "Fire Range II Tower -", ref tempYPos, Line.Align.Left));
                    pageLines[0].Add(new Line(Line.Font.SmallerFont, "    Attacks with a more powerful fire ball.", ref tempYPos, Line.Align.Left));

                    pageLines[1] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[1].Add(new Line(Line.Font.GameModeFont, "Fire Range III Tower -", ref tempYPos, Line.Align.Left));
                    pageLines[1].Add(new Line(Line.Font.SmallerFont, "    Attacks with a more powerful fire ball.", ref tempYPos, Line.Align.Left));
                    pageLines[1].Add(new Line(Line.Font.SmallerFont, "    Also the tower throws at embers around", ref tempYPos, Line.Align.Left));
                    pageLines[1].Add(new Line(Line.Font.SmallerFont, "    it. If a creep passes over these embers", ref tempYPos, Line.Align.Left));
                    pageLines[1].Add(new Line(Line.Font.SmallerFont, "    damage is dealt.", ref tempYPos, Line.Align.Left));

                    pageLines[2] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[2].Add(new Line(Line.Font.GameModeFont, "Fire Melee I Tower -", ref tempYPos, Line.Align.Left));
                    pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Attacks using a flamethower.", ref tempYPos, Line.Align.Left));
                    pageLines[2].Add(new Line(Line.Font.GameModeFont, "Fire Melee II Tower -", ref tempYPos, Line.Align.Left));
                    pageLines[2].Add(new Line(Line.Font.SmallerFont, "    Attacks using a flamethrower with", ref tempYPos, Line.Align.Left));
                    pageLines[2].Add(new Line(Line.Font.SmallerFont, "    twin flames that deals more damage.", ref tempYPos, Line.Align.Left));

                    pageLines[3] = new List<Line>();
                    tempYPos = 60f;
                    pageLines[3].Add(new Line(Line.Font.GameModeFont, "Fire Melee III Tower -", ref tempYPos, Line.Align.Left));
                    pageLines[3].Add(new Line(Line.Font.SmallerFont, "    With dual flamethrowers, it's able to", ref tempYPos, Line.Align.Left));
                    pageLines[3].Add(new Line(Line.Font.SmallerFont, "    attack two creeps at once. If only one", ref tempYPos, Line.Align.Left));
                    pageLines[3].Add(new Line(Line.Font.SmallerFont, "    creep is range the tower deals twice", ref tempYPos, Line.Align.Left));
                    pageLines[3].Add(new Line(Line.Font.SmallerFont, "    as much damage as it normally does.", ref tempYPos, Line.Align.Left));
                }

                /// <summary>
                /// Steps back one page. It returns true only when stepping back from the cover,
                /// which takes pageNumber below 0. A caller can use this to leave the screen.
                /// </summary>
                public override bool Back()
                {
                    // Unlike Selecting, this has no lower clamp and no delay check. The body
                    // colour is reset even when the result is true.
                    pageNumber--;
                    color = new Color(80, 80, 80, 80);
                    // From the cover (0) this gives -1 and true. From page 3 it gives 2 and false.
                    if (pageNumber <= -1)
                        return true;
                    return false;
                }
                
                /// <summary>
                /// One list of lines per text page, with four in all.
                /// </summary>
                private List<Line>[] pageLines;

                /// <summary>
                /// Position of the small title drawn in color2 on the text pages.
                /// </summary>
                Vector2 textPos;

                /// <summary>
                /// Milliseconds remaining before the stick can turn another page.
                /// </summary>
                int delay = 0;

                /// <summary>
                /// Same update order as the other pages: count the delay down, read the stick, then
                /// call base.Update.
                /// </summary>
                public override void Update(GameTime gameTime)
                {
                    if (delay > 0)
                        delay -= gameTime.ElapsedGameTime.Milliseconds;
                    Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);
                    base.Update(gameTime);
                }

                /// <summary>
                /// Pages run from the cover, 0, to pageLines.Length, 4. Left clamps at 0 rather
                /// than 1 because the cover is a real page.
                /// </summary>
                public override void Selecting(GamePadThumbSticks ts)
                {
                    if (delay <= 0)
                    {
                        if (ts.Left.X < -.5f)
                        {
                            if (pageNumber > 1)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber--;
                            // At 0, a further left push goes to -1 and is put back to 0 without a
                            // colour reset.
                            if (pageNumber < 0)
                                pageNumber = 0;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                        else if (ts.Left.X > .5f)
                        {
                            // A click and delay only while a further page exists, meaning
                            // pageNumber 0 to 3.
                            if (pageNumber < pageLines.Length)
                            {
                                game1.soundEffectPlayer.PlaySound("click");
                                delay = 200;
                            }
                            pageNumber++;
                            // This runs only when moving from the cover to the first text page:
                            // the corner title restarts from a dim colour and titleFadeDone is cleared.
                            if (pageNumber == 1)
                            {
                                color2 = new Color(80, 80, 80, 80);
                                titleFadeDone = false;
                            }
                            // From page 4 a right push reaches 5 and is clamped back to 4 with no
                            // colour reset.
                            if (pageNumber > pageLines.Length)
                                pageNumber = pageLines.Length;
                            else
                                color = new Color(80, 80, 80, 80);
                        }
                    }
                }

                /// <summary>
                /// Expects pageNumber from 0 to pageLines.Length. 0 draws the cover and any other
                /// value draws a text page.
                /// </summary>
                public override void Draw(SpriteBatch sb)
                {
                    if (pageNumber == 0)
                    {
                        // Cover picture at (113, 80), with the large title centred across an
                        // 800-wide area and drawn in the body colour. A title 400 wide starts at x
                        // 200, y 60.
                        sb.Draw(FireUpgradeTexture, new Vector2(113, 80f), color);
                        sb.DrawString(Font, "Fire Tower Upgrades", new Vector2((800 - Font.MeasureString("Fire Tower Upgrades").X) / 2, 60f), color);
                    }
                    else
                    {
                        // Text pages are 1-based, so pageNumber 1 reads pageLines[0].
                        for (int i = 0; i < pageLines[pageNumber - 1].Count; i++)
                            pageLines[pageNumber - 1][i].Draw(sb, color);
                        // Back shows on every text page, because each has the cover or an earlier
                        // page before it.
                        sb.Draw(BackTexture, BackButtonPosition, color);
                        // The small corner title appears only on text pages. The cover has its own
                        // large title.
                        sb.DrawString(SmallerFont, "Fire Tower Upgrades", textPos, color2);
                    }
                    // Next also shows on the cover, since 0 is below pageLines.Length.
                    if (pageNumber < pageLines.Length)
                        sb.Draw(NextTexture, NextButtonPosition, color);
                }
            }
            #endregion

            #region WaterTowerUpgrades
            public partial class WaterTowerUpgrades : Page
            {
                /// <summary>
                /// One list of Line objects per text page, the same shape FireTowerUpgrades uses.
                /// </summary>
                private List<Line>[] pageLines;

                /// <summary>
                /// Position of the small page title.
                /// </summary>
                Vector2 textPos;

                /// <summary>
                /// Milliseconds left before another page turn is accepted, starting at 0.
                /// </summary>
                int delay = 0;
            }
            #endregion
        }
        #endregion
    }
}
