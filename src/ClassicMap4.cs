using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Two-route map of 11 by 11, a horizontal route on row 5 and a vertical one on column 5
    /// crossing at (5, 5).
    /// </summary>
    public class ClassicMap4 : ClassicMap
    {
        //These two variables are assigned in Map.Load inside game1.cs.
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        /// <summary>
        /// Constructs a classic map two path
        /// </summary>
        /// <param name="game">Game class.</param>
        public ClassicMap4(Game game) : base(11, 11, MapTexture, MapGridTexture, game)
        {
            IsTwoPath = true;
            List<Vector2> courseL = new List<Vector2>(); //Temporary course, which will be passed into the constructor, and then made into an array.
            courseL.Add(new Vector2(-1, 5));
            courseL.Add(new Vector2(0, 5));
            courseL.Add(new Vector2(1, 5));
            courseL.Add(new Vector2(2, 5));
            courseL.Add(new Vector2(3, 5));
            courseL.Add(new Vector2(4, 5));
            courseL.Add(new Vector2(5, 5));
            courseL.Add(new Vector2(6, 5));
            courseL.Add(new Vector2(7, 5));
            courseL.Add(new Vector2(8, 5));
            courseL.Add(new Vector2(9, 5));
            courseL.Add(new Vector2(10, 5));
            // The first route enters from the left, so negative X is skipped; its exit past column
            // 10 is appended afterward.
            foreach (Vector2 values in courseL)
            {
                if (values.X >= 0)
                {
                    mapSpaces[(int)values.X + SizeX * (int)values.Y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            courseL.Add(new Vector2(11, 5));
            courseL.Add(new Vector2(12, 5));
            course = new ClassicCourse(game, courseL.ToArray()); //Assigns the course.
            // Second list starts from empty; the first course already holds its own array.
            courseL.Clear();
            courseL.Add(new Vector2(5, -1));
            courseL.Add(new Vector2(5, 0));
            courseL.Add(new Vector2(5, 1));
            courseL.Add(new Vector2(5, 2));
            courseL.Add(new Vector2(5, 3));
            courseL.Add(new Vector2(5, 4));
            courseL.Add(new Vector2(5, 5));
            courseL.Add(new Vector2(5, 6));
            courseL.Add(new Vector2(5, 7));
            courseL.Add(new Vector2(5, 8));
            courseL.Add(new Vector2(5, 9));
            courseL.Add(new Vector2(5, 10));
            foreach (Vector2 values in courseL)
            {
                // The vertical route enters from the top, so the filter checks Y instead.
                if (values.Y >= 0)
                {
                    mapSpaces[(int)values.X + SizeX * (int)values.Y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            // Exit rows 11 and 12 lie below the grid and are added only after marking.
            courseL.Add(new Vector2(5, 11));
            courseL.Add(new Vector2(5, 12));
            course2 = new ClassicCourse(game, courseL.ToArray()); //Assigns the second course.
        }
    }
}
