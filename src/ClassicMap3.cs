using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Two-route map of 11 by 8; both routes share the entry column 5 and split at row 3.
    /// </summary>
    public class ClassicMap3 : ClassicMap
    {
        //These two variables are assigned in Map.Load inside game1.cs.
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        /// <summary>
        /// Constructs a classic map two path
        /// </summary>
        /// <param name="game">Game class.</param>
        public ClassicMap3(Game game) : base(11, 8, MapTexture, MapGridTexture, game)
        {
            IsTwoPath = true;
            List<Vector2> courseL = new List<Vector2>(); //Temporary course, which will be passed into the constructor, and then made into an array.
            // Entry is above the grid at Y -1, so the check below filters on Y, not X.
            courseL.Add(new Vector2(5, -1));
            courseL.Add(new Vector2(5, 0));
            courseL.Add(new Vector2(5, 1));
            courseL.Add(new Vector2(5, 2));
            courseL.Add(new Vector2(5, 3));
            courseL.Add(new Vector2(6, 3));
            courseL.Add(new Vector2(7, 3));
            courseL.Add(new Vector2(7, 4));
            courseL.Add(new Vector2(7, 5));
            courseL.Add(new Vector2(8, 5));
            courseL.Add(new Vector2(9, 5));
            courseL.Add(new Vector2(9, 6));
            courseL.Add(new Vector2(10, 6));
            foreach (Vector2 values in courseL)
            {
                if (values.Y >= 0)
                {
                    mapSpaces[(int)values.X + SizeX * (int)values.Y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            // Exit cells past column 10 are added only after marking so they never index
            // mapSpaces.
            courseL.Add(new Vector2(11, 6));
            courseL.Add(new Vector2(12, 6));
            course = new ClassicCourse(game, courseL.ToArray()); //Assigns the course.
            // The list is reused for the second route; ToArray above already copied the first.
            courseL.Clear();
            // Shared cells get marked twice, which leaves them true.
            courseL.Add(new Vector2(5, -1));
            courseL.Add(new Vector2(5, 0));
            courseL.Add(new Vector2(5, 1));
            courseL.Add(new Vector2(5, 2));
            courseL.Add(new Vector2(5, 3));
            courseL.Add(new Vector2(4, 3));
            courseL.Add(new Vector2(3, 3));
            courseL.Add(new Vector2(3, 4));
            courseL.Add(new Vector2(3, 5));
            courseL.Add(new Vector2(2, 5));
            courseL.Add(new Vector2(1, 5));
            courseL.Add(new Vector2(1, 6));
            courseL.Add(new Vector2(0, 6));
            foreach (Vector2 values in courseL)
            {
                if (values.Y >= 0)
                {
                    mapSpaces[(int)values.X + SizeX * (int)values.Y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            // Exit past the left edge is added after marking, because its X is negative while Y
            // passes the filter.
            courseL.Add(new Vector2(-1, 6));
            courseL.Add(new Vector2(-2, 6));
            course2 = new ClassicCourse(game, courseL.ToArray()); //Assigns the second course.
        }
    }
}
