namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Owns the placed traps: slow-down ones in structsTar and damage ones in structsSpikes.
    /// Finished traps stay in the lists as reusable slots, so the lists never shrink.
    /// </summary>
    public class SpecialStructureManager
    {
        public enum SpecialStructType
        {
            SlowDown,
            DealDamage,
        }

        /// <summary>
        /// Holds only DealDamageStructure instances, while structsTar holds only SlowDownStructure.
        /// </summary>
        private List<SpecialStructure> structsSpikes;
        private List<SpecialStructure> structsTar;

        private Game game;

        public SpecialStructureManager(Game game)
        {
            this.structsSpikes = new List<SpecialStructure>();
            this.structsTar = new List<SpecialStructure>();
            this.game = game;
        }

        /// <summary>
        /// Updates all specialstructures.
        /// </summary>
        /// <param name="gameTime">Represents the game time.</param>
        public void Update(GameTime gameTime)
        {
            // Nothing is removed here. Entries whose death animation has finished are skipped, not
            // deleted.
            for (int i = 0; i < this.structsSpikes.Count; i++)
            {
                if (!this.structsSpikes[i].DeathAnimationDone)
                    this.structsSpikes[i].Update(gameTime);
            }
            for (int i = 0; i < this.structsTar.Count; i++)
            {
                if (!this.structsTar[i].DeathAnimationDone)
                    this.structsTar[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Bypasses the money requirement and places a structure down.
        /// </summary>
        /// <param name="type">Represents the type of structure you want to place.</param>
        /// <param name="position">Represents the position you want to place the structure.</param>
        public void Add(SpecialStructType type, Vector2 position)
        {
            // Any value other than SlowDown falls through to the damage branch. No cash or
            // CanPlace check is made on this path.
            if (type == SpecialStructType.SlowDown)
            {
                // The first finished slot is reused. A new entry is appended only when none is
                // free, so list length tracks the most traps present at once.
                for (int i = 0; i < this.structsTar.Count; i++)
                {
                    if (this.structsTar[i].DeathAnimationDone == true)
                    {
                        this.structsTar[i] = new SlowDownStructure(position);
                        return;
                    }
                }
                this.structsTar.Add(new SlowDownStructure(position));
            }
            else
            {
                for (int i = 0; i < this.structsSpikes.Count; i++)
                {
                    if (this.structsSpikes[i].DeathAnimationDone == true)
                    {
                        this.structsSpikes[i] = new DealDamageStructure(position);
                        return;
                    }
                }
                this.structsSpikes.Add(new DealDamageStructure(position));
            }
        }

        /// <summary>
        /// Returns if the player has enough money to build one special structure.
        /// </summary>
        /// <param name="type">Represents the type of structure you want to place.</param>
        public bool CanBuy(SpecialStructType type)
        {
            // Cash may drop to exactly zero: 75 cash buys a slow-down trap, but 74 does not.
            if (type == SpecialStructType.SlowDown)
            {
                // Only the playing player's cash is checked.
                if ((this.game.players[this.game.PlayingPlayer].Cash - SlowDownStructure.Price) >= 0)
                    return true;
                else
                    return false;
            }
            if ((this.game.players[this.game.PlayingPlayer].Cash - DealDamageStructure.Price) >= 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns if the player is able to place down a certain structure and places it down. It also requires 
        /// that the player has enough money itself.
        /// </summary>
        /// <param name="type">The type of structure he wants to put down.</param>
        /// <param name="position">The position he wants his structure to be.</param>
        public bool Buy(SpecialStructType type, Vector2 position)
        {
            // Charges the playing player and places the trap in one step. When cash is short, it
            // returns false and changes nothing. Placement is not checked here; CanPlace is
            // separate.
            if (type == SpecialStructType.SlowDown)
            {
                if ((this.game.players[this.game.PlayingPlayer].Cash - SlowDownStructure.Price) >= 0)
                {
                    // The charge comes before the slot search, which always ends in a placement,
                    // so every charge yields a trap.
                    this.game.players[this.game.PlayingPlayer].Cash -= SlowDownStructure.Price;
                    for (int i = 0; i < this.structsTar.Count; i++)
                    {
                        if (this.structsTar[i].DeathAnimationDone == true)
                        {
                            this.structsTar[i] = new SlowDownStructure(position);
                            return true;
                        }
                    }
                    structsTar.Add(new SlowDownStructure(position));
                    return true;
                }
            }
            else
            {
                if ((this.game.players[this.game.PlayingPlayer].Cash - DealDamageStructure.Price) >= 0)
                {
                    // Same as the slow-down branch, but at the 100 price and in structsSpikes.
                    this.game.players[this.game.PlayingPlayer].Cash -= DealDamageStructure.Price;
                    for (int i = 0; i < this.structsSpikes.Count; i++)
                    {
                        if (this.structsSpikes[i].DeathAnimationDone == true)
                        {
                            this.structsSpikes[i] = new DealDamageStructure(position);
                            return true;
                        }
                    }
                    this.structsSpikes.Add(new DealDamageStructure(position));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns if the position you want to place the special structure is fine.
        /// </summary>
        /// <param name="position">The position you want to place the structure.</param>
        public bool CanPlace(Vector2  position)
        {
            // Only the exact position must lie outside every tower's circle. The trap's 68-pixel
            // square may still overlap towers and other traps.
            for (int i = 0; i < this.game.towerManager.towers.Length; i++)
            {
                // Tower slots can be null and are skipped.
                if (this.game.towerManager.towers[i] != null && this.game.towerManager.towers[i].boundingCircle.Contains(position))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Draws all special structures.
        /// </summary>
        /// <param name="sb">The spritebatch this is drawn on.</param>
        public void Draw(SpriteBatch sb)
        {
            for (int i = 0; i < this.structsTar.Count; i++)
            {
                if (!this.structsTar[i].DeathAnimationDone)
                    this.structsTar[i].Draw(sb);
            }
            // Spikes are drawn after tar, so they appear on top whenever the batch keeps call
            // order.
            for (int i = 0; i < this.structsSpikes.Count; i++)
            {
                if (!this.structsSpikes[i].DeathAnimationDone)
                    this.structsSpikes[i].Draw(sb);
            }
        }
    }
}
