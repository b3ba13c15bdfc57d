/*
 * Two value-type shapes for hit and range tests: an axis-aligned rectangle with inclusive point
 * tests, and a circle whose intersection and containment tests measure the Euclidean distance
 * between centres. The circle also has a coarser square test against its bounding box, and a
 * stricter test that needs a point within half the radius.
 */
using System;
using Microsoft.Xna.Framework;

namespace Orb_Tower_Defense
{
    public struct BoundingRectangle
    {
        public float X;
        public float Y;

        /// <summary>
        /// The getter builds a new Vector2, so changing the returned vector leaves the rectangle's
        /// X and Y unchanged.
        /// </summary>
        public Vector2 Position
        {
            get { return new Vector2(X, Y); }
            set { X = value.X; Y = value.Y; }
        }

        public float Width;
        public float Height;

        public BoundingRectangle(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public BoundingRectangle(Vector2 position, Vector2 size)
        {
            this.X = position.X;
            this.Y = position.Y;
            this.Width = size.X;
            this.Height = size.Y;
        }

        public bool containsPoint(float x, float y)
        {
            // Edges count as inside: with X = 10 and Width = 5, both x = 10 and x = 15 pass, and x
            // = 15.1 fails.
            return (x >= this.X && x <= this.X + this.Width && y >= this.Y && y <= this.Y + this.Height);
        }

        public bool containsPoint(Vector2 position)
        {
            return position.X >= this.X
                && position.X <= this.X + this.Width
                && position.Y >= this.Y
                && position.Y <= this.Y + this.Height;
        }

        public override string ToString()
        {
            return string.Format("X: {0}, Y: {1},\nWidth: {2}", X, Y, Width) + string.Format(", Height: {0}", Height);
        }
    }

    public struct BoundingCircle 
    {
        public Vector2 position;
        public float radius;

        public BoundingCircle (Vector2 position, float radius) 
        {
            this.position = position;
            this.radius = radius;
        }

        float Distance(Vector2 a, Vector2 b) 
        {
            return (float)Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2));
        }

        /// <summary>
        /// Tests only the other circle's centre against this circle's bounding square and ignores
        /// the other radius; position.X - radius + radius * 2 is just position.X + radius. A centre
        /// near a corner of the square passes here but fails Contains.
        /// </summary>
        public bool RectCheck(BoundingCircle test)
        {
            return test.position.X >= position.X - radius && test.position.X <= position.X - radius + (radius * 2) &&
                   test.position.Y >= position.Y - radius && test.position.Y <= position.Y - radius + (radius * 2);
        }

        /// <summary>
        /// Circles that just touch count as intersecting: radii 10 and 5 with centres 15 apart give
        /// 15 &lt;= 15.
        /// </summary>
        public bool Intersection (BoundingCircle test) 
        {
            return Distance(position, test.position) <= radius + test.radius; 
        }

        public bool Contains (BoundingCircle test) 
        {
            return Distance(position, test.position) <= radius;
        }

        public bool Contains(Vector2 test)
        {
            return Distance(position, test) <= radius;
        }

        /// <summary>
        /// Needs the point within half the radius: for radius 20, a point 9 away passes and a point
        /// 11 away fails, though Contains accepts both.
        /// </summary>
        public bool CenterContains (Vector2 test) 
        {
            return Distance(position, test) <= radius / 2f; 

        }
    }
}
