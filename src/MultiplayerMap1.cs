/*
 * Builds a 36 by 36 multiplayer playfield with ten spawn routes, each in two adjacent lanes, kept
 * as twenty FreestyleCourse objects indexed [spawn, lane]. The constructor blocks a fixed set of
 * obstacle blocks in both the occupancy grid and the A* node grid, marks a three-cell border where
 * nothing may be built, and searches every route once. A changed cell only marks its node and
 * restarts a sweep. FrameUpdatePath then refreshes one course per call, so the search cost is
 * spread over twenty frames. UpdatePath() and the Special methods instead recompute on demand.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using XnaPathfidingLibrary;

namespace Orb_Tower_Defense
{
    public class MultiplayerMap1 : Map, IFrameUpdatePath
    {
        #region Nested Types
        public enum SpawnPosition
        {
            TopLeft_Left, TopLeft_Top, TopRight_Right, TopRight_Top, MiddleLeft, MiddleRight, BottomLeft_Left, BottomLeft_Bottom, BottomRight_Right, BottomRight_Bottom
        }
        #endregion
        #region Fields
        /// <summary>
        /// One A* searcher is shared by all twenty routes, and each search rewrites its start and
        /// end nodes first, so searches must not interleave.
        /// </summary>
        public AStarSearch pathFinder; 
        /// <summary>
        /// Indexed [spawn, lane]: the first index is a SpawnPosition value 0..9, the second a lane,
        /// 0 or 1.
        /// </summary>
        public FreestyleCourse[,] Course
        {
            get;
            set;
        }
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        /// <summary>
        /// Lane cursor of the incremental sweep. It starts at -1 because FrameUpdatePath increments
        /// before using it, so the first call handles lane 0.
        /// </summary>
        private int updateLaneIndex = -1;
        /// <summary>
        /// Border cells where towers may not go; they count as taken in IsSpaceOpen, but they never
        /// block movement once nodes are resynced from mapSpaces.
        /// </summary>
        private bool[] noBuildSpaces;

        /// <summary>
        /// Set by a cell change and cleared once the sweep passes the last spawn; updateSpawnIndex
        /// is the sweep's spawn cursor.
        /// </summary>
        private bool needsToBeUpdated;
        int updateSpawnIndex;

        #endregion

        #region Constructors
        public MultiplayerMap1(Game game)
            : base(36, 36, game)
        {
            // Six per-player start views: two columns (x -55 and -1850) by three rows (y -225,
            // -1120 and -2030).
            TopCorner[0] = new Vector2(-55, -225);
            TopCorner[1] = new Vector2(-1850, -225);
            TopCorner[2] = new Vector2(-55, -2030);
            TopCorner[3] = new Vector2(-1850, -2030);
            TopCorner[4] = new Vector2(-55, -1120);
            TopCorner[5] = new Vector2(-1850, -1120);
            pathFinder = new AStarSearch();
            pathFinder.Map = new XnaPathfidingLibrary.Map(36, 36);
            noBuildSpaces = new bool[SizeX * SizeY];

            // Same as the base default; it is set here so every cell change restarts the sweep.
            UpdatePathOnChange = true;
            Course = new FreestyleCourse[10, 2];

            // The twelve loops below block x ranges 0-2, 9-26 and 33-35 against y ranges 0-2,
            // 9-14, 21-26 and 33-35, as non-navigable nodes and as taken spaces. What stays open
            // are rows 3-8, 15-20 and 27-32 and columns 3-8 and 27-32, and the spawn lanes run
            // along these corridors.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 9; i < 27; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 33; i < 36; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                for (int j = 9; j < 15; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 9; i < 27; i++)
            {
                for (int j = 9; j < 15; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 33; i < 36; i++)
            {
                for (int j = 9; j < 15; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                for (int j = 21; j < 27; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 9; i < 27; i++)
            {
                for (int j = 21; j < 27; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 33; i < 36; i++)
            {
                for (int j = 21; j < 27; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                for (int j = 33; j < 36; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 9; i < 27; i++)
            {
                for (int j = 33; j < 36; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 33; i < 36; i++)
            {
                for (int j = 33; j < 36; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = false;
                    mapSpaces[i + SizeX * j] = true;
                }
            }

            // The four loops below mark a three-cell frame on every side as unbuildable; it
            // overlaps the corner blocks already taken above.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 36; j++)
                {
                    noBuildSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 33; i < 36; i++)
            {
                for (int j = 0; j < 36; j++)
                {
                    noBuildSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 0; i < 36; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    noBuildSpaces[i + SizeX * j] = true;
                }
            }
            for (int i = 0; i < 36; i++)
            {
                for (int j = 33; j < 36; j++)
                {
                    noBuildSpaces[i + SizeX * j] = true;
                }
            }

            pathFinder.Heuristic = Heuristic.Manhattan;
            pathFinder.Orientation = SearchOrientation.Counterclockwise;
            pathFinder.Type = SearchType.FourWay;
            pathFinder.Configuration = SearchConfiguration.NotTimed;
            // Each route is searched on the starting grid and stored as a new course. UpdatePath()
            // and FrameUpdatePath later refill these same objects with SetPoints, so they rely on
            // this loop having filled every slot.
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    SetStartAndDestination((SpawnPosition)i, j);

                    pathFinder.Reset();
                    pathFinder.Start();
                    pathFinder.Update();
                    Course[i, j] = new FreestyleCourse(pathFinder.Path.ToArray());
                }
            }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the searcher's start and end for one route. Each route crosses the whole map to the
        /// opposite edge along one row or column, and lane 1 runs one cell below or to the right of
        /// lane 0. For example, TopLeft_Left lane 0 goes from node (0,5) to (35,5) and lane 1 from
        /// (0,6) to (35,6), while TopRight_Right runs the same rows in reverse. Any other subSpwn
        /// value leaves the previous start and end in place.
        /// </summary>
        public void SetStartAndDestination(SpawnPosition spwnPosition, int subSpwn = 0)
        {
            switch (spwnPosition)
            {
                case SpawnPosition.TopLeft_Left:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 5];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 5];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 6];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 6];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.TopLeft_Top:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[5, 0];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[5, 35];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[6, 0];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[6, 35];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.TopRight_Right:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 5];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 5];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 6];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 6];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.TopRight_Top:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[29, 0];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[29, 35];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[30, 0];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[30, 35];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.MiddleLeft:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 17];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 17];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 18];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 18];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.MiddleRight:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 17];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 17];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 18];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 18];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.BottomLeft_Left:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 29];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 29];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 30];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 30];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.BottomLeft_Bottom:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[5, 35];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[5, 0];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[6, 35];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[6, 0];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.BottomRight_Right:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 29];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 29];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 30];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 30];
                            break;
                        default:
                            break;
                    }
                    break;
                case SpawnPosition.BottomRight_Bottom:
                    switch (subSpwn)
                    {
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[29, 35];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[29, 0];
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[30, 35];
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[30, 0];
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Protected/Public Methods
        /// <summary>
        /// A cell counts as taken when it is occupied or lies in the no-build frame. Only the base
        /// lookup clamps coordinates; the noBuildSpaces index does not, so x and y must be inside
        /// 0..35.
        /// </summary>
        public override bool IsSpaceOpen(int x, int y)
        {
            bool space1 = base.IsSpaceOpen(x, y);
            bool space2 = noBuildSpaces[x + SizeX * y];
            return space1 || space2;
        }

        /// <summary>
        /// Marks only the changed node and restarts the sweep from its first route; FrameUpdatePath
        /// recomputes the paths later. A change during a running sweep sends it back to [0,0], so
        /// every route is searched again after the last change.
        /// </summary>
        protected override void UpdatePath(int x, int y)
        {
            // IsSpaceOpen also counts the no-build frame, but the next FrameUpdatePath rebuilds
            // every node from mapSpaces alone.
            pathFinder.Map.Nodes[x, y].Navigable = !IsSpaceOpen(x, y);
            needsToBeUpdated = true;
            updateSpawnIndex = 0;
            updateLaneIndex = -1;
        }

        /// <summary>
        /// Resyncs navigability from mapSpaces only, ignoring noBuildSpaces. No search is run.
        /// </summary>
        public void SetUpdateSpecial()
        {
            for (int i = 0; i < SizeX; i++)
            {
                for (int j = 0; j < SizeY; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = !mapSpaces[i + SizeX * j];
                }
            }

        }

        /// <summary>
        /// Searches lane 0 of spawn i against whatever navigability the nodes currently hold, such
        /// as after SetUpdateSpecial, and returns the node list without touching Course. An i
        /// outside 0..9 keeps the previous start and end.
        /// </summary>
        public MapNode[] UpdatePathSpecial(int i)
        {
            SetStartAndDestination((SpawnPosition)i, 0);
            pathFinder.Reset();
            pathFinder.Start();
            pathFinder.Update();
            return pathFinder.Path.ToArray();

        }

        /// <summary>
        /// Full synchronous refresh: rebuilds all nodes from mapSpaces, then runs all twenty
        /// searches in one call and writes them into the existing courses. It leaves the sweep flag
        /// and cursors as they were.
        /// </summary>
        public override void UpdatePath()
        {
            for (int i = 0; i < SizeX; i++)
            {
                for (int j = 0; j < SizeY; j++)
                {
                    pathFinder.Map.Nodes[i, j].Navigable = !mapSpaces[i + SizeX * j];
                }
            }
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    SetStartAndDestination((SpawnPosition)i, j);
                    pathFinder.Reset();
                    pathFinder.Start();
                    pathFinder.Update();
                    Course[i, j].SetPoints(pathFinder.Path.ToArray());
                }
            }
        }

        /// <summary>
        /// Advances the sweep by one route per call, and only once the game UI reports it has
        /// started. The cursor moves before the search. After a change, call 1 handles [0,0], call
        /// 2 [0,1], call 3 [1,0] and call 20 [9,1]. On call 21 the spawn reaches 10, wraps to 0 and
        /// clears the flag, and that call still searches [0,0].
        /// </summary>
        public void FrameUpdatePath()
        {
            if (needsToBeUpdated && game.ui.HasStarted)
            {
                updateLaneIndex++;
                if (updateLaneIndex == 2)
                {
                    updateLaneIndex = 0;
                    updateSpawnIndex++;
                    if (updateSpawnIndex == 10)
                    {
                        updateSpawnIndex = 0;
                        needsToBeUpdated = false;
                    }
                }

                // Rebuilding every node from mapSpaces on each call drops the marks
                // UpdatePath(x,y) made from IsSpaceOpen, so the no-build frame stays walkable.
                for (int i = 0; i < SizeX; i++)
                {
                    for (int j = 0; j < SizeY; j++)
                    {
                        pathFinder.Map.Nodes[i, j].Navigable = !mapSpaces[i + SizeX * j];
                    }
                }
                SetStartAndDestination((SpawnPosition)updateSpawnIndex, updateLaneIndex);

                pathFinder.Reset();
                pathFinder.Start();
                pathFinder.Update();
                // A route with no path ends here with a plain Exception, so a placement that seals
                // off any lane makes this method throw once the sweep reaches that route.
                if(pathFinder.State == SearchState.FinishedNotFound)
                {
                    throw new Exception();
                }
                Course[updateSpawnIndex, updateLaneIndex].SetPoints(pathFinder.Path.ToArray());
            }
        }

        /// <summary>
        /// X is clamped to [-2295, 400] since 36*75 + 395 - 800 = 2295, and Y to [-2455, 240] since
        /// 36*75 + 235 - 480 = 2455; all six start views fall inside these bounds.
        /// </summary>
        public override void FixTopCorner()
        {
            if (TopCorner[game.PlayingPlayer].X > 400)
                TopCorner[game.PlayingPlayer].X = 400;
            else if (TopCorner[game.PlayingPlayer].X < -(SizeX * 75 + 395 - 800))
                TopCorner[game.PlayingPlayer].X = -(SizeX * 75 + 395 - 800);

            if (TopCorner[game.PlayingPlayer].Y > 240)
                TopCorner[game.PlayingPlayer].Y = 240;
            else if (TopCorner[game.PlayingPlayer].Y < -(SizeY * 75 + 235 - 480))
                TopCorner[game.PlayingPlayer].Y = -(SizeY * 75 + 235 - 480);
        }

        public override void Draw(SpriteBatch sb)
        {
            // The map image is drawn 500 by 345 px up and left of the view offset. The grid
            // overlay is drawn only while the playing player is placing a tower, and it sits 223
            // px right and down.
            sb.Draw(MapTexture, TopCorner[game.PlayingPlayer] - new Vector2(500, 345), Color.White);

            if (game.towerManager.BuildingTower[game.PlayingPlayer])
                sb.Draw(MapGridTexture, TopCorner[game.PlayingPlayer] + new Vector2(223, 223), Color.White);
        }
        #endregion
    }
}
