/*
 * Base for playfields. It keeps a row-major occupancy grid, six per-player view offsets and
 * optional route data, and lets subclasses react when a space changes. TakeSpace and LeaveSpace
 * flip a cell and, when UpdatePathOnChange is set and the change is not a test, call the protected
 * UpdatePath hook so a subclass can recompute routes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public abstract class Map
    {
        #region Field Region

        /// <summary>
        /// Cell (x,y) lives at index x + SizeX*y; true means taken.
        /// </summary>
        public bool[] mapSpaces;
        public int SizeX { get; set; }
        public int SizeY { get; set; }

        public bool IsTwoPath { get; set; }

        /// <summary>
        /// Indexed by player number; subclasses clamp the current player's entry in FixTopCorner.
        /// </summary>
        public Vector2[] TopCorner;
        public ClassicCourse course;
        public ClassicCourse course2;

        protected Game game;

        #endregion

        public virtual void FixTopCorner()
        {
            
        }

        public abstract void Draw(SpriteBatch sb);

        protected virtual void UpdatePath(int x, int y) { }

        public virtual void UpdatePath() { }

        /// <summary>
        /// When false, TakeSpace and LeaveSpace change the grid without calling the per-cell
        /// UpdatePath hook.
        /// </summary>
        protected bool UpdatePathOnChange = true;

        public Map(int x, int y, Game game)
        {
            this.game = game;

            SizeX = x;
            SizeY = y;

            TopCorner = new Vector2[6];
            for (int i = 0; i < 6; i++)
                TopCorner[i] = Vector2.Zero;

            mapSpaces = new bool[x * y];

            for (int j = 0; j < x; j++)
            {
                for (int k = 0; k < y; k++)
                    mapSpaces[j + SizeX * k] = false;
            }
        }

        /// <summary>
        /// Returns the taken flag, not its inverse. Out-of-range coordinates are clamped to the
        /// nearest edge cell, so on a 15 by 9 map (20,-3) reads cell (14,0).
        /// </summary>
        public virtual bool IsSpaceOpen(int x, int y)
        {
            //Check bounds
            if (x < 0)
                x = 0;
            else if (x >= SizeX)
                x = SizeX - 1;

            if (y < 0)
                y = 0;
            else if (y >= SizeY)
                y = SizeY - 1;

            return mapSpaces[x + SizeX * y];
        }

        /// <summary>
        /// Callers must pass in-range coordinates; unlike IsSpaceOpen there is no clamping here.
        /// Test placements with isTestingTower skip path recomputation.
        /// </summary>
        public void TakeSpace(int x, int y, bool isTestingTower = false)
        {
            mapSpaces[x + SizeX * y] = true;
            if (UpdatePathOnChange && !isTestingTower)
                UpdatePath(x, y);
        }

        public void LeaveSpace(int x, int y, bool isTestingTower = false)
        {
            mapSpaces[x + SizeX * y] = false;
            if (UpdatePathOnChange && !isTestingTower)
                UpdatePath(x, y);
        }
    }
}
