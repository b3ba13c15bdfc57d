/*
 * Third-tier melee water tower that upgrades to the last melee tier; compared with the second
 * tier, it lands its damage later in the animation and deals more of it. Each attack places a
 * strike animation a quarter of the way toward the newest creep in range and keeps it aimed at and
 * placed on that creep every frame. Damage is dealt once, when three quarters of the animation has
 * played. The effect ends when the animation finishes or the creep dies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Orb_Tower_Defense
{
    public class WaterTowerMelee1 : Tower
    {
        public static readonly int Price = 275;
        Creep creep;

        /// <summary>
        /// Sum of prices along the upgrade path: 275 + 150 + 100 = 525.
        /// </summary>
        public WaterTowerMelee1(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Water, 0.75f, 1, Price, Price + WaterTowerMelee.Price + WaterTowerBase.Price, TowerTier.ThreeM, TowerOwner)
        {
            upUpgrade = true;

            upgradeCost = WaterTowerMelee2.Price;
        }

        public override Tower Upgrade()
        {
            return new WaterTowerMelee2(position, game, TowerOwner);
        }

        protected override bool Attack()
        {

            // Returns false and spawns nothing when no creep is in the circle.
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
                : base(position, new AttackActor(position), null)
            {
                this.TowerOwner = TowerOwner;
                creep = Creep;
                actor1.RotateTowards(creep.bCircle.position);
                // Quarter-way placement plus 4 on each axis; for example, an effect at (100,100)
                // and a creep at (140,100) give (114,104).
                actor1.Position = new Vector2(position.X + ((creep.bCircle.position.X - position.X) / 4) + 4, position.Y + ((creep.bCircle.position.Y - position.Y) / 4) + 4);
            }

            bool damageDealt = false;

            public override void Update(GameTime gameTime)
            {
                // If the target dies before three quarters of the animation, this strike deals no
                // damage at all.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    actor1.RotateTowards(creep.bCircle.position);
                    actor1.Position = new Vector2(position.X + ((creep.bCircle.position.X - position.X) / 4) + 4, position.Y + ((creep.bCircle.position.Y - position.Y) / 4) + 4);
                    
                    // Checked before actor1.Update, so damage uses the progress reached by the
                    // previous frame.
                    if (!damageDealt && actor1.PercentageDone >= 0.75)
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
            /// 80 water damage, passed along with the owning player's TowerOwner.
            /// </summary>
            protected override void DealDamage()
            {
                creep.Attack(80, ElementType.Water, TowerOwner);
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
