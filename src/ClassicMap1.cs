using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Fixed single-route map of 11 by 8 cells.
    /// </summary>
    public class ClassicMap1 : ClassicMap
    {
        //These two variables are assigned in Map.Load inside game1.cs.
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        /// <summary>
        /// Constructs a classic map two tower.
        /// </summary>
        /// <param name="game">Game class, parent of all.</param>
        public ClassicMap1(Game game) : base(11, 8, MapTexture, MapGridTexture, game)
        {
            List<Vector2> courseL = new List<Vector2>(); //Temporary course, which will be passed into the constructor, and then made into an array.

            //The following will add all the points that are on the path where in.
            courseL.Add(new Vector2(-2, 3));
            courseL.Add(new Vector2(-1, 3));
            courseL.Add(new Vector2(0, 3));
            courseL.Add(new Vector2(1, 3));
            courseL.Add(new Vector2(2, 3));
            courseL.Add(new Vector2(2, 2));
            courseL.Add(new Vector2(2, 1));
            courseL.Add(new Vector2(3, 1));
            courseL.Add(new Vector2(4, 1));
            courseL.Add(new Vector2(4, 2));
            courseL.Add(new Vector2(4, 3));
            courseL.Add(new Vector2(4, 4));
            courseL.Add(new Vector2(4, 5));
            courseL.Add(new Vector2(3, 5));
            courseL.Add(new Vector2(2, 5));
            courseL.Add(new Vector2(2, 6));
            courseL.Add(new Vector2(2, 7));
            courseL.Add(new Vector2(3, 7));
            courseL.Add(new Vector2(4, 7));
            courseL.Add(new Vector2(5, 7));
            courseL.Add(new Vector2(6, 7));
            courseL.Add(new Vector2(7, 7));
            courseL.Add(new Vector2(7, 6));
            courseL.Add(new Vector2(7, 5));
            courseL.Add(new Vector2(7, 4));
            courseL.Add(new Vector2(8, 4));
            courseL.Add(new Vector2(9, 4));
            courseL.Add(new Vector2(10, 4));
            foreach (Vector2 values in courseL)
            {
                // Only on-grid points are marked unbuildable; a negative X would compute a wrong
                // or negative index.
                if (values.X >= 0)
                {
                    mapSpaces[(int)values.X + SizeX * (int)values.Y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            // Exit points beyond column 10 are added after marking, because their indexes would
            // fall outside or wrap into the next row.
            courseL.Add(new Vector2(11, 4));
            courseL.Add(new Vector2(12, 4));
            courseL.Add(new Vector2(13, 4));
            course = new ClassicCourse(game, courseL.ToArray()); //Assigns the course.
        }
    }
}
