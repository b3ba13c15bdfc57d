/*
 * Shows a horizontal strip of five map previews on a menu and lets a gamepad's left thumbstick
 * move the highlighted map left or right. The bar holds a 1-based leader index. Each change calls
 * SetLeader, which passes the index to every Map so each one recomputes its own position and picks
 * its large or small texture. Update and Selecting apply the same stepping rule, with a 200 ms
 * delay between steps, and GetMap reports the chosen map number.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
    public class ClassicMenuMapBar
    {
        #region Fields
        private const int xPos   = 57; //Left console safe
        private const int yPos   = 145;
        #endregion

        #region Properties
        /// <summary>
        /// 1-based number of the highlighted map, kept in 1..5 by the input code; it starts on the
        /// middle map.
        /// </summary>
        public int leader = 3;
        private readonly BoundingRectangle menuRect = new BoundingRectangle(xPos, yPos, 800, 200);
        #endregion

        #region Data Types
        public class Map
        {
            public enum MapSize { Large, Small }

            #region Fields
            private Vector2 position;
            private MapSize mapSize;
            #endregion

            public int ID { get; private set; }

            public Map(int id)
            {
                ID = id;
            }

            /// <summary>
            /// Places this map relative to the leader. The leader sits at x = 57 + 10*ID +
            /// (ID-1)*115, y = 145, and uses the large texture. Any other map sits at y = 170 with
            /// the small texture, pushed 50 px right when it lies after the leader. With leader 3,
            /// map 3 is at 317, map 2 at 192 and map 4 at 57+40+345+50 = 492.
            /// </summary>
            public void SetLeader(int leaderID)
            {
                switch (Math.Abs(leaderID - ID))
                {
                    case 0:
                        position = new Vector2(xPos + 10 * ID + (ID - 1) * 115, yPos);
                        mapSize = MapSize.Large;
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        position = new Vector2(xPos + 10 * ID + (ID - 1) * 115 + (leaderID > ID ? 0 : 50), 170);
                        mapSize = MapSize.Small;
                        break;
                }
            }

            public void Draw(SpriteBatch sb, Color color)
            {
                // The texture arrays are indexed by ID - 1, so IDs 1..5 use slots 0..4. Before the
                // first SetLeader call, position is zero and mapSize is Large, its default value.
                sb.Draw((mapSize == MapSize.Large ? LargeMaps : SmallMaps)[ID - 1], position, color);
            }
        }
        #endregion


        #region Member variables

        private Map[] maps;

        private int delay;

        public static Texture2D[] LargeMaps = new Texture2D[5];
        public static Texture2D[] SmallMaps = new Texture2D[5];

        #endregion

        #region Constructor
        public ClassicMenuMapBar()
        {
            // Map IDs are 1-based to match leader; positions stay unset until SetLeader runs.
            maps = new Map[5];
            for (int i = 0; i < maps.Length; i++)
            {
                maps[i] = new Map(i + 1);
            }
        }
        #endregion

        #region Public methods

        public void SetLeader()
        {
            for (int b = 0; b < maps.Length; b++)
                maps[b].SetLeader(leader);
        }

        #endregion

        #region Methods
        public int GetMap()
        {
            return leader;
        }
        #endregion

        #region Update
        public void Update(GameTime gameTime)
        {
            // delay is a countdown in milliseconds; input is read only once it reaches zero or
            // below.
            if (delay > 0)
            {
                delay -= gameTime.ElapsedGameTime.Milliseconds;
            }

            if (delay <= 0)
            {
                if (Game1.newGamePadState[MainMenu.game1.ControllingPlayer].ThumbSticks.Left.X < -0.5f)
                {
                    leader--;
                    // Stepping past the first map clamps back to 1 without starting the delay, so
                    // holding the stick against the end re-runs SetLeader every frame with no
                    // visible change.
                    if (leader <= 0)
                        leader = 1;
                    else
                        delay = 200;
                    SetLeader();
                }
                else if (Game1.newGamePadState[MainMenu.game1.ControllingPlayer].ThumbSticks.Left.X > 0.5f)
                {
                    leader++;
                    if (leader > maps.Length)
                        leader = maps.Length;
                    else
                        delay = 200;
                    SetLeader();
                }
            }
        }
        #endregion

        #region Input Methods
        /// <summary>
        /// Same stepping rule as Update, but it reads thumbstick state passed in by the caller; it
        /// only reads delay and never counts it down.
        /// </summary>
        public void Selecting(GamePadThumbSticks ts)
        {
            if (delay <= 0)
            {
                if (ts.Left.X < -0.5f)
                {
                    leader--;
                    if (leader <= 0)
                        leader = 1;
                    else
                        delay = 200;
                    SetLeader();
                }
                else if (ts.Left.X > 0.5f)
                {
                    leader++;
                    if (leader > maps.Length) 
                        leader = maps.Length;
                    else
                        delay = 200;
                    SetLeader();
                }
            }
        }
        #endregion

        #region Draw
        public void Draw(SpriteBatch sb, Color color)
        {
            for (int i = 0; i < maps.Length; i++) 
                maps[i].Draw(sb, color);

        }

        #endregion
    }
}
