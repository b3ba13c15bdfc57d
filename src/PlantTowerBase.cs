/*
 * First-tier plant tower that can branch into the ranged line or a melee line. Each Attack targets
 * the newest creep in the tower circle and adds a projectile that spins as it flies at 300 units
 * per second. It deals 25 damage once within half the creep radius, then plays a hit animation
 * that follows the creep and ends the effect.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class PlantTowerBase : Tower
    {
        public static readonly int Price = 100;

        private Creep creep;

        /// <summary>
        /// Price and chain total are both 100, since no tier comes before this one.
        /// </summary>
        public PlantTowerBase(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Plant, 1.25f, 1f, Price, Price, TowerTier.One, TowerOwner)
        {
            // upgrade1Cost goes with UpgradeRange at 175, and upgrade2Cost goes with UpgradeMelee.
            upgrade1Cost = PlantTowerRange.Price;
            upgrade2Cost = PlantTowerMelee.Price;

            rangeUpgrade = meleeUpgrade = true;
        }

        /// <summary>
        /// Returns a new tower at the same position and owner rather than changing this one.
        /// </summary>
        public override Tower UpgradeRange()
        {
            return new PlantTowerRange(position, this.game, TowerOwner);
        }

        public override Tower UpgradeMelee()
        {
            return new PlantTowerMelee(position, this.game, TowerOwner);
        }

        protected override bool Attack()
        {
            //Target the newest creep in range and launch an attack from the tower's center
            creep = game.currentRound.FindNewestCreep(circle);
            if (creep != null)
            {
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), this.creep, TowerOwner));
                return true;
            }

            return false;
        }
        public class PlantAttack : Effect
        {
            Creep creep;
            bool reachedTarget;
            int TowerOwner;

            public PlantAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;

                creep = Creep;
                reachedTarget = false;
            }

            bool damageDealt;
            Vector2 hitPosition;

            void DealDamageAndShowHit()
            {
                DealDamage();

                actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }

            public override void Update(GameTime gameTime)
            {
                // A missing or dead target ends the effect at once, whether in flight or during
                // the hit animation.
                if (creep == null || creep.Dead)
                    done = true;

                if (!done)
                {
                    //If it hasn't reached the target yet, move toward it
                    if (!reachedTarget)
                    {
                        MoveTowardsPoint(creep.bCircle.position, 300,
                            gameTime);

                        // Spin here is 2 per update, far slower than the second tier's 50.
                        actor1.Rotation += 2;

                        reachedTarget = (creep.bCircle.CenterContains(position));

                        if (reachedTarget)
                        {
                            // Offset from the creep to the hit point, reused on later frames to
                            // place the hit animation on the moving creep.
                            hitPosition = position - creep.Position;
                        }

                        actor1.Update(gameTime, position);
                    }
                    else
                    {
                        if (!damageDealt)
                        {
                            // Set before damage is dealt, so the hit is applied exactly once.
                            damageDealt = true;
                            DealDamageAndShowHit();
                        }

                        actor2.Update(gameTime, new Vector2(hitPosition.X + creep.Position.X,
                            hitPosition.Y + creep.Position.Y));
                    }

                    base.Update(gameTime);
                }
            }

            protected override void Actor2Done()
            {
                done = true;
            }

            protected override void DealDamage()
            {
                creep.Attack(25f, ElementType.Plant, TowerOwner);
            }
        }

        /// <summary>
        /// Static data is read at construction, so it must be assigned before this tower first
        /// attacks.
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
            {
            }
        }

        public class AttackActorHit : Actor
        {
            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;

            public AttackActorHit(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
            {
            }
        }
    }
}
