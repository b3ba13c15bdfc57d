/*
 * Implements the plant melee tower line past its base tier as three Tower subclasses. In the first
 * two, Upgrade builds the next class. On Attack a tower asks game.currentRound for creeps in its
 * range circle and adds PlantAttack effects. Those effects move each frame, call DealDamage when
 * they reach their target area and set done when they finish. The first two tiers chase a chosen
 * creep and stay stuck to it briefly after the hit, while the third fires a fixed ring of eight
 * projectiles. All of them draw with the static AttackActor sprite settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orb_Tower_Defense
{
    public class PlantTowerMelee : Tower
    {
        /// <summary>
        /// Build price of this tier. The totalCost base argument adds PlantTowerBase.Price, so it is
        /// the total spent to reach this tier (150 + base price).
        /// </summary>
        public static readonly int Price = 150;
        /// <summary>
        /// Passes the Plant element and attack values 0.75f and 1.0f to the base, with totalCost
        /// 150 + PlantTowerBase.Price, and marks the tower upgradable at the next tier's price.
        /// </summary>
        public PlantTowerMelee(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Plant, 0.75f, 1.0f, Price, Price + PlantTowerBase.Price, TowerTier.TwoM, TowerOwner)
        {
            this.upUpgrade = true;
            this.upgradeCost = PlantTowerMelee1.Price;
        }


        /// <summary>
        /// Builds the next tier at the same position and owner, which is what the tower manager's
        /// UpgradeTower matches on to find the old slot.
        /// </summary>
        public override Tower Upgrade()
        {
            return new PlantTowerMelee1(position, game, TowerOwner);
        }

        /// <summary>
        /// Homing projectile: it flies toward one creep, deals 40 plant damage once on contact,
        /// then rides along with the creep for 300 ms before finishing.
        /// </summary>
        public class PlantAttack : Effect
        {
            Creep creep;
            int TowerOwner;
            public PlantAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), null)
            {
                this.TowerOwner = TowerOwner;
                creep = Creep;
            }
            Vector2 hitPosition;
            bool hit = false;
            /// <summary>
            /// Milliseconds the projectile stays attached after the hit, counted down by frame
            /// time; at 16 ms frames it finishes on the 19th frame.
            /// </summary>
            int time = 300;
            public override void Update(GameTime gameTime)
            {
                // A missing or dead target ends the effect before any field of the creep is read.
                if (creep == null || creep.Dead) { done = true; }
                if (!done)
                {
                    if (!hit)
                    {
                        // Aims at the creep's bounding-circle centre every frame at speed 275, so
                        // the projectile follows a moving creep.
                        MoveTowardsPoint(creep.bCircle.position, 275, gameTime);
                        if (creep.bCircle.Contains(position))
                        {
                            hit = true;
                            // Keeps the offset from the creep's Position so the sprite holds the
                            // same relative spot while the creep walks on.
                            hitPosition = position - creep.Position;
                            // Runs only on the frame hit turns true, so each projectile deals
                            // damage exactly once.
                            DealDamage();
                        }
                        actor1.RotateTowards(creep.bCircle.position);
                        actor1.Update(gameTime, position);
                    }
                    else
                    {
                        actor1.Update(gameTime, hitPosition + creep.Position);
                        if ((time -= gameTime.ElapsedGameTime.Milliseconds) <= 0)
                        {
                            done = true;
                        }
                    }
                    base.Update(gameTime);
                }
            }

            protected override void DealDamage()
            {
                creep.Attack(40,ElementType.Plant,TowerOwner);
            }
        }

        /// <summary>
        /// Sprite wrapper used by all three tiers; its static texture and frame fields must be set
        /// before the first projectile is built, since the constructor reads them directly.
        /// </summary>
        public class AttackActor : Actor
        {
            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;

            public AttackActor(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
            { }
        }

        private Creep creep;
        protected override bool Attack()
        {
            // Targets the newest creep in range; with none there no effect is created and false is
            // returned.
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                // Launches 34.5 pixels right of and below the tower position, the centre of its
                // tile.
                AddEffect(new PlantAttack (new Vector2(position.X + 34.5f, position.Y + 34.5f), creep,  TowerOwner));
                return true;
            }
            return false;
        }
    }

    public class PlantTowerMelee1 : Tower
    {
        public static readonly int Price = 275;
        /// <summary>
        /// Total cost adds this tier's 275 to 150 and the base price.
        /// </summary>
        public PlantTowerMelee1(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Plant, 0.75f, 1.0f, Price, Price + PlantTowerMelee.Price + PlantTowerBase.Price, TowerTier.ThreeM, TowerOwner)
        {
            this.upUpgrade = true;
            this.upgradeCost = PlantTowerMelee2.Price;
        }


        public override Tower Upgrade()
        {
            return new PlantTowerMelee2(position, game, TowerOwner);
        }



        /// <summary>
        /// Same homing projectile as the previous tier, but its damage depends on onlyOne.
        /// </summary>
        public class PlantAttack : Effect
        {
            Creep creep;
            bool onlyOne;
            int TowerOwner;
            public PlantAttack(Vector2 position, Creep Creep, bool onlyOne, int TowerOwner)
                : base(position, new PlantTowerMelee.AttackActor(position), null)
            {
                this.TowerOwner = TowerOwner;
                creep = Creep;
                this.onlyOne = onlyOne;
            }
            Vector2 hitPosition;
            bool hit = false;
            int time = 300;
            public override void Update(GameTime gameTime)
            {
                if (creep == null || creep.Dead) { done = true; }
                if (!done)
                {
                    if (!hit)
                    {
                        MoveTowardsPoint(creep.bCircle.position, 275, gameTime);
                        if (creep.bCircle.Contains(position))
                        {
                            hit = true;
                            hitPosition = position - creep.Position;
                            DealDamage();
                        }
                        actor1.RotateTowards(creep.bCircle.position);
                        actor1.Update(gameTime, position);
                    }
                    else
                    {
                        actor1.Update(gameTime, hitPosition + creep.Position);
                        if ((time -= gameTime.ElapsedGameTime.Milliseconds) <= 0)
                        {
                            done = true;
                        }
                    }
                    base.Update(gameTime);
                }
            }

            protected override void DealDamage()
            {
                // Keeps each volley at 80 in total: two creeps take 40 each, a lone target takes
                // 80.
                creep.Attack(onlyOne ? 80 : 40, ElementType.Plant, TowerOwner);
            }
        }
   
        private Creep creep;
        private Creep creep2;
        protected override bool Attack()
        {
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                
                // Pairs the newest creep in range with the oldest one.
                creep2 = game.currentRound.FindOldestCreep(circle);
                if (creep != creep2)
                {
                    // The two projectiles start 4 pixels above and below the tile centre (30.5 and
                    // 38.5 against 34.5).
                    AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 30.5f), creep, false, TowerOwner));
                    AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 38.5f), creep2, false, TowerOwner));
                }
                else
                {
                    // When newest and oldest are the same creep, as with a single creep in range,
                    // one full-strength projectile goes out instead.
                    AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 30.5f), creep, true, TowerOwner));
                }
                return true;
            }
            return false;
        }
    }

    public class PlantTowerMelee2 : Tower
    {
        /// <summary>
        /// The diagonals come last (values 4 to 7); PlantAttack.Update tests (int)direction &gt;= 4
        /// to give them more speed.
        /// </summary>
        public enum Directions
        {
            Left,
            Right,
            Up,
            Down,
            UpLeft,
            UpRight,
            DownLeft,
            DownRight
        }
        public static readonly int Price = 475;
        /// <summary>
        /// Total cost sums all four plant tiers: 475 + 275 + 150 + PlantTowerBase.Price.
        /// </summary>
        public PlantTowerMelee2(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Plant, 0.75f, 1.0f, Price, Price + PlantTowerMelee1.Price + PlantTowerMelee.Price + PlantTowerBase.Price, TowerTier.FourM, TowerOwner)
        {
            
        }

        /// <summary>
        /// Non-homing projectile that travels a fixed offset in one of eight directions and on
        /// arrival deals 55 plant damage to the newest creep within 15 pixels of its end point.
        /// </summary>
        public class PlantAttack : Effect
        {
            Directions direction;
            /// <summary>
            /// Must be filled by InitializeMovements before any PlantAttack is built, because the
            /// constructor and Update both index it.
            /// </summary>
            public static Dictionary<Directions, Vector2> movements;
            public static void InitializeMovements()
            {
                movements = new Dictionary<Directions, Vector2>(8);
                movements.Add(Directions.Up, new Vector2(0, -75));
                movements.Add(Directions.Down, new Vector2(0, 75));
                movements.Add(Directions.Left, new Vector2(-75, 0));
                movements.Add(Directions.Right, new Vector2(75, 0));
                // Diagonal offsets are 70 on each axis, about 99 pixels long, against 75 for
                // straight lines.
                movements.Add(Directions.UpLeft, new Vector2(-70,-70));
                movements.Add(Directions.UpRight, new Vector2(70,-70));
                movements.Add(Directions.DownLeft, new Vector2(-70 ,70));
                // The single-value Vector2 constructor sets both components, giving (70, 70).
                movements.Add(Directions.DownRight, new Vector2(70));
            }
            int TowerOwner;
            public PlantAttack(Vector2 position, Directions direction,int TowerOwner)
                : base(position, new PlantTowerMelee.AttackActor(position), null)
            {
                // The end zone is fixed at construction: radius 15 around the start plus the
                // direction's offset.
                this.bCircle = new BoundingCircle(position + movements[direction], 15);
                this.TowerOwner = TowerOwner;
                actor1.RotateTowards(bCircle.position);
                this.direction = direction;
            }

            BoundingCircle bCircle;

            public override void Update(GameTime gameTime)
            {
                if (!done)
                {
                    // The target is recomputed from the current position each frame, so the
                    // projectile keeps one heading until it enters the end zone. Speeds keep
                    // travel times close: 99/285 ≈ 0.35 against 75/225 ≈ 0.33.
                    MoveTowardsPoint(movements[direction]+position, (int)direction >= 4 ? 285 : 225, gameTime);
                    if (bCircle.Contains(position))
                    {
                        DealDamage();
                        done = true;
                        // Stops the sprite from being drawn and updated after the strike.
                        drawUpdateActor1 = false;
                    }
                    actor1.Update(gameTime, position);
                    base.Update(gameTime);
                }
            }

            protected override void DealDamage()
            {
                // Looks creeps up through the static Game1.game; an empty zone means the strike
                // does nothing.
                Creep creep = Game1.game.currentRound.FindNewestCreep(bCircle);
                if (creep != null)
                {

                    creep.Attack(55, ElementType.Plant, TowerOwner);
                }
            }
        }
   
        protected override bool Attack()
        {
            // Any creep in range fires the full ring; no creep is aimed at.
            if (game.currentRound.FindNewestCreep(circle) != null)
            {
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.Left, TowerOwner));
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.Right, TowerOwner));
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.Up, TowerOwner));
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.Down, TowerOwner));
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.UpLeft, TowerOwner));
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.UpRight, TowerOwner));
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.DownLeft, TowerOwner));
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), Directions.DownRight, TowerOwner));
                return true;
            }
            return false;
        }
    }
}
