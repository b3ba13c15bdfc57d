/*
 * Tracks placed towers on a grid of 75-pixel cells, turning pixels into cells by integer division.
 * The abstract base holds the tower array, a per-player BuildingTower flag and a charge-then-place
 * step. Three subclasses fix the grid size (8 by 5, 36 by 36, 36 by 34) and store each tower at
 * index x + width * y. Placing, selling and moving update both the array and game.map occupancy so
 * the two stay in step. The multiplayer managers test whether a cell may be blocked by taking it
 * on the map, re-running path searches and releasing it, either all at once or one path per call.
 */
using XnaPathfidingLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public abstract class TowerManager
    {
        /// <summary>
        /// One flag per player, read with game.PlayingPlayer when drawing; six slots allow player
        /// indices 0 to 5.
        /// </summary>
        public bool[] BuildingTower { get; set; }
        /// <summary>
        /// Highlight drawn under the local player's towers by the multiplayer managers; it must be
        /// loaded before their Draw runs.
        /// </summary>
        public static Texture2D GreenTexture;
        public Tower[] towers;

        protected Game game;
        public TowerManager(Game game)
        {
            BuildingTower = new bool[6];
            for (int i = 0; i < 6; i++)
            {
                BuildingTower[i] = false;
            }
            this.game = game;
        }
        public abstract void UpgradeTower(Tower upgradedTower);
        public abstract void SellTower(Tower tower);
        public abstract Tower GetTower(int xPos, int yPos);
        public abstract bool MoveTower(Tower tower, int newXPos, int newYPos);

        /// <summary>
        /// Accepts every cell by default; the multiplayer managers override it with a path search.
        /// </summary>
        public virtual bool IsTowerTrulyPlaceable(int xPos, int yPos) { return true; }
        public abstract bool IsTowerPlaceable(int xPos, int yPos, bool accountForCreeps = true);

        /// <summary>
        /// Unless the caller handles cost, this first deducts ElectricTowerBase.Price for electric
        /// base towers and WaterTowerBase.Price for any other tower from the playing player's cash.
        /// It then stores the tower and marks its cell taken.
        /// </summary>
        public void PlaceTower(Tower tower, int xPos, int yPos, bool IllhandleCostmyself = false)
        {
            if (!IllhandleCostmyself)
            {
                if (tower is ElectricTowerBase)
                {
                    game.players[game.PlayingPlayer].Cash -= ElectricTowerBase.Price;
                }
                else
                {
                    game.players[game.PlayingPlayer].Cash -= WaterTowerBase.Price;
                }
            }
            PlaceTowerWithoutCharge(tower, xPos, yPos);
        }
        public abstract void PlaceTowerWithoutCharge(Tower tower, int xPos, int yPos);

        public abstract void Update(GameTime gameTime);

        public abstract void Draw(SpriteBatch sb);
        public abstract void DrawBurn(SpriteBatch sb);

        protected abstract void FixPosition(Tower tower);
        public abstract void DrawEffects(SpriteBatch sb);
    }

    /// <summary>
    /// Single-player manager with 8 columns and 5 rows, 40 slots in all.
    /// </summary>
    public class RandomTowerManager : TowerManager
    {
        public const int LeftSidePadding = 0;

        /// <summary>
        /// Pixels 0 to 74 land in column 0; for example 160 / 75 = 2.
        /// </summary>
        private int FixX(int x)
        {
            x /= 75;
            return x;
        }
        private int FixY(int y)
        {
            y /= 75;
            return y;
        }

        public RandomTowerManager(Game game)
            : base(game)
        {
            this.towers = new Tower[40];
        }

        /// <summary>
        /// Replaces the slot whose tower sits at the new tower's position, which Upgrade copies
        /// from the old tower. Setting x to 8 and breaking leaves both loops after the first match;
        /// with no match nothing is stored.
        /// </summary>
        public override void UpgradeTower(Tower upgradedTower)
        {

            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    if (towers[x + 8 * y] != null && towers[x + 8 * y].Position == upgradedTower.Position)
                    {
                        towers[x + 8 * y] = upgradedTower;
                        // Snaps the stored tower to its cell's pixel origin.
                        towers[x + 8 * y].Position = new Vector2(x * 75, y * 75);
                        x = 8;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the slot and map cell found from the tower's own position, then credits the sell
        /// price through the UI.
        /// </summary>
        public override void SellTower(Tower tower)
        {
            towers[FixX((int)tower.Position.X) + 8 * FixY((int)tower.Position.Y)] = null;
            game.map.LeaveSpace(FixX((int)tower.Position.X), FixY((int)tower.Position.Y), false);
            game.ui.TowerSold(tower.SellPrice);
        }
        /// <summary>
        /// Pixel (160, 230) gives column 2, row 3 and index 2 + 8 * 3 = 26.
        /// </summary>
        public override Tower GetTower(int xPos, int yPos) { return towers[FixX(xPos) + 8 * FixY(yPos)]; }

        /// <summary>
        /// Accepts the cell only when game.map.IsSpaceOpen returns false for it, then applies the
        /// optional path check.
        /// </summary>
        public override bool IsTowerPlaceable(int xPos, int yPos, bool accountForCreeps = true)
        {
            if (!game.map.IsSpaceOpen(FixX(xPos), FixY(yPos)))
            {
                if (accountForCreeps)
                {
                    // With creeps taken into account, the cell must also pass the course's isNotOnPath
                    // check, sampled at the cell's pixel origin.
                    if (!game.currentCourse.isNotOnPath(FixX(xPos) * 75, FixY(yPos) * 75))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns IsSpaceOpen unchanged; MoveTower proceeds with a plain move when this is false,
        /// the same reading IsTowerPlaceable uses.
        /// </summary>
        bool IsTowerThere(int xPos, int yPos) { return game.map.IsSpaceOpen(FixX(xPos), FixY(yPos)); }
        bool IsNotPath(int xPos, int yPos) { return game.currentCourse.isNotOnPath(FixX(xPos) * 75, FixY(yPos) * 75); }

        /// <summary>
        /// Both cases need the target cell to pass isNotOnPath. When IsTowerThere is false the
        /// tower moves and map occupancy shifts from the old cell to the new one. Otherwise the two
        /// slots swap towers and positions, and occupancy is left alone.
        /// </summary>
        public override bool MoveTower(Tower tower, int newXPos, int newYPos)
        {
            if (!IsTowerThere(newXPos,newYPos)&& IsNotPath(newXPos,newYPos))
            {
                newXPos = FixX(newXPos);
                newYPos = FixY(newYPos);

                // Old cell indices come from tower.Position, so this has to run before that
                // position is overwritten below.
                towers[FixX((int)tower.Position.X) + 8 * FixY((int)tower.Position.Y)] = null;
                game.map.LeaveSpace(FixX((int)tower.Position.X), FixY((int)tower.Position.Y), false);
                tower.Position = new Vector2(newXPos * 75, newYPos * 75);
                towers[newXPos + 8 * newYPos] = tower;
                game.map.TakeSpace(newXPos, newYPos, false);

                return true;
            }
            else if (IsNotPath(newXPos, newYPos))
            {
                newXPos = FixX(newXPos);
                newYPos = FixY(newYPos);
                // Moves the tower already at the target into the mover's old slot and gives it the
                // mover's old position; both steps must precede the change to tower.Position.
                towers[FixX((int)tower.Position.X) + 8 * FixY((int)tower.Position.Y)] = towers[newXPos + 8 * newYPos];
                towers[FixX((int)tower.Position.X) + 8 * FixY((int)tower.Position.Y)].Position = tower.Position;
                tower.Position = new Vector2(newXPos * 75, newYPos * 75);
                towers[newXPos + 8 * newYPos] = tower;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Snaps a tower to the origin of its cell: (160, 230) becomes (150, 225).
        /// </summary>
        protected override void FixPosition(Tower tower)
        {
            int xPos = FixX((int)tower.position.X);
            int yPos = FixY((int)tower.position.Y);
            tower.Position = new Vector2(xPos * 75, yPos * 75);

        }

        /// <summary>
        /// Touches no cash; it overwrites whatever the slot holds and marks the map cell taken.
        /// </summary>
        public override void PlaceTowerWithoutCharge(Tower tower, int xPos, int yPos)
        {
            xPos = FixX(xPos);
            yPos = FixY(yPos);
            tower.Position = new Vector2(xPos * 75, yPos * 75);
            towers[xPos + 8 * yPos] = tower;
            game.map.TakeSpace(xPos, yPos, false);
        }

        /// <summary>
        /// Visits every cell column by column and skips empty slots.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    if (towers[x + 8 * y] != null)
                        towers[x + 8 * y].Update(gameTime);
                }
            }
        }
        public override void Draw(SpriteBatch sb)
        {
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    if (towers[x + 8 * y] != null)
                        towers[x + 8 * y].Draw(sb,BuildingTower[game.PlayingPlayer]);
                }
            }
        }

        public override void DrawEffects(SpriteBatch sb)
        {
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    if (towers[x + 8 * y] != null)
                        towers[x + 8 * y].DrawEffects(sb);
                }
            }
        }

        /// <summary>
        /// Towers reporting HasBurn are cast to FireTowerRange2, so only that type may set HasBurn,
        /// or the cast throws.
        /// </summary>
        public override void DrawBurn(SpriteBatch sb)
        {
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    if (towers[x + 8 * y] != null && towers[x+8*y].HasBurn)
                        ((FireTowerRange2)towers[x + 8 * y]).DrawBurn(sb);
                }
            }
        }
    }




    /// <summary>
    /// Multiplayer manager for a 36 by 36 grid (1296 slots) that also checks paths before
    /// placement.
    /// </summary>
    public class Map1TowerManager : TowerManager , IMultiplayerMap
    {
        public const int LeftSidePadding = 0;
        public const int TopSidePadding = 0;

        private int FixX(int x)
        {
            x /= 75;
            return x;
        }
        private int FixY(int y)
        {
            y /= 75;
            return y;
        }

        public Map1TowerManager(Game game)
            : base(game)
        {
            this.towers = new Tower[36 * 36];
        }

        public override void UpgradeTower(Tower upgradedTower)
        {

            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 36; y++)
                {
                    if (towers[x + 36 * y] != null && towers[x + 36 * y].Position == upgradedTower.Position)
                    {
                        towers[x + 36 * y] = upgradedTower;
                        towers[x + 36 * y].Position = new Vector2(x * 75, y * 75);
                        x = 36;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Only the local player is credited for a sale, but the slot and map cell are cleared
        /// whoever owns the tower.
        /// </summary>
        public override void SellTower(Tower tower)
        {
            if (tower.TowerOwner == game.PlayingPlayer)
            {
                game.ui.TowerSold(tower.SellPrice);
            }
            towers[FixX((int)tower.Position.X) + 36 * FixY((int)tower.Position.Y)] = null;
            game.map.LeaveSpace(FixX((int)tower.Position.X), FixY((int)tower.Position.Y),false);
        }
        public override Tower GetTower(int xPos, int yPos) { return towers[FixX(xPos) + 36 * FixY(yPos)]; }

        /// <summary>
        /// With accountForCreeps set, refuses the cell if any creep lies within 37 pixels of its
        /// centre, the cell origin plus 34.5 on each axis.
        /// </summary>
        public override bool IsTowerPlaceable(int xPos, int yPos, bool accountForCreeps = true)
        {
            if (!game.map.IsSpaceOpen(FixX(xPos), FixY(yPos)))
            {
                if (accountForCreeps)
                {

                    if (game.currentRound.GetCreepsInCircle(new BoundingCircle(new Vector2(FixX(xPos) * 75 + 34.5f, FixY(yPos) * 75 + 34.5f), 37)).Length != 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Takes the cell on the map for the test, then runs the special path search for paths 0 to
        /// 9. An empty result or a FinishedNotFound state counts as blocking. The cell is released
        /// on both exits, so the map ends as it began.
        /// </summary>
        public override bool IsTowerTrulyPlaceable(int xPos, int yPos)
        {
            ((MultiplayerMap1)game.map).TakeSpace(FixX(xPos), FixY(yPos),true);
            ((MultiplayerMap1)game.map).SetUpdateSpecial();
            for (int i = 0; i < 10; i++)
            {
                if (((MultiplayerMap1)game.map).UpdatePathSpecial(i).Length == 0 || ((MultiplayerMap1)game.map).pathFinder.State == SearchState.FinishedNotFound)
                {
                    ((MultiplayerMap1)game.map).LeaveSpace(FixX(xPos), FixY(yPos), true);
                    return false;
                }
            }
            ((MultiplayerMap1)game.map).LeaveSpace(FixX(xPos), FixY(yPos), true);
            return true;
        }
        /// <summary>
        /// Next path index per player for the incremental check, so each of six players keeps
        /// separate progress.
        /// </summary>
        int[] nextPathToCheck = new int[6];
        /// <summary>
        /// Call before a series of IsTowerTrulyPlaceableUpdate calls so checking restarts at path
        /// 0.
        /// </summary>
        public void StartTowerTrulyPlaceable(int player=0)
        {
            nextPathToCheck[player] = 0;
        }
        /// <summary>
        /// Spreads IsTowerTrulyPlaceable over several calls, one path each. It returns true once
        /// the check ends: passed is false if a path failed and true if the tenth path succeeded.
        /// It returns false while paths remain, so ten successful calls give false nine times, then
        /// true.
        /// </summary>
        public bool IsTowerTrulyPlaceableUpdate(int xPos, int yPos, out bool passed, int player = 0)
        {
            passed = true;
            ((MultiplayerMap1)game.map).TakeSpace(FixX(xPos), FixY(yPos), true);
            ((MultiplayerMap1)game.map).SetUpdateSpecial();
            if (((MultiplayerMap1)game.map).UpdatePathSpecial(nextPathToCheck[player]).Length == 0 || ((MultiplayerMap1)game.map).pathFinder.State == SearchState.FinishedNotFound)
            {
                ((MultiplayerMap1)game.map).LeaveSpace(FixX(xPos), FixY(yPos), true);
                passed = false;
                return true;
            }
            ((MultiplayerMap1)game.map).LeaveSpace(FixX(xPos), FixY(yPos), true);

            // The index stays at 10 after finishing until StartTowerTrulyPlaceable resets it.
            if (++nextPathToCheck[player] == 10)
            {
                
                return true;
            }
            return false;
        }

       




        /// <summary>
        /// Moving towers is not offered here; every request returns false.
        /// </summary>
        public override bool MoveTower(Tower tower, int newXPos, int newYPos) { return false; }

        protected override void FixPosition(Tower tower)
        {
            int xPos = FixX((int)tower.position.X);
            int yPos = FixY((int)tower.position.Y);
            tower.Position = new Vector2(xPos * 75, yPos * 75);

        }

        public override void PlaceTowerWithoutCharge(Tower tower, int xPos, int yPos)
        {
            xPos = FixX(xPos);
            yPos = FixY(yPos);
            tower.Position = new Vector2(xPos * 75, yPos * 75);
            towers[xPos + 36 * yPos] = tower;
            game.map.TakeSpace(xPos, yPos, false);
        }

        public override void Update(GameTime gameTime)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 36; y++)
                {
                    if (towers[x + 36 * y] != null)
                        towers[x + 36 * y].Update(gameTime);
                }
            }
        }
        /// <summary>
        /// Before each local player's tower, draws the green highlight centred by the 34.5 origin,
        /// scaled 1.25 and shifted by that player's TopCorner.
        /// </summary>
        public override void Draw(SpriteBatch sb)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 36; y++)
                {
                    if (towers[x + 36 * y] != null)
                    {
                        if (towers[x + 36 * y].TowerOwner == game.PlayingPlayer)
                        {
                            sb.Draw(GreenTexture, towers[x + 36 * y].Position + new Vector2(34.5f, 34.5f) + game.map.TopCorner[game.PlayingPlayer], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);

                        }
                        towers[x + 36 * y].Draw(sb, BuildingTower[game.PlayingPlayer]);
                    }
                }
            }
        }

        public override void DrawEffects(SpriteBatch sb)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 36; y++)
                {
                    if (towers[x + 36 * y] != null)
                        towers[x + 36 * y].DrawEffects(sb);
                }
            }
        }
        public override void DrawBurn(SpriteBatch sb)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 36; y++)
                {
                    if (towers[x + 36 * y] != null && towers[x+36*y].HasBurn)
                        ((FireTowerRange2)towers[x + 36 * y]).DrawBurn(sb);
                }
            }
        }
    }





    /// <summary>
    /// Same scheme as the 36 by 36 manager on a grid 36 wide and 34 tall (1224 slots), checking six
    /// paths instead of ten.
    /// </summary>
    public class Map2TowerManager : TowerManager, IMultiplayerMap
    {
        public const int LeftSidePadding = 0;
        public const int TopSidePadding = 0;

        private int FixX(int x)
        {
            x /= 75;
            return x;
        }
        private int FixY(int y)
        {
            y /= 75;
            return y;
        }

        public Map2TowerManager(Game game)
            : base(game)
        {
            this.towers = new Tower[36 * 34];
        }

        public override void UpgradeTower(Tower upgradedTower)
        {

            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 34; y++)
                {
                    if (towers[x + 36 * y] != null && towers[x + 36 * y].Position == upgradedTower.Position)
                    {
                        towers[x + 36 * y] = upgradedTower;
                        towers[x + 36 * y].Position = new Vector2(x * 75, y * 75);
                        x = 36;
                        break;
                    }
                }
            }
        }
        public override void SellTower(Tower tower)
        {
            if (tower.TowerOwner == game.PlayingPlayer)
            {
                game.ui.TowerSold(tower.SellPrice);
            }
            towers[FixX((int)tower.Position.X) + 36 * FixY((int)tower.Position.Y)] = null;
            game.map.LeaveSpace(FixX((int)tower.Position.X), FixY((int)tower.Position.Y), false);
        }
        public override Tower GetTower(int xPos, int yPos) { return towers[FixX(xPos) + 36 * FixY(yPos)]; }

        public override bool IsTowerPlaceable(int xPos, int yPos, bool accountForCreeps = true)
        {
            if (!game.map.IsSpaceOpen(FixX(xPos), FixY(yPos)))
            {
                if (accountForCreeps)
                {
                    if (game.currentRound.GetCreepsInCircle(new BoundingCircle(new Vector2(FixX(xPos) * 75 + 34.5f, FixY(yPos) * 75 + 34.5f), 37)).Length != 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same take-search-release check over paths 0 to 5, passing false as the third argument to
        /// TakeSpace and LeaveSpace, where the incremental version below passes true.
        /// </summary>
        public override bool IsTowerTrulyPlaceable(int xPos, int yPos)
        {
            ((MultiplayerMap2)game.map).TakeSpace(FixX(xPos), FixY(yPos), false);
            ((MultiplayerMap2)game.map).SetUpdateSpecial();
            for (int i = 0; i < 6; i++)
            {
                if (((MultiplayerMap2)game.map).UpdatePathSpecial(i).Length == 0 || ((MultiplayerMap2)game.map).pathFinder.State == SearchState.FinishedNotFound)
                {
                    ((MultiplayerMap2)game.map).LeaveSpace(FixX(xPos), FixY(yPos), false);
                    return false;
                }
            }
            ((MultiplayerMap2)game.map).LeaveSpace(FixX(xPos), FixY(yPos), false);
            return true;
        }

        int[] nextPathToCheck = new int[6];
        public void StartTowerTrulyPlaceable(int player = 0)
        {
            nextPathToCheck[player] = 0;
        }
        /// <summary>
        /// Incremental form over six paths; the return value and passed mean the same as in the 36
        /// by 36 manager.
        /// </summary>
        public bool IsTowerTrulyPlaceableUpdate(int xPos, int yPos, out bool passed, int player = 0)
        {
            passed = true;
            ((MultiplayerMap2)game.map).TakeSpace(FixX(xPos), FixY(yPos), true);
            ((MultiplayerMap2)game.map).SetUpdateSpecial();
            if (((MultiplayerMap2)game.map).UpdatePathSpecial(nextPathToCheck[player]).Length == 0 || ((MultiplayerMap2)game.map).pathFinder.State == SearchState.FinishedNotFound)
            {
                ((MultiplayerMap2)game.map).LeaveSpace(FixX(xPos), FixY(yPos), true);
                passed = false;
                return true;
            }
            ((MultiplayerMap2)game.map).LeaveSpace(FixX(xPos), FixY(yPos), true);

            // Ends after path index 5 succeeds.
            if (++nextPathToCheck[player] == 6)
            {

                return true;
            }
            return false;
        }


        public override bool MoveTower(Tower tower, int newXPos, int newYPos) { return false; }

        protected override void FixPosition(Tower tower)
        {
            int xPos = FixX((int)tower.position.X);
            int yPos = FixY((int)tower.position.Y);
            tower.Position = new Vector2(xPos * 75, yPos * 75);

        }

        public override void PlaceTowerWithoutCharge(Tower tower, int xPos, int yPos)
        {
            xPos = FixX(xPos);
            yPos = FixY(yPos);
            tower.Position = new Vector2(xPos * 75, yPos * 75);
            towers[xPos + 36 * yPos] = tower;
            game.map.TakeSpace(xPos, yPos, false);
        }

        public override void Update(GameTime gameTime)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 34; y++)
                {
                    if (towers[x + 36 * y] != null)
                        towers[x + 36 * y].Update(gameTime);
                }
            }
        }
        public override void Draw(SpriteBatch sb)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 34; y++)
                {
                    if (towers[x + 36 * y] != null)
                    {
                        if (towers[x + 36 * y].TowerOwner == game.PlayingPlayer)
                        {
                            sb.Draw(GreenTexture, towers[x + 36 * y].Position + new Vector2(34.5f, 34.5f) + game.map.TopCorner[game.PlayingPlayer], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);
                        
                        }
                        towers[x + 36 * y].Draw(sb, BuildingTower[game.PlayingPlayer]);
                    }
                }
            }
        }

        public override void DrawEffects(SpriteBatch sb)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 34; y++)
                {
                    if (towers[x + 36 * y] != null)
                        towers[x + 36 * y].DrawEffects(sb);
                }
            }
        }
        /// <summary>
        /// Same rule as the other managers: a tower flagged HasBurn must be a FireTowerRange2.
        /// </summary>
        public override void DrawBurn(SpriteBatch sb)
        {
            for (int x = 0; x < 36; x++)
            {
                for (int y = 0; y < 34; y++)
                {
                    if (towers[x + 36 * y] != null && towers[x + 36 * y].HasBurn)
                        ((FireTowerRange2)towers[x + 36 * y]).DrawBurn(sb);
                }
            }
        }
    }
}
