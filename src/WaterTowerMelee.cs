/*
 * Second-tier melee water tower, reached from the base tower and able to upgrade once more. Each
 * attack targets the newest creep in range and spawns a strike effect with a single animation.
 * That animation stays a quarter of the way from the effect position toward the creep, turned to
 * face it. Damage lands once, when the animation is half done, and the effect ends with the
 * animation or as soon as the target dies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Orb_Tower_Defense
{
    public class WaterTowerMelee : Tower
    {
        public static readonly int Price = 150;
        Creep creep;

        /// <summary>
        /// The seventh argument is the sum of prices along the upgrade path: 150 + 100 = 250.
        /// </summary>
        public WaterTowerMelee(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Water, 0.75f, 1, Price, Price + WaterTowerBase.Price, TowerTier.TwoM, TowerOwner)
        {
            upUpgrade = true;

            upgradeCost = WaterTowerMelee1.Price;
        }

        public override Tower Upgrade()
        {
            return new WaterTowerMelee1(position, game, TowerOwner);
        }

        protected override bool Attack()
        {
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                // Uses the same 34.5 offset from the tower position as the other water towers.
                AddEffect(new WaterAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, TowerOwner));
               

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Strike effect with no hit actor, hence the null second actor.
        /// </summary>
        public class WaterAttack : Effect
        {
            Creep creep;
            int TowerOwner;

            public WaterAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), null)
            {
                this.TowerOwner = TowerOwner;
                creep = Creep;
                actor1.RotateTowards(creep.bCircle.position);
                // Places the strike a quarter of the way from the effect position to the creep,
                // plus 4 on each axis. From (100,100) toward a creep at (180,140), it sits at
                // (124,114).
                actor1.Position = new Vector2(position.X + ((creep.bCircle.position.X - position.X) / 4) + 4, position.Y + ((creep.bCircle.position.Y - position.Y) / 4) + 4);
            }

            bool damageDealt = false;

            public override void Update(GameTime gameTime)
            {
                // If the creep dies before the halfway point, the effect stops without dealing
                // damage.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    // Repeated every frame so the strike keeps facing and following a moving
                    // creep.
                    actor1.RotateTowards(creep.bCircle.position);
                    actor1.Position = new Vector2(position.X + ((creep.bCircle.position.X - position.X) / 4) + 4, position.Y + ((creep.bCircle.position.Y - position.Y) / 4) + 4);
                    
                    // damageDealt keeps damage to one hit per strike, even though PercentageDone
                    // stays at or above 0.5 for the rest of it.
                    if (!damageDealt && actor1.PercentageDone >= 0.5)
                    {
                        DealDamage();
                        damageDealt = true;
                    }
                    
                    actor1.Update(gameTime);
                    base.Update(gameTime);
                }
            }

            /// <summary>
            /// When the animation finishes, the effect ends and is no longer drawn.
            /// </summary>
            protected override void Actor1Done()
            {
                done = true;
                drawUpdateActor1 = false;
            }

            protected override void DealDamage()
            {
                creep.Attack(40, ElementType.Water, TowerOwner);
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
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false) { }
        }
    }
}
