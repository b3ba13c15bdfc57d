/*
 * Holds a course given as grid cells, each multiplied by 75 into pixel offsets. It draws an arrow
 * on every cell but the last, pointing toward the next cell, placed relative to the current
 * player's map corner and using the shared RandomCourse.StraightArrow texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
	public class ClassicCourse
	{
		public Vector2[] CoursePoints;
		Game game;

		/// <summary>
		/// Leaves CoursePoints null, so DrawArrows needs the other constructor or a later
		/// assignment.
		/// </summary>
		public ClassicCourse(Game game)
		{
			this.game = game;
		}

		public ClassicCourse(Game game, Vector2[] coursePoints)
		{
			this.game = game;
			// Scales the caller's array in place and keeps it, so cell (2, 3) becomes (150, 225)
			// for both this object and the caller.
			for (int i = 0; i < coursePoints.Length; i++)
			{
				coursePoints[i] *= 75;
			}
			this.CoursePoints = coursePoints;
		}

		public void DrawArrows(SpriteBatch sb)
		{
			for (int i = 0; i < CoursePoints.Length; i++)
			{
				if (i == CoursePoints.Length - 1)
				{
					return;
				}

				// Rotated arrows turn about the sprite centre (34.5, 34.5), and that centre is
				// added to the position so the arrow stays in its cell: 180 points left, 90 down,
				// 270 up.
				if (CoursePoints[i].Y == CoursePoints[i + 1].Y)
				{
					if (CoursePoints[i].X < CoursePoints[i + 1].X)
					{
						sb.Draw(RandomCourse.StraightArrow, game.map.TopCorner[game.PlayingPlayer] + CoursePoints[i], Color.White);
					}
					else
					{
						sb.Draw(RandomCourse.StraightArrow, game.map.TopCorner[game.PlayingPlayer] + new Vector2(34.5f, 34.5f) + CoursePoints[i], null, Color.White, MathHelper.ToRadians(180), new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
					}
				}
				else if (CoursePoints[i].Y < CoursePoints[i + 1].Y)
				{
					sb.Draw(RandomCourse.StraightArrow, game.map.TopCorner[game.PlayingPlayer] + new Vector2(34.5f, 34.5f) + CoursePoints[i], null, Color.White, MathHelper.ToRadians(90), new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
				}
				else
				{
					sb.Draw(RandomCourse.StraightArrow, game.map.TopCorner[game.PlayingPlayer] + new Vector2(34.5f, 34.5f) + CoursePoints[i], null, Color.White, MathHelper.ToRadians(270), new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
				}
			}
		}
	}
}
