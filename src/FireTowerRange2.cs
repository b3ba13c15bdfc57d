/*
 * Top ranged fire tier, with no further upgrade. Its attacks send a spinning projectile at the
 * newest creep in range for 150 fire damage, using FireTowerRange1's actors. Separately, Update
 * fires a burn every 2500 ms while game.ui.HasStarted is true. The burn's projectile flies to a
 * random offset around the tower and leaves an area that hits every creep within radius 20 five
 * times, 25 damage each, at 500 ms intervals. The tower keeps a single BurnAttack, updates it
 * itself and draws it only through DrawBurn, not through AddEffect.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class FireTowerRange2 : Tower
    {
        public static readonly int Price = 525;
        Creep creep;
        public int time;
        public BurnAttack burn;
        /// <summary>
        /// Cumulative value 525 + 300 + 175 + 100 = 1100.
        /// </summary>
        public FireTowerRange2(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Fire, 1f, 2.5f, Price, Price + FireTowerRange1.Price + FireTowerRange.Price + FireTowerBase.Price, TowerTier.FourR, TowerOwner)
        {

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
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // time is kept per tower and keeps counting before the start, so a burn can fire on
            // the first started frame; at about 16 ms per frame, 2500 is reached after about 157
            // frames.
            time += gameTime.ElapsedGameTime.Milliseconds;
            if (game.ui.HasStarted)
            {
                if (time >= 2500)
                {
                    HasBurn = true;
                    // Next(0, 8) yields an integer from 0 to 7, cast to
                    // PlantTowerMelee2.Directions and used as the key into
                    // PlantTowerMelee2.PlantAttack.movements, whose offset is added to the spawn
                    // point.
                    var direction = (PlantTowerMelee2.Directions)game.random.Next(0, 8);

                    // Assigning replaces any earlier burn, finished or not, so at most one burn
                    // per tower is updated and drawn.
                    burn = new BurnAttack(new Vector2(this.position.X + 34.5f, this.position.Y + 34.5f), PlantTowerMelee2.PlantAttack.movements[direction] + new Vector2(this.position.X + 34.5f, this.position.Y + 34.5f), this.TowerOwner);
                    time = 0;
                }
            }
            // Called every frame, even after the burn is done; BurnAttack.Update does nothing once
            // done is set.
            if (burn != null)
                this.burn.Update(gameTime);
        }
        /// <summary>
        /// Separate from Draw, so the burn appears only when a caller invokes this; it is skipped
        /// once Done.
        /// </summary>
        public void DrawBurn(SpriteBatch sb)
        {
            if (burn != null && !this.burn.Done)
                this.burn.Draw(sb);
        }
        public override void Draw(SpriteBatch sb, bool building)
        {
            base.Draw(sb, building);
        }

        public class FireAttack : Effect
        {
            private Creep creep;
            private bool reachedTarget;
            private int TowerOwner;
            private bool damageDealt;
            private Vector2 hitPosition;
            public FireAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new FireTowerRange1.AttackActor(position), new FireTowerRange1.AttackActorHit(position))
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
                        if (this.reachedTarget)
                        {
                            this.hitPosition = this.position - this.creep.Position;
                        }
                        this.actor1.Rotation += 13f;
                        this.actor1.Update(gameTime, this.position);
                    }
                    else
                    {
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
            /// Unlike the lower tiers, finishing the hit animation only stops drawing actor2; this
            /// method does not set done, so the effect ends through the null-or-dead check in
            /// Update.
            /// </summary>
            protected override void Actor2Done()
            {
                this.drawUpdateActor2 = false;
            }
            protected override void DealDamage()
            {
                this.creep.Attack(150f, ElementType.Fire, this.TowerOwner);
            }
            public override void Draw(SpriteBatch sb)
            {
                base.Draw(sb);
            }
        }

        public class BurnAttack : Effect
        {
            /// <summary>
            /// The damage area has radius 20 around the target point and is fixed at construction.
            /// </summary>
            private BoundingCircle circle;
            

            /// <summary>
            /// numOftimes counts damage ticks; time counts milliseconds since the last tick.
            /// </summary>
            private int numOftimes;
            private int time;
            private bool hit;
            private int TowerOwner;
            public BurnAttack(Vector2 position, Vector2 target, int TowerOwner)
                : base(position, new BurnActorAttack(position), new BurnActor(target))
            {
                this.TowerOwner = TowerOwner;
                this.circle = new BoundingCircle(target, 20);

            }

            public override void Update(GameTime gameTime)
            {
                // Reads the static Game1.game instead of a passed-in game, and ends the burn at
                // any stage while HasStarted is false.
                if (!Game1.game.ui.HasStarted)
                {
                    this.done = true;
                }
                if (!this.done)
                {
                    
                    
                    if (!this.hit)
                    {
                        
                        MoveTowardsPoint(this.circle.position, 200, gameTime);
                        // Impact happens when the projectile enters the target circle, not at its
                        // exact centre; drawing then swaps to the ground actor placed at the
                        // target.
                        if (this.circle.Contains(this.position))
                        {
                            this.hit = true;
                            this.actor1.Done = true;
                            drawUpdateActor1 = false;
                            drawUpdateActor2 = true;
                        }
                        this.actor1.Rotation += 15f;
                        this.actor1.Update(gameTime, this.position);
                    }
                    else
                    {

                        // With 16 ms frames, the first tick comes after 32 frames (512 ms);
                        // resetting to 0 drops the extra 12 ms.
                        this.time += gameTime.ElapsedGameTime.Milliseconds;
                        if (time >= 500)
                        {
                            this.numOftimes++;
                            DealDamage();
                            this.time = 0;
                        }
                        // The burn ends after the fifth tick, so a creep that stays in the circle
                        // takes 5 × 25 = 125 damage.
                        if (this.numOftimes == 5)
                        {
                            this.done = true;
                            this.drawUpdateActor2 = false;
                        }
                        this.actor2.Update(gameTime);
                    }
                    base.Update(gameTime);
                }
            }
            protected override void DealDamage()
            {
                // The set of creeps is taken fresh at each tick, so creeps entering or leaving the
                // circle between ticks are hit only on the ticks they are inside.
                foreach (Creep creep in Game1.game.currentRound.GetCreepsInCircle(circle))
                {
                    creep.Attack(25, ElementType.Fire, TowerOwner);
                }
            }
        }
        /// <summary>
        /// The ground animation, placed at the target point; it is updated without a new position.
        /// </summary>
        public class BurnActor : Actor
        {

            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;
            public BurnActor(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
            {

            }
        }
        public class BurnActorAttack : Actor
        {

            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;
            public BurnActorAttack(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
            {

            }
        }
    }
}
