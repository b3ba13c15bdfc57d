using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using XnaPathfidingLibrary;
using EasyStorage;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Grid manager for open-field play: a fixed 15-by-9 cell field offset by a 75-pixel border,
    /// one tower per cell, and a placement is refused if it leaves the creeps no path.
    /// </summary>
    public class FreestyleTowerManager : TowerManager
    {
        public const int LeftSidePadding = 75;
        public const int TopSidePadding = 75;
        /// <summary>
        /// Integer division maps a pixel to its cell; for example x = 235 gives (235 - 75) / 75 =
        /// 2. Pixels inside the left border truncate toward zero, so x = 0 also gives cell 0.
        /// </summary>
        private int FixX(int x)     //converts any X coordinate to a grid-aligned coordinate for Freestyle
        {
            x -= FreestyleTowerManager.LeftSidePadding;
            x /= 75;
            return x;
        }
        private int FixY(int y)     //converts any Y coordinate to a grid-aligned coordinate for Freestyle
        {
            y -= FreestyleTowerManager.TopSidePadding;
            y /= 75;
            return y;
        }
        public FreestyleTowerManager(Game game)
            : base(game)
        {
            // Stored as column + 15 * row, so index = x + 15 * y with x in 0..14 and y in 0..8.
            towers = new Tower[15 * 9];
        }
        public override void UpgradeTower(Tower upgradedTower)      //replaces the old tower with an upgraded one of the same tower type
        {
            for (int x = 0; x < 15; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    if (towers[x + 15 * y] != null && towers[x + 15 * y].Position == upgradedTower.Position)
                    {
                        towers[x + 15 * y] = upgradedTower;     //place the upgraded tower
                        // The upgraded tower gets the slot's snapped pixel position, so its later
                        // lookups by position hit the same slot.
                        towers[x + 15 * y].Position = new Vector2(x * 75 + FreestyleTowerManager.LeftSidePadding, y * 75 + FreestyleTowerManager.TopSidePadding);

                        // Setting the outer counter past its bound, together with break, leaves
                        // both loops after the first match.
                        x = 15;     //exit both for loops
                        break;
                    }
                }
            }
        }
        public override void SellTower(Tower tower)     //sells a tower and removes it from towers[]
        {
            // Only the playing player's UI is credited with the sale price; the slot and map cell
            // are freed whoever owns the tower.
            if (tower.TowerOwner == game.PlayingPlayer)
            {
                game.ui.TowerSold(tower.SellPrice);
            }

            //remove the tower from the list of towers
            towers[FixX((int)tower.Position.X) + 15 * FixY((int)tower.Position.Y)] = null;

            //open the space up in the map
            game.map.LeaveSpace(FixX((int)tower.Position.X), FixY((int)tower.Position.Y), false);
        }
        /// <summary>
        /// No bounds check: pixels beyond the field give an index outside the 135-slot array.
        /// </summary>
        public override Tower GetTower(int xPos, int yPos)  //Returns the tower in towers[] at the given coordinates
        {
            return towers[FixX(xPos) + 15 * FixY(yPos)];
        }
        /// <summary>
        /// The creep check and the path test run only when the space check at the top passes; any
        /// other case falls through to return false. accountForCreeps is never read here.
        /// </summary>
        public override bool IsTowerPlaceable(int xPos, int yPos, bool accountForCreeps = true)  //Returns true if a tower can be placed at the given position
        {
            //first check that the space doesn't already have a tower or obstacle in it
            if (!game.map.IsSpaceOpen(FixX(xPos), FixY(yPos)))
            {
                //next make sure there are no creeps on the space - this keeps creeps from being stuck in a solid object
                if (game.currentRound.GetCreepsInCircle(new BoundingCircle(new Vector2(FixX(xPos) * 75 + FreestyleTowerManager.LeftSidePadding + 34.5f, FixY(yPos) * 75 + FreestyleTowerManager.TopSidePadding + 34.5f), 37f)).Length == 0)
                {
                    (game.map as FreestyleMap).pathfinder.Map.Nodes[FixX(xPos) + 1, FixY(yPos) + 1].Navigable = false;    //The +1s are necessary to account for the border around the game area

                    //Update the pathfinder to see if there is a legal path
                    (game.map as FreestyleMap).pathfinder.Reset();
                    (game.map as FreestyleMap).pathfinder.Start();
                    (game.map as FreestyleMap).pathfinder.Update();

                    //if there is not a legal path unmake the point unwalkable and return false
                    if ((game.map as FreestyleMap).pathfinder.State == SearchState.FinishedNotFound)
                    {
                        (game.map as FreestyleMap).pathfinder.Map.Nodes[FixX(xPos) + 1, FixY(yPos) + 1].Navigable = true;
                        return false;
                    }

                    //if there is, unmake it unwalkable and allow the tower to be built
                    (game.map as FreestyleMap).pathfinder.Map.Nodes[FixX(xPos) + 1, FixY(yPos) + 1].Navigable = true;
                    return true;
                }
            }

            //if the space isn't open, return false
            return false;
        }
        /// <summary>
        /// Open-field mode has no moving or swapping, so this always reports failure.
        /// </summary>
        public override bool MoveTower(Tower tower, int newXPos, int newYPos)   //not useful for Freestyle
        {
            return false;
        }
        protected override void FixPosition(Tower tower)
        {
            int x = FixX((int)tower.position.X);
            int y = FixY((int)tower.position.Y);
            // Same snapping as PlaceTowerWithoutCharge: cell times 75 plus the border, e.g. cell 2
            // lands at pixel 225.
            tower.Position = new Vector2(x * 75 + FreestyleTowerManager.LeftSidePadding, y * 75 + FreestyleTowerManager.TopSidePadding);     //the +75 is to account for the border around the playable field
        }
        public override void PlaceTowerWithoutCharge(Tower tower, int xPos, int yPos)   //Puts the given tower into the List of towers at the appropriate space and removes the space from the map
        {
            xPos = FixX(xPos);
            yPos = FixY(yPos);

            //add tower to the list of towers and fix its position
            tower.Position = new Vector2(xPos * 75 + FreestyleTowerManager.LeftSidePadding, yPos * 75 + FreestyleTowerManager.TopSidePadding);
            // Array slot and map occupancy must be set together; SellTower clears both.
            towers[xPos + 15*yPos] = tower;
            
            //remove space from the map
            game.map.TakeSpace(xPos, yPos, false);
        }
        public override void Update(GameTime gameTime)
        {
            //loop through each tower and update it
            for (int x = 0; x < 15; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    if (towers[x + 15 * y] != null)
                    {
                        towers[x + 15 * y].Update(gameTime);
                    }
                }
            }
        }
        public override void Draw(SpriteBatch sb)
        {
            //loop through all of the towers and draw them if they are not null
            for (int x = 0; x < 15; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    if (towers[x + 15 * y] != null)
                    {
                        towers[x + 15 * y].Draw(sb, BuildingTower[game.PlayingPlayer]);
                    }
                }
            }
        }
        public override void DrawEffects(SpriteBatch sb)
        {
            //loop through the towers and draw effects
            for (int x = 0; x < 15; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    if (towers[x + 15 * y] != null)
                    {
                        towers[x + 15 * y].DrawEffects(sb);
                    }
                }
            }
        }
        public override void DrawBurn(SpriteBatch sb)
        {
            for (int x = 0; x < 15; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    if (towers[x + 15 * y] != null )
                    {
                        // HasBurn is taken to mean the tower is a FireTowerRange2; any other type
                        // makes the cast null.
                        if (towers[x + 15 * y].HasBurn)
                        {
                            (towers[x + 15 * y] as FireTowerRange2).DrawBurn(sb);
                        }
                    }
                }
            }
        }
    }
}
