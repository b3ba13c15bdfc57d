/*
 * Implements the entry fire tower. Each attack launches a spinning projectile at the newest creep
 * in the tower's circle. The projectile flies until it reaches the creep, deals 25 fire damage
 * once, then plays a hit animation pinned to that creep. Two upgrades are offered, each returning
 * a new tower with the same position, game and owner. The projectile is a nested Effect passed to
 * AddEffect and drives two Actors, whose shared animation settings live in static fields that must
 * be filled before any attack is created.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class FireTowerBase : Tower
    {
        /// <summary>
        /// Read by this constructor and by every higher fire tier, which adds it into the
        /// cumulative value it passes to Tower, e.g. 175 + 100 for the second ranged tier.
        /// </summary>
        public static readonly int Price = 100;
        Creep creep;

        /// <summary>
        /// Both upgrade paths are enabled here, with costs taken from the next tiers' Price fields:
        /// 175 for range and 150 for melee.
        /// </summary>
        public FireTowerBase(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Fire, 1.25f, 1, Price, Price, TowerTier.One, TowerOwner)
        {
            this.upgrade1Cost = FireTowerRange.Price;
            this.rangeUpgrade = true;
            this.upgrade2Cost = FireTowerMelee.Price;
            this.meleeUpgrade = true;
        }
        public override Tower UpgradeRange()
        {
            return new FireTowerRange(this.position, this.game, this.TowerOwner);
        }
        public override Tower UpgradeMelee()
        {
            return new FireTowerMelee(this.position, this.game, this.TowerOwner);
        }
        /// <summary>
        /// Returns true only when a target was found and a projectile added; the projectile starts
        /// 34.5 past position on each axis.
        /// </summary>
        protected override bool Attack()
        {
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                this.AddEffect(new FireAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, TowerOwner));
                return true;
            }
            return false;
        }

        public class FireAttack : Effect
        {
            private Creep creep;
            private bool reachedTarget;
            private int TowerOwner;
            private bool damageDealt;
            private Vector2 hitPosition;
            /// <summary>
            /// actor1 is the flying sprite and actor2 the hit animation shown after arrival.
            /// </summary>
            public FireAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;
                this.creep = Creep;
                this.reachedTarget = false;
            }

            /// <summary>
            /// Marks actor1 done and swaps drawing to actor2 in the same step as the damage, so the
            /// flying sprite never shows after impact.
            /// </summary>
            private void DealDamageAndShowHit()
            {
                DealDamage();
                this.actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }

            public override void Update(GameTime gameTime)
            {
                // A null or dead target ends the effect at any stage, so if this hit kills the
                // creep, the hit animation stops on the next frame.
                if (this.creep == null || this.creep.Dead)
                {
                    this.done = true;
                }
                if (!this.done)
                {
                    if (!this.reachedTarget)
                    {
                        MoveTowardsPoint(this.creep.bCircle.position, 300, gameTime);
                        this.reachedTarget = this.creep.bCircle.CenterContains(this.position);
                        // The spin is added per frame, not scaled by elapsed time.
                        this.actor1.Rotation += 2f;
                        if (this.reachedTarget)
                        {
                            // The hit point is stored relative to the creep so the hit animation
                            // moves with it; arriving at (110,50) on a creep at (100,40) stores
                            // (10,10).
                            this.hitPosition = this.position - this.creep.Position;
                        }
                        this.actor1.Update(gameTime, this.position);
                    }
                    else
                    {
                        // damageDealt makes sure damage is applied exactly once, even though this
                        // branch runs every frame after arrival.
                        if (!this.damageDealt)
                        {
                            this.damageDealt = true;
                            this.DealDamageAndShowHit();
                        }
                        this.actor2.Update(gameTime, this.hitPosition + this.creep.Position);
                    }
                    base.Update(gameTime);
                }
            }
            /// <summary>
            /// Ties the effect's lifetime to the hit animation finishing rather than to the
            /// projectile's arrival.
            /// </summary>
            protected override void Actor2Done()
            {
                this.done = true;
            }
            protected override void DealDamage()
            {
                this.creep.Attack(25f, ElementType.Fire, this.TowerOwner);
            }
        }
        public class AttackActor : Actor
        {

            /// <summary>
            /// Static and shared by every instance; the constructor passes them straight to Actor,
            /// so they must be set beforehand.
            /// </summary>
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
        /// <summary>
        /// Same shape as AttackActor, differing only in the final flag given to Actor.
        /// </summary>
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
