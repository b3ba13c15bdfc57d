using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using EasyStorage;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Grid manager for classic mode: cells are 75 pixels with no border, sized from the map, and
    /// towers can be moved or swapped.
    /// </summary>
    public class ClassicTowerManager : TowerManager
    {
        private int FixX(int x)     //converts any X coordinate to a grid-aligned coordinate for classic mode
        {
            // Integer division: x = 160 gives cell 2.
            x /= 75;
            return x;
        }
        private int FixY(int y)     //converts any Y coordinate to a grid-aligned coordinate for classic mode
        {
            y /= 75;
            return y;
        }
        public ClassicTowerManager(Game game)
            : base(game)
        {
            // One slot per map cell, indexed x + SizeX * y.
            towers = new Tower[game.map.SizeX * game.map.SizeY];
        }
        public override void UpgradeTower(Tower upgradedTower)      //replaces the old tower with an upgraded one of the same tower type
        {
            for (int x = 0; x < game.map.SizeX; x++)
            {
                for (int y = 0; y < game.map.SizeY; y++)
                {
                    if (towers[x + game.map.SizeX * y] != null && towers[x + game.map.SizeX * y].Position == upgradedTower.Position)
                    {
                        towers[x + game.map.SizeX * y] = upgradedTower;     //place the upgraded tower
                        // MoveTower targets the tower's own occupied cell, so it takes the swap
                        // branch and swaps the tower with itself, leaving the slot and the
                        // position as they were.
                        this.MoveTower(towers[x + game.map.SizeX * y], (int)upgradedTower.Position.X, (int)upgradedTower.Position.Y);   //fix the tower's position in the grid

                        // Pushing x to its bound, together with break, ends both loops after the
                        // first match.
                        x = game.map.SizeX; //exit the entire for loop
                        break;
                    }
                }
            }
        }
        public override void SellTower(Tower tower)     //sells a tower and removes it from towers[]
        {
            //remove the tower from the list of towers
            towers[FixX((int)tower.Position.X) + game.map.SizeX * FixY((int)tower.Position.Y)] = null;
            
            //open the space up in the map
            game.map.LeaveSpace(FixX((int)tower.Position.X), FixY((int)tower.Position.Y), false);

            // Unlike open-field mode, the sale is credited without checking the tower's owner.
            game.ui.TowerSold(tower.SellPrice);
        }
        public override Tower GetTower(int xPos, int yPos)  //Returns the tower in towers[] at the given coordinates
        {
            return towers[FixX(xPos) + game.map.SizeX * FixY(yPos)];
        }

        protected override void FixPosition(Tower tower)
        {
            int x = FixX((int)tower.position.X);
            int y = FixY((int)tower.position.Y);
            tower.Position = new Vector2(x * 75, y * 75);
        }
        /// <summary>
        /// Returns true when the map reports the cell as not open and false when it is open;
        /// accountForCreeps is not used.
        /// </summary>
        public override bool IsTowerPlaceable(int xPos, int yPos, bool accountForCreeps = true)     //Returns true if a tower can be placed at the given position
        {
            //first check that the space doesn't already have a tower or obstacle in it
            if (game.map.IsSpaceOpen(FixX(xPos), FixY(yPos)))
            {
                //if the space isn't open, return false
                return false;
            }

            return true;
        }
        public override bool MoveTower(Tower tower, int newXPos, int newYPos)   //Moves the tower from one spot to another (trying to move a tower to another position with another tower in it will result in
        {                                                                       //the tower at that position being moved to the original position and the moved tower taking its place)
            // The first branch frees the old slot and map cell before filling the new ones, so
            // moving onto the current cell would still end occupied.
            if (IsTowerPlaceable(newXPos, newYPos))   //the new space is open
            {
                newXPos = FixX(newXPos);
                newYPos = FixY(newYPos);

                //remove the tower at the old position
                towers[FixX((int)tower.Position.X) + game.map.SizeX * FixY((int)tower.Position.Y)] = null;

                //free up the original space in the map
                game.map.LeaveSpace(FixX((int)tower.Position.X), FixY((int)tower.Position.Y), false);

                //move the tower to the new positon
                tower.Position = new Vector2(newXPos * 75, newYPos * 75);

                //add the tower at the new position
                towers[newXPos + game.map.SizeX * newYPos] = tower;

                //make space in the map unavailable
                game.map.TakeSpace(newXPos, newYPos, false);

                return true;
            }
            else    //the new space is not open - switch the towers
            {
                // Swapping leaves map occupancy untouched, since both cells stay taken.
                newXPos = FixX(newXPos);
                newYPos = FixY(newYPos);

                //switch the two towers
                towers[FixX((int)tower.Position.X) + game.map.SizeX * FixY((int)tower.Position.Y)] = towers[newXPos + game.map.SizeX * newYPos];
                // The tower coming into the old cell takes the moved tower's old position; this
                // has to run before the moved tower's Position is overwritten.
                towers[FixX((int)tower.Position.X) + game.map.SizeX * FixY((int)tower.Position.Y)].Position = tower.Position;

                tower.Position = new Vector2(newXPos * 75, newYPos * 75);
                towers[newXPos + game.map.SizeX * newYPos] = tower;

                return true;
            }
        }
        public override void PlaceTowerWithoutCharge(Tower tower, int xPos, int yPos)   //Puts the given tower into the List of towers at the appropriate space and removes the space from the map
        {
            xPos = FixX(xPos);
            yPos = FixY(yPos);

            //add tower to the list of towers
            tower.Position = new Vector2(xPos * 75, yPos * 75);
            towers[xPos + game.map.SizeX*yPos] = tower;

            //remove space from the map
            game.map.TakeSpace(xPos, yPos, false);
        }
        public override void Update(GameTime gameTime)
        {
            //loop through each tower and update it
            for (int x = 0; x < game.map.SizeX; x++)
            {
                for (int y = 0; y < game.map.SizeY; y++)
                {
                    if (towers[x+game.map.SizeX*y] != null)
                    {
                        towers[x + game.map.SizeX * y].Update(gameTime);
                    }
                }
            }
        }
        public override void Draw(SpriteBatch sb)
        {
            //loop through all of the towers and draw them if they are not null
            for (int x = 0; x < game.map.SizeX; x++)
            {
                for (int y = 0; y < game.map.SizeY; y++)
                {
                    if (towers[x + game.map.SizeX * y] != null)
                    {
                        towers[x + game.map.SizeX * y].Draw(sb, BuildingTower[game.PlayingPlayer]);
                    }
                }
            }
        }
        public override void DrawEffects(SpriteBatch sb)
        {
            //loop through the towers and draw effects
            for (int x = 0; x < game.map.SizeX; x++)
            {
                for (int y = 0; y < game.map.SizeY; y++)
                {
                    if (towers[x + game.map.SizeX * y] != null)
                    {
                        towers[x + game.map.SizeX * y].DrawEffects(sb);
                    }
                }
            }
        }
        public override void DrawBurn(SpriteBatch sb)
        {
            for (int x = 0; x < game.map.SizeX; x++)
            {
                for (int y = 0; y < game.map.SizeY; y++)
                {
                    if (towers[x + game.map.SizeX * y] != null)
                    {
                        if (towers[x + game.map.SizeX * y].HasBurn)
                        {
                            (towers[x + game.map.SizeX * y] as FireTowerRange2).DrawBurn(sb);
                             }
                    }
                }
            }
        }
    }
}
