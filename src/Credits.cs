/*
 * Builds a fixed, ordered list of credit lines once and scrolls them vertically as one block. The
 * constructor threads a running height through each Line so the lines stack. Update moves a shared
 * offset, topCorner, a little upward on each call and lets the controlling player's left stick
 * push it either way, clamped between -1500 and 100. Draw hands that same offset to every line.
 * Show puts the offset back at 100, so it should be called each time the credits are opened for
 * them to start from the top.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;

namespace Orb_Tower_Defense
{
    public partial class MainMenu
    {
        public partial class Credits
        {
            /// <summary>
            /// The credit lines in display order, built once in the constructor.
            /// </summary>
            List<Line> lines;

            #region Variables

            /// <summary>
            /// Scroll offset added to every line's position when drawn. 100 is the starting Y that
            /// Show restores and also the upper limit that Update enforces.
            /// </summary>
            Vector2 topCorner = new Vector2(0, 100);

            #endregion

            #region Constructor

            /// <summary>
            /// Builds the credit list once. Each Line takes the running height prevY by ref, so lines
            /// stack in the order they are added. Inserting, removing or reordering an Add shifts
            /// every line below it.
            /// </summary>
            public Credits()
            {
                lines = new List<Line>();
                // prevY is relative to topCorner, so the first line sits at the block's top and
                // the whole list moves only through topCorner.
                float prevY = 0;
                lines.Add(new Line(Line.Font.Font, "-Game Made By-", ref prevY, Line.Align.Center));
                // Lines holding a single space draw nothing visible but still advance prevY, so
                // they serve as gaps. Several in a row, as at the section breaks below, widen the
                // gap.
                lines.Add(new Line(Line.Font.TowerCostFont, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, "Robin Halvorsen", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "-except for-", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, "-Code-", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "EasyStorage", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.TowerCostFont, "easystorage.codeplex.com", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, "-Art-", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "Road Tile Textures", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "by Tomas Verhoeven", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.TowerCostFont, "Licensed under Creative Commons \"Attribution 3.0\"",ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, "-Music-", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "Wallpaper, Cool Rock, Dead Drop,", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "Pulse, Delay Rock, Raw", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "by Marcus Ellery (musicsite.example)", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.TowerCostFont, "Licensed under Creative Commons \"Attribution 3.0\"", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, "-Sound-", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "Light Bulb Breaking", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "by Leo Brandt", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.TowerCostFont, "Licensed under Creative Commons \"Attribution 3.0\"", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "Winning Triumphal Fanfare", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, "by Owen Fairley", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.TowerCostFont, "Licensed under Creative Commons \"Attribution 3.0\"", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.SmallerFont, " ", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, "Thanks For Playing!", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.Font, " ", ref prevY, Line.Align.Center));
                lines.Add(new Line(Line.Font.TowerCostFont, "Feedback? email feedback@gamesite.example", ref prevY, Line.Align.Center));

                lines.Add(new Line(Line.Font.TowerCostFont, " ", ref prevY, Line.Align.Center));
                // Unlike every other entry this one is right-aligned, and it shows the version
                // string from Game1.VERSION.
                lines.Add(new Line(Line.Font.TowerCostFont, Game1.VERSION, ref prevY, Line.Align.Right));
            }

            #endregion

            #region Show

            /// <summary>
            /// Restarts the scroll at the top. Without it, reopening the credits resumes wherever
            /// the last viewing stopped, possibly already at the -1500 floor.
            /// </summary>
            public void Show()
            {
                topCorner = new Vector2(0, 100);
            }

            #endregion

            #region Update

            public void Update()
            {
                // Left-stick Y adds up to 8 units per call. Pushing up raises topCorner.Y and
                // moves the text back down, and pulling down speeds the scroll. For example, with
                // the stick fully up the net change per call is +8 - 2 = +6.
                topCorner.Y += (Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks.Left.Y * 8);

                // The constant drift of 2 units per call stops at -1500; starting from 100 with
                // the stick idle, that takes 800 calls. Because the stick is added first, a pull
                // that would pass -1500 is snapped back to exactly -1500 here.
                if (topCorner.Y > -1500)
                {
                    topCorner.Y -= 2;
                }
                else
                {
                    topCorner.Y = -1500;
                }

                // Upper clamp, so pushing the stick up cannot scroll above the starting position.
                if (topCorner.Y > 100) topCorner.Y = 100;
            }

            #endregion

            #region Draw

            /// <summary>
            /// Draws lines in list order, each offset by the same topCorner, so their spacing never
            /// changes while scrolling.
            /// </summary>
            public void Draw(SpriteBatch sb)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    lines[i].Draw(sb, topCorner);
                }
            }

            #endregion
        }
    }
}
