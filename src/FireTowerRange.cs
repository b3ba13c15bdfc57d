/*
 * Second ranged fire tier. As with the entry tier, each attack launches a projectile at the newest
 * creep in range; it flies to the creep, deals 70 fire damage once, then plays a hit animation
 * that follows the creep. The projectile spins by 15 per frame and uses this file's own actor
 * classes with static animation settings. Its only upgrade produces FireTowerRange1 at the same
 * position and owner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Second ranged tier. Its total value is its Price plus FireTowerBase.Price, 175 + 100 = 275.
    /// </summary>
    public class FireTowerRange : Tower
    {
        public static readonly int Price = 175;
        Creep creep;

        /// <summary>
        /// Upgrade cost comes from FireTowerRange1.Price, 300, and only the up path is enabled.
        /// </summary>
        public FireTowerRange(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Fire, 1f, 2f, Price, Price + FireTowerBase.Price, TowerTier.TwoR, TowerOwner)
        {
            this.upgradeCost = FireTowerRange1.Price;
            this.upUpgrade = true;
        }
        public override Tower Upgrade()
        {
            return new FireTowerRange1(this.position, this.game, this.TowerOwner);
        }
        /// <summary>
        /// Returns false without spawning anything when FindNewestCreep finds no creep in the
        /// circle.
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
            public FireAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;
                this.creep = Creep;
                this.reachedTarget = false;
            }

            private void DealDamageAndShowHit()
            {
                DealDamage();
                this.actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }

            public override void Update(GameTime gameTime)
            {
                // Checked before every step, so a target that dies mid-flight or during the hit
                // animation ends the effect.
                if (this.creep == null || this.creep.Dead)
                {
                    this.done = true;
                }
                if (!this.done)
                {
                    if (!this.reachedTarget)
                    {
                        MoveTowardsPoint(this.creep.bCircle.position, 300, gameTime);
                        // Arrival is tested after moving, so the frame that reaches the creep also
                        // records hitPosition; damage follows on the next frame.
                        this.reachedTarget = this.creep.bCircle.CenterContains(this.position);
                        if (this.reachedTarget)
                        {
                            this.hitPosition = this.position - this.creep.Position;
                        }
                        this.actor1.Rotation += 15f;


                        this.actor1.Update(gameTime, this.position);
                    }
                    else
                    {
                        // Guards DealDamage so the 70 damage lands only on the first frame after
                        // arrival.
                        if (!this.damageDealt)
                        {
                            this.damageDealt = true;
                            this.DealDamageAndShowHit();
                        }
                        // Because hitPosition is relative, the hit animation is drawn at the
                        // creep's current position plus the stored offset.
                        this.actor2.Update(gameTime, this.hitPosition + this.creep.Position);
                    }
                    base.Update(gameTime);
                }
            }
            /// <summary>
            /// The effect lasts until the hit animation finishes, or less if the creep dies.
            /// </summary>
            protected override void Actor2Done()
            {
                this.done = true;
            }
            protected override void DealDamage()
            {
                this.creep.Attack(70f, ElementType.Fire, this.TowerOwner);
            }
        }
        public class AttackActor : Actor
        {

            /// <summary>
            /// Shared by all instances and read in the constructor, so they must be set before the
            /// first attack.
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
