using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaPathfidingLibrary;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Six-player map of 36 by 34 cells; enemy routes come from A* over the grid and are rebuilt
    /// when towers change, spread over several frames by FrameUpdatePath.
    /// </summary>
    public class MultiplayerMap2 : Map, IFrameUpdatePath
    {
        //These two variables are assigned in Map.Load inside game1.cs.
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        public AStarSearch pathFinder; //This will be used for the pathfinder.

        public FreestyleCourse[,] Course { get; set; } //This is the path given to each creature, since it has the possibility to have many courses.

        /// <summary>
        /// Second blocking layer for the three columns at each side, where towers may not be built
        /// but creatures may still walk, so it never feeds Navigable.
        /// </summary>
        bool[] noBuildSpaces;

        private bool needsToBeUpdated;

        public enum SpawnPosition
        {
            TopLeft,
            TopRight,
            MiddleLeft,
            MiddleRight,
            BottomLeft,
            BottomRight
        }

        /// <summary>
        /// Constructs a 36x34 multiplayer map.
        /// </summary>
        /// <param name="game">Parent class to use.</param>
        public MultiplayerMap2(Game game) : base(36, 34, game)
        {
            //THIS ASSUMES THE MAP WILL ALWAYS BE SIZE 36x34
            TopCorner[0] = new Vector2(-60, 10);
            // One camera corner per player, indexed by game.PlayingPlayer, so there must be at
            // least six entries.
            TopCorner[1] = new Vector2(-1855, 10);
            TopCorner[2] = new Vector2(-60, -2080);
            TopCorner[3] = new Vector2(-1855, -2080);
            TopCorner[4] = new Vector2(-60, -1040);
            TopCorner[5] = new Vector2(-1855, -1040);
            pathFinder = new AStarSearch();
            pathFinder.Map = new XnaPathfidingLibrary.Map(36, 34);
            noBuildSpaces = new bool[SizeX * SizeY];
            UpdatePathOnChange = true;

            // Indexed [spawn, sub-route]: six SpawnPosition values times two sub-routes, matching
            // the loops that rebuild it.
            Course = new FreestyleCourse[6, 2];
            //This section is strictly for the top left and right spawns
            for (int x = 0; x < 15; x++)
            {
                for (int y = 6; y < 14; y++)
                {
                    // Spawn blocks close both the grid cell and the build cell, so paths go around
                    // them and nothing can be built there.
                    pathFinder.Map.Nodes[x, y].Navigable = false;
                    mapSpaces[x + SizeX * y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            for (int x = 21; x < 36; x++)
            {
                for (int y = 6; y < 14; y++)
                {
                    pathFinder.Map.Nodes[x, y].Navigable = false;
                    mapSpaces[x + SizeX * y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            //This section is strictly for the bottom left and right spawns
            for (int x = 0; x < 15; x++)
            {
                for (int y = 20; y < 28; y++)
                {
                    pathFinder.Map.Nodes[x, y].Navigable = false;
                    mapSpaces[x + SizeX * y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            for (int x = 21; x < 36; x++)
            {
                for (int y = 20; y < 28; y++)
                {
                    pathFinder.Map.Nodes[x, y].Navigable = false;
                    mapSpaces[x + SizeX * y] = true; //Tells the map, this space is not open for skeletron, and he may not build there.
                }
            }
            //This section is to tell skeletron that he may not build in the end zone.
            for (int x = 0; x < 3; x++)
            {
                for (int y = 0; y < 34; y++)
                {
                    // Index is x + SizeX * y, so with SizeX 36 the cell (2, 33) lands at 2 + 36 *
                    // 33 = 1190, inside 36 * 34 = 1224.
                    noBuildSpaces[x + SizeX * y] = true;
                }
            }
            for (int x = 33; x < 36; x++)
            {
                for (int y = 0; y < 34; y++)
                {
                    noBuildSpaces[x + SizeX * y] = true;
                }
            }

            //This deals with the pathfidning.
            pathFinder.Heuristic = Heuristic.Manhattan;
            // These settings must be in place before the loop below runs the first searches.
            pathFinder.Orientation = SearchOrientation.Counterclockwise;
            pathFinder.Type = SearchType.FourWay;
            pathFinder.Configuration = SearchConfiguration.NotTimed;
            // Every spawn and sub-route gets a course object here; UpdatePath and FrameUpdatePath
            // only call SetPoints on it later, so this has to run first.
            for (int i = 0; i < 6; i++) //This will set up the paths that always exist.
            {
                for (int e = 0; e < 2; e++)
                {
                    SetStartAndDestination((SpawnPosition)i, e);
                    // Reset, then Start, then Update runs one full search, since the search is
                    // configured as NotTimed.
                    pathFinder.Reset();
                    pathFinder.Start();
                    pathFinder.Update();
                    Course[i, e] = new FreestyleCourse(pathFinder.Path.ToArray());
                }
            }
        }

        /// <summary>
        /// Sets the update special, which doesn't put stuff into mapSpace, which allows test towers to easely be deployed. This should only be used in creating a single tower that later gets deleted. Anything else sketchy will happen.
        /// </summary>
        public void SetUpdateSpecial()
        {
            for (int x = 0; x < SizeX; x++)
            {
                for (int y = 0; y < SizeY; y++)
                {
                    pathFinder.Map.Nodes[x, y].Navigable = !mapSpaces[x + SizeX * y];
                }
            }
        }
        /// <summary>
        /// This will return a map node array for a test tower.
        /// </summary>
        /// <param name="i">The spawn point to path to.</param>
        /// <returns>Returns the path taken by the path finder</returns>
        public MapNode[] UpdatePathSpecial(int i)
        {
            // Always sub-route 0 of the given spawn; i must be in 0 to 5 or the cast yields no
            // matching case and the previous endpoints stay.
            SetStartAndDestination((SpawnPosition)i, 0);
            pathFinder.Reset();
            pathFinder.Start();
            pathFinder.Update();
            return pathFinder.Path.ToArray();
        }

        /// <summary>
        /// Sets the start and destination to the seperate spawn points given.
        /// </summary>
        /// <param name="spwnPosition">The spawn position of the map.</param>
        public void SetStartAndDestination(SpawnPosition spwnPosition, int subSpwn = 0)
        {
            // Each route starts at an edge column (0 or 35) and ends on the opposite one;
            // sub-route 1 is offset by one row from sub-route 0.
            switch (spwnPosition)
            {
                case SpawnPosition.TopLeft:
                    switch (subSpwn)
                    {
                        // Any subSpwn other than 0 or 1 leaves the start and end nodes from the
                        // previous call unchanged.
                        default:
                            break;
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 2]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 16]; //End node is the last node.
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 3]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 17]; //End node is the last node.
                            break;
                    }
                    break;
                case SpawnPosition.TopRight:
                    switch (subSpwn)
                    {
                        default:
                            break;
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 2]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 16]; //End node is the last node.
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 3]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 17]; //End node is the last node.
                            break;
                    }
                    break;
                case SpawnPosition.MiddleLeft:
                    switch (subSpwn)
                    {
                        default:
                            break;
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 16]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 4]; //End node is the last node.
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 17]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 29]; //End node is the last node.
                            break;

                    }
                    break;
                case SpawnPosition.MiddleRight:
                    switch (subSpwn)
                    {
                        default:
                            break;
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 16]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 4]; //End node is the last node.
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 17]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 29]; //End node is the last node.
                            break;

                    }
                    break;
                case SpawnPosition.BottomLeft:
                    switch (subSpwn)
                    {
                        default:
                            break;
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 30]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 16]; //End node is the last node.
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[0, 31]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[35, 17]; //End node is the last node.
                            break;
                    }
                    break;
                case SpawnPosition.BottomRight:
                    switch (subSpwn)
                    {
                        default:
                            break;
                        case 0:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 30]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 16]; //End node is the last node.
                            break;
                        case 1:
                            pathFinder.Map.StartNode = pathFinder.Map.Nodes[35, 31]; //Start node is the begining of the map.
                            pathFinder.Map.EndNode = pathFinder.Map.Nodes[0, 17]; //End node is the last node.
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns if a tower or the player is blocked from being placed in that location.
        /// </summary>
        /// <param name="x">Local grid X position.</param>
        /// <param name="y">Local grid Y position.</param>
        /// <returns>Weither or not it is taken</returns>
        public override bool IsSpaceOpen(int x, int y)
        {
            // A cell counts as taken when either layer marks it, so the end-zone columns reject
            // towers even when mapSpaces is clear.
            return base.IsSpaceOpen(x, y) || noBuildSpaces[x + SizeX * y];
        }


        /// <summary>
        /// Forces the creatures position to be the parameters given.
        /// </summary>
        /// <param name="x">The x cord desired.</param>
        /// <param name="y">The y cord desired.</param>
        protected override void UpdatePath(int x, int y)
        {
            // Only this cell is refreshed now; updateLaneIndex = -1 with updateSpawnIndex = 0 makes
            // the next FrameUpdatePath step to updateLaneIndex = 0, restarting the staggered
            // rebuild at route [0, 0].
            pathFinder.Map.Nodes[x, y].Navigable = !IsSpaceOpen(x, y);
            needsToBeUpdated = true;
            updateSpawnIndex = 0;
            updateLaneIndex = -1;
        }

        /// <summary>
        /// Rebuilds all twelve routes in one call from mapSpaces only, unlike the
        /// one-route-per-frame rebuild below.
        /// </summary>
        public override void UpdatePath()
        {
            for (int x = 0; x < SizeX; x++)
            {
                for (int y = 0; y < SizeY; y++)
                {
                    pathFinder.Map.Nodes[x, y].Navigable = !mapSpaces[x + SizeX * y];
                }
            }
            for (int i = 0; i < 6; i++) //This will set up the paths that always exist.
            {
                for (int e = 0; e < 2; e++)
                {
                    SetStartAndDestination((SpawnPosition)i, e);
                    pathFinder.Reset();
                    pathFinder.Start();
                    pathFinder.Update();
                    Course[i, e].SetPoints(pathFinder.Path.ToArray());
                }
            }
        }

        int updateSpawnIndex;
        int updateLaneIndex = -1;
        public void FrameUpdatePath()
        {
            if (needsToBeUpdated && game.ui.HasStarted)
            {
                updateLaneIndex += 1;
                if (updateLaneIndex == 2)
                {
                    updateLaneIndex = 0;
                    updateSpawnIndex += 1;
                    if (updateSpawnIndex == 6)
                    {
                        updateSpawnIndex = 0;
                        needsToBeUpdated = false;
                    }
                }

                // The whole grid is reloaded each frame so a tower placed mid-pass is seen by the
                // routes not yet rebuilt.
                for (int x = 0; x < SizeX; x++)
                {
                    for (int y = 0; y < SizeY; y++)
                    {
                        pathFinder.Map.Nodes[x, y].Navigable = !mapSpaces[x + SizeX * y];
                    }
                }
                SetStartAndDestination((SpawnPosition)updateSpawnIndex, updateLaneIndex);
                pathFinder.Reset();
                pathFinder.Start();
                pathFinder.Update();
                Course[updateSpawnIndex, updateLaneIndex].SetPoints(pathFinder.Path.ToArray());
            }
        }

        public override void FixTopCorner()
        {
            // Screen assumed to be 800 by 480: the corner may move at most half a screen past the
            // left or top edge.
            if (TopCorner[game.PlayingPlayer].X > 800 / 2)
            {
                TopCorner[game.PlayingPlayer].X = 800 / 2;
            }
            else if (TopCorner[game.PlayingPlayer].X < -(SizeX * 75 + 395 - 800))
            {
                TopCorner[game.PlayingPlayer].X = -(SizeX * 75 + 395 - 800);
            }
            if (TopCorner[game.PlayingPlayer].Y > 480 / 2)
            {
                TopCorner[game.PlayingPlayer].Y = 480 / 2;
            }
            else if (TopCorner[game.PlayingPlayer].Y < -(SizeY * 75 + 235 - 480))
            {
                TopCorner[game.PlayingPlayer].Y = -(SizeY * 75 + 235 - 480);
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            // The background is drawn offset from the corner by (500, 345) so its margin shows
            // around the grid.
            sb.Draw(MapTexture, TopCorner[game.PlayingPlayer] - new Vector2(500, 345), Color.White);
            // The grid overlay only shows while this player is placing a tower.
            if (game.towerManager.BuildingTower[game.PlayingPlayer])
            {
                sb.Draw(MapGridTexture, TopCorner[game.PlayingPlayer] + new Vector2(222, -3), Color.White);
            }

        }
    }
}
