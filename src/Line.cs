/*
 * Lays out and draws one line of menu text. The constructor turns the Font value into one of the
 * game's static sprite fonts and measures the text with it. It sets a horizontal position from the
 * alignment and takes the top from the caller's running Y, then moves that Y down by the line's
 * height. Successive Lines built with the same variable therefore stack down the screen. Draw
 * picks the same font again and draws the text at the stored position, either tinted or shifted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public partial class MainMenu
    {
        public class Line
        {
            /// <summary>
            /// Chooses which static font measures and draws the text; each value maps to a font
            /// held on MainMenu, Tower or MessageBox.
            /// </summary>
            public enum Font : int
            {
                Font,
                SmallerFont,
                TowerCostFont,
                GameModeFont,
                AreYouSure
            }//end of Font

            /// <summary>
            /// Places the text across a width of 800: Left starts it at x 60, Right ends it at x
            /// 740, and Center splits the leftover space evenly.
            /// </summary>
            public enum Align : int
            {
                Left,
                Center,
                Right
            }//end of Align

            Font font;

            Vector2 Position;

            string Text;

            /// <summary>
            /// prevY is both input and output: it gives this line's top and, on return, holds the
            /// top for the next line. The chosen font must already be loaded, because it is
            /// measured here.
            /// </summary>
            public Line(Font font, string text, ref float prevY, Align align = Align.Center)
            {
                this.font = font;
                this.Text = text;

                if (font == Font.Font)
                {
                    switch (align)
                    {
                        case Align.Center:
                            // Example: text 200 wide gives (800 - 200) / 2 = 300, leaving 300 on
                            // each side.
                            this.Position = new Vector2((800 - MainMenu.Font.MeasureString(text).X) / 2, prevY);
                            break;
                        case Align.Left:
                            this.Position = new Vector2(60, prevY);
                            break;
                        case Align.Right:
                            // Subtracting the width makes the text end at 740, so text 100 wide
                            // starts at 640.
                            this.Position = new Vector2(740 - MainMenu.Font.MeasureString(text).X, prevY);
                            break;
                    }

                    // The measured height includes every line break in the text, so advancing by
                    // it keeps the next Line from overlapping this one.
                    prevY += MainMenu.Font.MeasureString(text).Y;
                }
                else if (font == Font.SmallerFont)
                {
                    switch (align)
                    {
                        case Align.Center:
                            this.Position = new Vector2((800 - MainMenu.SmallerFont.MeasureString(text).X) / 2, prevY);
                            break;
                        case Align.Left:
                            this.Position = new Vector2(60, prevY);
                            break;
                        case Align.Right:
                            this.Position = new Vector2(740 - MainMenu.SmallerFont.MeasureString(text).X, prevY);
                            break;
                    }

                    prevY += MainMenu.SmallerFont.MeasureString(text).Y;
                }
                else if (font == Font.TowerCostFont)
                {
                    switch (align)
                    {
                        case Align.Center:
                            this.Position = new Vector2((800 - Tower.CostFont.MeasureString(text).X) / 2, prevY);
                            break;
                        case Align.Left:
                            this.Position = new Vector2(60, prevY);
                            break;
                        case Align.Right:
                            this.Position = new Vector2(740 - Tower.CostFont.MeasureString(text).X, prevY);
                            break;
                    }

                    prevY += Tower.CostFont.MeasureString(text).Y;
                }
                else if (font == Font.AreYouSure)
                {
                    switch (align)
                    {
                        case Align.Center:
                            this.Position = new Vector2((800 - MessageBox.AreYouSureFont.MeasureString(text).X) / 2, prevY);
                            break;
                        case Align.Left:
                            this.Position = new Vector2(60, prevY);
                            break;
                        case Align.Right:
                            this.Position = new Vector2(740 - MessageBox.AreYouSureFont.MeasureString(text).X, prevY);
                            break;
                    }

                    // Only this font advances by three quarters of its height, so its lines sit
                    // closer together; a height of 40 moves prevY down by 30.
                    prevY += MessageBox.AreYouSureFont.MeasureString(text).Y * 0.75f;
                }
                else if (font == Font.GameModeFont)
                {
                    switch (align)
                    {
                        case Align.Center:
                            this.Position = new Vector2((800 - MainMenu.GameModeFont.MeasureString(text).X) / 2, prevY);
                            break;
                        case Align.Left:
                            this.Position = new Vector2(60, prevY);
                            break;
                        case Align.Right:
                            this.Position = new Vector2(740 - MainMenu.GameModeFont.MeasureString(text).X, prevY);
                            break;
                    }

                    prevY += MainMenu.GameModeFont.MeasureString(text).Y;
                }
            }//end of Line CTOR

            /// <summary>
            /// Draws at the laid-out position in the given colour; a value that matches none of the
            /// first four fonts draws with GameModeFont.
            /// </summary>
            public void Draw(SpriteBatch sb, Color color)
            {
                sb.DrawString(font == Font.Font ? MainMenu.Font : font == Font.SmallerFont ? MainMenu.SmallerFont :
                    font == Font.TowerCostFont ? Tower.CostFont : font == Font.AreYouSure ? MessageBox.AreYouSureFont :
                    MainMenu.GameModeFont, this.Text, Position, color);
            }//end of Draw

            /// <summary>
            /// Draws in white at the laid-out position shifted by the vector, so the caller can
            /// move the text without computing the layout again.
            /// </summary>
            public void Draw(SpriteBatch sb, Vector2 vector)
            {
                sb.DrawString(font == Font.Font ? MainMenu.Font : font == Font.SmallerFont ? MainMenu.SmallerFont :
                    font == Font.TowerCostFont ? Tower.CostFont : font == Font.AreYouSure ? MessageBox.AreYouSureFont :
                    MainMenu.GameModeFont, this.Text, Position + vector, Color.White);
            }//end of Draw
        }//end of Line
    }
}
