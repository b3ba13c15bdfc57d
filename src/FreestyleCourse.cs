/*
 * Holds a course as pixel points, each grid cell multiplied by 75, built from pathfinding nodes or
 * from a raw cell array.
 */
using Microsoft.Xna.Framework;
using XnaPathfidingLibrary;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
	public class FreestyleCourse
	{
		public Vector2[] CoursePoints;
		Game game;

		/// <summary>
		/// Leaves CoursePoints null until SetPoints is called.
		/// </summary>
		public FreestyleCourse()
		{

		}

		public FreestyleCourse(MapNode[] points)
		{
			CoursePoints = new Vector2[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				CoursePoints[i] = new Vector2(points[i].Position.X * 75, points[i].Position.Y * 75);
			}
		}

		public FreestyleCourse(Vector2[] coursePoints)
		{
			for (int i = 0; i < coursePoints.Length; i++)
			{
				// Scales the caller's array in place before keeping it.
				coursePoints[i] *= 75;
			}
			this.CoursePoints = coursePoints;
		}

		public void SetPoints(MapNode[] points)
		{
			CoursePoints = new Vector2[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				CoursePoints[i] = new Vector2(points[i].Position.X * 75, points[i].Position.Y * 75);
			}
		}
	}
}
