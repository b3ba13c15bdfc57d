using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Fixed single-route map of 11 by 10 with long off-grid runs at entry and exit.
    /// </summary>
    public class ClassicMap5 : ClassicMap
    {
        //These two variables are assigned in Map.Load inside game1.cs.
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        /// <summary>
        /// Constructs a classic map two tower.
        /// </summary>
        /// <param name="game">Game class, parent of all.</param>
        public ClassicMap5(Game game) : base(11, 10, MapTexture, MapGridTexture, game)
        {
            List<Vector2> courseL = new List<Vector2>(); //Temporary course, which will be passed into the constructor, and then made into an array.

            //The following will add all the points that are on the path where in.
            courseL.Add(new Vector2(-7, 1));
            courseL.Add(new Vector2(-6, 1));
            courseL.Add(new Vector2(-5, 1));
            courseL.Add(new Vector2(-4, 1));
            courseL.Add(new Vector2(-3, 1));
            courseL.Add(new Vector2(-2, 1));
            courseL.Add(new Vector2(-1, 1));
            courseL.Add(new Vector2(0, 1));
            courseL.Add(new Vector2(1, 1));
            courseL.Add(new Vector2(2, 1));
            courseL.Add(new Vector2(3, 1));
            courseL.Add(new Vector2(4, 1));
            courseL.Add(new Vector2(4, 2));
            courseL.Add(new Vector2(4, 3));
            courseL.Add(new Vector2(4, 4));
            courseL.Add(new Vector2(5, 4));
            courseL.Add(new Vector2(6, 4));
            courseL.Add(new Vector2(7, 4));
            courseL.Add(new Vector2(8, 4));
            courseL.Add(new Vector2(9, 4));
            courseL.Add(new Vector2(10, 4));
            courseL.Add(new Vector2(10, 5));
            courseL.Add(new Vector2(10, 6));
            courseL.Add(new Vector2(10, 7));
            courseL.Add(new Vector2(9, 7));
            courseL.Add(new Vector2(8, 7));
            courseL.Add(new Vector2(7, 7));
            courseL.Add(new Vector2(6, 7));
            courseL.Add(new Vector2(5, 7));
            courseL.Add(new Vector2(5, 8));
            courseL.Add(new Vector2(5, 9));
            courseL.Add(new Vector2(4, 9));
            courseL.Add(new Vector2(3, 9));
            courseL.Add(new Vector2(2, 9));
            courseL.Add(new Vector2(1, 9));
            courseL.Add(new Vector2(0, 9));
            foreach (Vector2 values in courseL)
            {
                // Only X is checked, which is enough because every Y in this list is between 1 and
                // 9.
                if (values.X >= 0)
                {
                    mapSpaces[(int)values.X + SizeX * (int)values.Y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            // The exit runs left past the grid from (0, 9), added after marking so no negative
            // index is written.
            courseL.Add(new Vector2(-1, 9));
            courseL.Add(new Vector2(-2, 9));
            courseL.Add(new Vector2(-3, 9));
            courseL.Add(new Vector2(-4, 9));
            courseL.Add(new Vector2(-5, 9));
            courseL.Add(new Vector2(-6, 9));
            courseL.Add(new Vector2(-7, 9));
            courseL.Add(new Vector2(-8, 9));
            course = new ClassicCourse(game, courseL.ToArray()); //Assigns the course.
        }
    }
}
