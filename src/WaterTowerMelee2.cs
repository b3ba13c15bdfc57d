/*
 * Last melee water tower, with no further upgrade. Its attack still needs a creep in range to
 * fire. The effect then plays a fixed animation near the tower and, halfway through, damages every
 * creep within 109.5 of the effect's position rather than just the target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Orb_Tower_Defense
{
    public class WaterTowerMelee2 : Tower
    {
        public static readonly int Price = 475;
        Creep creep;

        /// <summary>
        /// Sum of prices along the upgrade path: 475 + 275 + 150 + 100 = 1000. No upgrade flags are
        /// set.
        /// </summary>
        public WaterTowerMelee2(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Water, 1.1f, 1, Price, Price + WaterTowerMelee1.Price + WaterTowerMelee.Price + WaterTowerBase.Price, TowerTier.FourM, TowerOwner)
        {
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

            /// <summary>
            /// The animation is drawn 2 units right of and below the effect position.
            /// </summary>
            public WaterAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position + new Vector2(2,2)), null)
            {
                this.TowerOwner = TowerOwner;
                creep = Creep;
            }

            bool damageDealt = false;

            public override void Update(GameTime gameTime)
            {
                // There is no target check here: once started, the animation and its area hit go
                // ahead even if the creep that triggered them is gone.
                if (!done)
                {
                    if (!damageDealt && actor1.PercentageDone >= 0.5)
                    {
                        DealDamage();
                        damageDealt = true;
                    }

                    actor1.Update(gameTime);
                    base.Update(gameTime);
                }
            }

            protected override void Actor1Done()
            {
                done = true;
                drawUpdateActor1 = false;
            }

            /// <summary>
            /// The damage area is centered on the effect's position, and each creep inside takes 95
            /// water damage. The creeps come from Game1.game's current round, not through the
            /// tower's game field.
            /// </summary>
            protected override void DealDamage()
            {
                BoundingCircle DamageCircle = new BoundingCircle(position, 109.5f);

                foreach (Creep creep in Game1.game.currentRound.GetCreepsInCircle(DamageCircle))
                {
                    creep.Attack(95, ElementType.Water, TowerOwner);
                }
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
