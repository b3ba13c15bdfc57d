/*
 * Second-tier range water tower that upgrades to the next range tier. Each attack fires a spinning
 * projectile at the newest creep in range, flying at speed 250. On the frame its center enters the
 * creep's circle, it deals damage and swaps to a hit animation turned toward the creep. The hit
 * animation then follows the creep at the same relative spot until it finishes, which ends the
 * effect; a dead target ends it sooner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;


namespace Orb_Tower_Defense
{
    public class WaterTowerRange : Tower
    {
        public static readonly int Price = 175;
    
        Creep creep;

        /// <summary>
        /// Sum of prices along the upgrade path: 175 + 100 = 275.
        /// </summary>
        public WaterTowerRange(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Water, 0.75f, 2, Price, Price + WaterTowerBase.Price, TowerTier.TwoR, TowerOwner)
        {
            // The next step's cost is read from WaterTowerRange1.Price.
            upgradeCost = WaterTowerRange1.Price;
            upUpgrade = true;
        }

        public override Tower Upgrade()
        {
            return new WaterTowerRange1(position, game, TowerOwner);
        }

        protected override bool Attack()
        {
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                AddEffect(new WaterAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, TowerOwner));
                return true;
            }
            else
            {
                return false;
            }
        }


        public class WaterAttack : Effect
        {
            Creep creep;
            int TowerOwner;

            public WaterAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.creep = Creep;
                this.TowerOwner = TowerOwner;
            }


            Vector2 hitPosition;
            bool reachedTarget;

            public override void Update(GameTime gameTime)
            {
                // A target that dies before arrival means no damage; after arrival, the damage has
                // already been dealt.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    if (!reachedTarget)
                    {

                        // Arrival is tested before moving, so it uses where the projectile ended
                        // up last frame. Damage is dealt in the same frame as arrival, unlike the
                        // base tower's projectile.
                        if (creep.bCircle.CenterContains(position))
                        {
                            actor1.Done = true;
                            DealDamage();

                            reachedTarget = true;
                            drawUpdateActor1 = false;
                            drawUpdateActor2 = true;
                            // The hit actor starts where the projectile stopped and faces the
                            // creep's center.
                            actor2.Position = position;
                            actor2.RotateTowards(creep.bCircle.position);
                            
                            // The offset from the creep is kept so the hit animation rides along
                            // with it.
                            hitPosition = position - creep.Position;

                           

                        }
                        else
                        {
                            // Not there yet: move, spin by 2 each frame, and draw the projectile
                            // at its new position.
                            MoveTowardsPoint(creep.bCircle.position, 250, gameTime);
                            actor1.Rotation += 2;

                            actor1.Update(gameTime, position);
                        }
                    }
                    else
                    {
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
                creep.Attack(70, ElementType.Water, TowerOwner);
            }
        }

        public class AttackActor : Actor
        {
            /// <summary>
            /// Sprite settings shared by every projectile; set these before the first shot.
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
