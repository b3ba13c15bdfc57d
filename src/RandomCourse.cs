/*
 * Generates a random left-to-right course on a five-row grid, stores it as pixel points, and draws
 * it: arrows on blocked tiles, a pulsing marker on open ones, and tinted spots for an element. One
 * marker actor is shared by every instance. Update and PulseActors drive that actor, and
 * DrawArrows moves it to each open tile before drawing it.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
	public class RandomCourse
	{
		public static Texture2D StraightArrow;
		public static Texture2D UpArrow;
		public static Texture2D DownArrow;
		public static Texture2D DarkenTile;
		public static Texture2D DarkenSpot;
		public static Texture2D EMark;

		public Vector2[] CoursePoints = null;
		static List<Vector2> course;
		Game game;

		/// <summary>
		/// Created by the first constructor call and reused by every later instance.
		/// </summary>
		private static TowerThereActor towerThereActor;
		
		Color color;

		public RandomCourse(Game game)
		{
			if (towerThereActor == null)
			{
				towerThereActor = new TowerThereActor();
			}
			this.game = game;
			// 50 is the percent chance that a step turns vertically instead of going right.
			GenerateCourse(50);
		}

		/// <summary>
		/// Returns false when (x, y) matches a course point, and true when it is not on the path.
		/// </summary>
		public bool isNotOnPath(int x, int y) 
		{
			// Compares against the pixel points, so x and y must be pixel values, e.g. (0, 150)
			// for column 1, row 2.
			for (int i = 0; i < CoursePoints.Length; i++)
			{
				if (CoursePoints[i].X == x && CoursePoints[i].Y == y)
				{
					return false;
				}
			}
			return true;
		}

		public void Update(GameTime gameTime)
		{
			towerThereActor.Update(gameTime, null);
		}

		public void PulseActors()
		{
			towerThereActor.Pulse = true;
		}

		private void GenerateCourse(int chance)
		{
			course = new List<Vector2>();

			// Next(2, 4) picks row 2 or 3, and the course starts in column 0, which scaling later
			// places at X = -75.
			int startRow = game.random.Next(2, 4);
			course.Add(new Vector2(0, startRow));
			int hori = 1;
			int verti = startRow;
			course.Add(new Vector2(hori, verti));
			// Both flags are true after a horizontal step; a vertical step clears the opposite
			// flag, so a vertical run keeps its direction until the next step right.
			bool up = true;
			bool down = true;
			// Counts horizontal steps; at 3 the next step is a forced step right, and reaching row
			// 0 or 4 sets it to 3 to force that.
			int consecutiveStraightPaths = 0;
			while (hori < 9)
			{
				if (consecutiveStraightPaths >= 3)
				{
					hori++;
					up = true;
					down = true;
					consecutiveStraightPaths = 0;

					course.Add(new Vector2(hori, verti));
				}
				else
				{
					int randomBranch = game.random.Next(1, 101);

					if (randomBranch <= chance)
					{
						if (up && down == true)
						{
							randomBranch = game.random.Next(1, 101);
							// With a 1 to 100 roll, values 1 to 49 go up and 50 to 100 go down.
							if (randomBranch < 50)
							{
								down = false;
								verti--;
								if (verti <= 0)
								{
									verti = 0;
									consecutiveStraightPaths = 3;
								}
								course.Add(new Vector2(hori, verti));
							}
							else
							{
								up = false;
								verti++;
								if (verti >= 4)
								{
									verti = 4;
									consecutiveStraightPaths = 3;
								}
								course.Add(new Vector2(hori, verti));
							}
						}
						else if(up == false)
						{
							verti++;
							if (verti >= 4)
							{
								verti = 4;
								consecutiveStraightPaths = 3;
							}
							course.Add(new Vector2(hori, verti));
						}
						else 
						{
							verti --;
							if (verti <= 0)
							{
								verti = 0;
								consecutiveStraightPaths = 3;
							}
							course.Add(new Vector2(hori, verti));
						}



					}
					else
					{
						hori++;
						up = true;
						down = true;
						consecutiveStraightPaths++;

						course.Add(new Vector2(hori, verti));
					}
				}
			}


			// Remove double repeats
			for (int i = 1; i < course.Count - 1; i++)
			{
				// Clamping at row 0 or 4 adds the same cell twice; removing one copy and setting i
				// to 0 restarts the scan at index 1.
				if (course[i].X == course[i + 1].X && course[i].Y == course[i + 1].Y)
				{
					course.RemoveAt(i + 1);
					i = 0;
				}
			}

			for (int i = 0; i < course.Count; i++)
			{
				var temp = course[i];
				// Column c becomes X = 75c - 75 and row r becomes Y = 75r, so cell (3, 2) becomes
				// (150, 150).
				temp.X *= 75;
				temp.X -= 75;
				temp.Y *= 75;
				course[i] = temp;
			}
			this.CoursePoints = course.ToArray();
		}

		public void DrawArrows(SpriteBatch sb)
		{
			for (int i = 0; i < CoursePoints.Length; i++)
			{
				// The end points are drawn unrotated, and handling the last index here keeps
				// CoursePoints[i + 1] in range below.
				if (i == 0 || i == CoursePoints.Length - 1)
				{
					sb.Draw(StraightArrow, game.map.TopCorner[game.PlayingPlayer] + CoursePoints[i], Color.White);
				}
				else if (!game.map.IsSpaceOpen((int)CoursePoints[i].X / 75, (int)CoursePoints[i].Y / 75))
				{
					// Draw straight
					if (CoursePoints[i].Y == CoursePoints[i + 1].Y)
					{
						// The generator only moves right or vertically, so an equal Y means a
						// right-pointing arrow with no rotation.
						sb.Draw(StraightArrow, game.map.TopCorner[game.PlayingPlayer] + CoursePoints[i], Color.White);
					}
					else if (CoursePoints[i].Y < CoursePoints[i + 1].Y)
					{
						// Rotating about the sprite centre, with that centre added to the
						// position, keeps the arrow on its tile: 90 points down, 270 up.
						sb.Draw(StraightArrow, game.map.TopCorner[game.PlayingPlayer] + new Vector2(34.5f, 34.5f) + CoursePoints[i], null, Color.White, MathHelper.ToRadians(90), new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
					}
					else
					{
						sb.Draw(StraightArrow, game.map.TopCorner[game.PlayingPlayer] + new Vector2(34.5f, 34.5f) + CoursePoints[i], null, Color.White, MathHelper.ToRadians(270), new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
					}
				}
				else
				{
					// Tiles the map reports as open get the shared marker instead of an arrow.
					towerThereActor.Position = CoursePoints[i];
					towerThereActor.Draw(sb);
				}
			}
		}

		public void DrawDarkenTiles(SpriteBatch sb, ElementType element)
		{
			switch (element)
			{
				case ElementType.Fire:
					// An element outside these cases keeps the colour from the previous call.
					color = new Color(255, 0, 56);
					break;
				case ElementType.Electric:
					color = Color.Yellow;
					break;
				case ElementType.Plant:
					color = Color.LimeGreen;
					break;
				case ElementType.Water:
					color = new Color(0, 127, 255);
					break;
				default:
					break;
			}

			for (int i = 1; i < CoursePoints.Length -1; i++)
			{
				sb.Draw(DarkenSpot, game.map.TopCorner[game.PlayingPlayer] + CoursePoints[i], color);
			}
		}
	}
}
