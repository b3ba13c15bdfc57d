/*
 * Second melee fire tier. Each attack places a blade sprite at the tower that turns to follow the
 * newest creep in range and deals 40 fire damage when its animation finishes, with no travel. Its
 * only upgrade leads to FireTowerMelee1, and both upper melee tiers reuse this file's AttackActor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class FireTowerMelee : Tower
    {
        Creep creep;
        public static readonly int Price = 150;

        /// <summary>
        /// The cumulative value passed to Tower is 150 + 100 = 250, and only the single up upgrade
        /// is offered, costing 275.
        /// </summary>
        public FireTowerMelee(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Fire, 0.75f, 1f, Price, Price + FireTowerBase.Price, TowerTier.TwoM, TowerOwner)
        {
            this.upgradeCost = FireTowerMelee1.Price;
            this.upUpgrade = true;
        }
        public override Tower Upgrade()
        {
            return new FireTowerMelee1(this.position, this.game, this.TowerOwner);
        }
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
            private int TowerOwner;
            public FireAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), null)
            {
                this.TowerOwner = TowerOwner;
                this.creep = Creep;
            }

            public override void Update(GameTime gameTime)
            {
                if (this.creep == null || this.creep.Dead)
                {
                    this.done = true;
                }
                if (!this.done)
                {

                    // Re-aimed every frame so the blade tracks a moving creep until its animation
                    // ends.
                    this.actor1.RotateTowards(this.creep.bCircle.position);
                    this.actor1.Update(gameTime);
                    base.Update(gameTime);
                }
            }
            /// <summary>
            /// Damage lands only when the blade animation reports done; if the creep dies or is
            /// null first, the effect ends without dealing damage.
            /// </summary>
            protected override void Actor1Done()
            {
                this.done = true;
                DealDamage();
            }
            protected override void DealDamage()
            {
                this.creep.Attack(40f, ElementType.Fire, this.TowerOwner);
            }
        }
        public class AttackActor : Actor
        {

            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;
            public AttackActor(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
            {
                // Set after the base constructor, so it overrides the origin Actor set; every
                // blade built from this class, in all melee tiers, uses this pivot.
                this.origin = new Vector2(17, 100);
            }
        }
    }
}
