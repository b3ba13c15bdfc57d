/*
 * Builds a 15 by 9 playfield whose enemy route is found by A* search on a 17 by 11 node grid that
 * wraps the build area in a one-node border. Every border node is blocked except the entry at
 * (0,5) and the exit at (16,5), and build cell (x,y) maps to node (x+1,y+1). Whenever a space is
 * taken or freed, UpdatePath marks the node, reruns the search, replaces Course and asks the
 * current round to refresh its paths.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaPathfidingLibrary;

namespace Orb_Tower_Defense
{
    public class FreestyleMap : Map
    {
        public static Texture2D MapTexture;
        public static Texture2D MapGridTexture;

        public AStarSearch pathfinder;
        public XnaPathfidingLibrary.Map pathMap;

        public FreestyleCourse Course
        {
            get;
            private set;
        }

        public FreestyleMap(Game game) : base(15, 9, game)
        {
            // Only the first four of the six per-player view offsets are changed here.
            for (int i = 0; i < 4; i++)
                TopCorner[i] = new Vector2(0, -150);

            pathfinder = new AStarSearch();
            pathMap = new XnaPathfidingLibrary.Map(17, 11);
            for (int i = 0; i < 11; i++)
                pathMap.Nodes[0, i].Navigable = false;
            for (int i = 0; i < 11; i++)
                pathMap.Nodes[16, i].Navigable = false;
            for (int i = 0; i < 17; i++)
                pathMap.Nodes[i, 0].Navigable = false;
            for (int i = 0; i < 17; i++)
                pathMap.Nodes[i, 10].Navigable = false;

            pathMap.StartNode = pathMap.Nodes[0, 5];
            pathMap.StartNode.Navigable = true;

            pathMap.EndNode = pathMap.Nodes[16, 5];
            pathMap.EndNode.Navigable = true;

            pathfinder.Map = pathMap;
            pathfinder.Heuristic = Heuristic.Manhattan;
            pathfinder.Orientation = SearchOrientation.Counterclockwise;
            pathfinder.Type = SearchType.FourWay;
            pathfinder.Configuration = SearchConfiguration.NotTimed;

            // The search runs once on the empty grid here so that Course holds a path before any
            // space is taken.
            pathfinder.Start();
            pathfinder.Update();
            Course = new FreestyleCourse(pathfinder.Path.ToArray());

        }

        protected override void UpdatePath(int x, int y)
        {
            // IsSpaceOpen returns the taken flag, so a taken cell becomes unwalkable and a freed
            // one walkable again; the +1 shifts past the border nodes.
            pathfinder.Map.Nodes[x + 1, y + 1].Navigable = !IsSpaceOpen(x, y);
            pathfinder.Reset();
            pathfinder.Start();
            pathfinder.Update();
            Course = new FreestyleCourse(pathfinder.Path.ToArray());
           ((FreestyleRound)game.currentRound).UpdatePaths();
        }

        public override void FixTopCorner()
        {
            // Keeps the view offset in range: X stays within [-795, 300] since (15+1)*75 + 395 -
            // 800 = 795, and Y stays within [-505, 150] since (9+1)*75 + 235 - 480 = 505.
            if (TopCorner[game.PlayingPlayer].X > 300)
                TopCorner[game.PlayingPlayer].X = 300;
            else if (TopCorner[game.PlayingPlayer].X < -((SizeX + 1) * 75 + 395 - 800))
                TopCorner[game.PlayingPlayer].X = -((SizeX + 1) * 75 + 395 - 800);

            if (TopCorner[game.PlayingPlayer].Y > 150)
                TopCorner[game.PlayingPlayer].Y = 150;
            else if (TopCorner[game.PlayingPlayer].Y < -((SizeY + 1) * 75 + 235 - 480))
                TopCorner[game.PlayingPlayer].Y = -((SizeY + 1) * 75 + 235 - 480);
        }

        public override void Draw(SpriteBatch sb)
        {
            sb.Draw(MapTexture, TopCorner[game.PlayingPlayer] - new Vector2(425, 270), Color.White);

            // The grid overlay is drawn only while the playing player is placing a tower.
            if (game.towerManager.BuildingTower[game.PlayingPlayer])
                sb.Draw(MapGridTexture, TopCorner[game.PlayingPlayer], Color.White);
        }
    }
}
