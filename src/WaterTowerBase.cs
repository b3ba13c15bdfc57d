/*
 * First-tier water tower that can branch into the range or the melee line. On each attack it picks
 * the newest creep inside its circle and launches a projectile effect from a point offset from the
 * tower. The effect flies to the creep and deals damage once, then plays a hit animation that
 * moves with the creep until the animation ends. The two nested actor classes hold their sprite
 * settings as statics, which must be filled in before any effect is created.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;


namespace Orb_Tower_Defense
{
    public class WaterTowerBase : Tower
    {
        public static readonly int Price = 100;

        Creep creep;

        public WaterTowerBase(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Water, 1.25f, 1, Price, Price, TowerTier.One, TowerOwner)
        {
            // The branch costs are read from the next towers' own prices (175 for range, 150 for
            // melee), so they stay in step.
            upgrade1Cost = WaterTowerRange.Price;
            upgrade2Cost = WaterTowerMelee.Price;

            rangeUpgrade = true;
            meleeUpgrade = true;
        }

        public override Tower UpgradeRange()
        {
            return new WaterTowerRange(position, game, TowerOwner);
        }

        public override Tower UpgradeMelee()
        {
            return new WaterTowerMelee(position, game, TowerOwner);
        }

        /// <summary>
        /// Returns whether a shot was fired; when the circle holds no creep, no effect is made.
        /// </summary>
        protected override bool Attack()
        {
            
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                // The shot starts 34.5 units from the tower position on each axis.
                AddEffect(new WaterAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, TowerOwner));

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Projectile that spins and moves toward its target at speed 300 until the creep's circle
        /// contains its center, then switches from the flying actor to the hit actor.
        /// </summary>
        public class WaterAttack : Effect
        {
            Creep creep;
            bool reachedTarget;
            int TowerOwner;
            bool damageDealt = false;
            Vector2 hitPosition;


            public WaterAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;
                creep = Creep;
                reachedTarget = false;
            }

            void DealDamageAndShowHit()
            {
                DealDamage();
                actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }



            public override void Update(GameTime gameTime)
            {
                // A missing or dead target ends the effect at once, even mid-flight or before
                // damage, so no damage is dealt in that case.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    if (!reachedTarget)
                    {
                        actor1.Rotation += 2;
                        MoveTowardsPoint(creep.bCircle.position, 300, gameTime);
                        reachedTarget = creep.bCircle.CenterContains(position);

                        // Stores the hit point relative to the creep, so the hit animation is
                        // drawn at the same spot on the creep as it moves.
                        if(reachedTarget)
                        {
                            hitPosition = position - creep.Position;
                        }

                        actor1.Update(gameTime, position);
                    }
                    else
                    {
                        // Damage waits until the frame after arrival and is dealt only once,
                        // guarded by damageDealt.
                        if (!damageDealt)
                        {
                            damageDealt = true;
                            DealDamageAndShowHit();
                        }

                        actor2.Update(gameTime, hitPosition + creep.Position);
                        
                    }
                    base.Update(gameTime);
                }
            }

            /// <summary>
            /// When the hit animation finishes, the whole effect ends.
            /// </summary>
            protected override void Actor2Done()
            {
                done = true;
            }

            protected override void DealDamage()
            {
                creep.Attack(25f, ElementType.Water, TowerOwner);
            }
        }

        public class AttackActor : Actor
        {
            /// <summary>
            /// Shared by every AttackActor; set these before the first shot.
            /// </summary>
            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;

            public AttackActor(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true) { }
        }

        public class AttackActorHit : Actor
        {
            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;

            public AttackActorHit(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false) { }
        }
    }
}
