/*
 * Third ranged fire tier. Each attack sends a non-spinning projectile at the newest creep in
 * range; on arrival it deals 125 fire damage once and plays a hit animation offset from the creep.
 * Its actor classes and their static animation settings are also used by FireTowerRange2's
 * projectile. The upgrade leads to FireTowerRange2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class FireTowerRange1 : Tower
    {
        public static readonly int Price = 300;
        Creep creep;

        /// <summary>
        /// Cumulative value 300 + 175 + 100 = 575; the up upgrade costs 525.
        /// </summary>
        public FireTowerRange1(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Fire, 1f, 2f, Price, Price + FireTowerRange.Price + FireTowerBase.Price, TowerTier.ThreeR, TowerOwner)
        {
            this.upgradeCost = FireTowerRange2.Price;
            this.upUpgrade = true;
        }
        public override Tower Upgrade()
        {
            return new FireTowerRange2(this.position, this.game, this.TowerOwner);
        }
        protected override bool Attack()
        {
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                this.AddEffect(new FireAttack(new Vector2(this.position.X + 34.5f, this.position.Y + 34.5f), creep, TowerOwner));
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
            public FireAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;
                this.creep = Creep;
                this.reachedTarget = false;
            }

            /// <summary>
            /// Hides actor1 and switches drawing to actor2 as the damage lands, so only the hit
            /// animation shows after impact.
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
                if (this.creep == null || this.creep.Dead)
                {
                    this.done = true;
                }
                if (!this.done)
                {
                    if (!this.reachedTarget)
                    {
                        // Re-aims at the creep's current circle position each frame, so the
                        // projectile homes in on a moving target.
                        MoveTowardsPoint(this.creep.bCircle.position, 300, gameTime);
                        this.reachedTarget = this.creep.bCircle.CenterContains(this.position);
                        if (this.reachedTarget)
                        {
                            // Stored relative to the creep, e.g. arriving at (60,80) on a creep at
                            // (50,75) stores (10,5).
                            this.hitPosition = this.position - this.creep.Position;
                        }
                        this.actor1.Update(gameTime, this.position);
                    }
                    else
                    {
                        // Ensures the 125 damage is applied once, on the first frame after
                        // arrival.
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
            /// Ends the effect when the hit animation finishes; a dead target ends it earlier.
            /// </summary>
            protected override void Actor2Done()
            {
                this.done = true;
            }
            protected override void DealDamage()
            {
                this.creep.Attack(125f, ElementType.Fire, this.TowerOwner);
            }
        }
        public class AttackActor : Actor
        {

            /// <summary>
            /// These statics are shared with FireTowerRange2.FireAttack, which builds this actor
            /// too, so setting them changes both towers' projectiles.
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
        public class AttackActorHit : Actor
        {

            /// <summary>
            /// Likewise shared with FireTowerRange2's hit animation.
            /// </summary>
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
