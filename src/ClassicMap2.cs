using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Fixed single-route map of 11 by 6 cells.
    /// </summary>
    public class ClassicMap2 : ClassicMap
    {
        //These two variables are assigned in Map.Load inside game1.cs.
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        /// <summary>
        /// Constructs a classic map two tower.
        /// </summary>
        /// <param name="game">Game class, parent of all.</param>
        public ClassicMap2(Game game) : base(11, 6, MapTexture, MapGridTexture, game)
        {
            List<Vector2> courseL = new List<Vector2>(); //Temporary course, which will be passed into the constructor, and then made into an array.

            //The following will add all the points that are on the path where in.
            courseL.Add(new Vector2(-1, 0));
            courseL.Add(new Vector2(0, 0));
            courseL.Add(new Vector2(1, 0));
            courseL.Add(new Vector2(1, 1));
            courseL.Add(new Vector2(1, 2));
            courseL.Add(new Vector2(1, 3));
            courseL.Add(new Vector2(1, 4));
            courseL.Add(new Vector2(1, 5));
            courseL.Add(new Vector2(2, 5));
            courseL.Add(new Vector2(3, 5));
            courseL.Add(new Vector2(4, 5));
            courseL.Add(new Vector2(4, 4));
            courseL.Add(new Vector2(4, 3));
            courseL.Add(new Vector2(5, 3));
            courseL.Add(new Vector2(6, 3));
            courseL.Add(new Vector2(7, 3));
            courseL.Add(new Vector2(8, 3));
            courseL.Add(new Vector2(8, 4));
            courseL.Add(new Vector2(9, 4));
            courseL.Add(new Vector2(10, 4));
            courseL.Add(new Vector2(11, 4));
            foreach (Vector2 values in courseL)
            {
                if (values.X >= 0 && values.X < SizeX)
                {
                    mapSpaces[(int)values.X + SizeX * (int)values.Y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            courseL.Add(new Vector2(12, 4));
            courseL.Add(new Vector2(13, 4));
            // Marking happens after the course is built and only blocks building, so these cells
            // are not part of the route.
            course = new ClassicCourse(game, courseL.ToArray()); //Assigns the course.
            // Index 11 + SizeX * 0 is 11, which wraps to cell (0, 1), since row 0 only holds
            // columns 0 to 10.
            mapSpaces[8 + SizeX * 0] = mapSpaces[9 + SizeX * 0] = mapSpaces[10 + SizeX * 0] = mapSpaces[11 + SizeX * 0] = true;
        }
    }
}
