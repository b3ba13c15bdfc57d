/*
 * Third melee fire tier. Each attack shows two blades, both built from FireTowerMelee.AttackActor,
 * aimed at the newest creep in range. The main FireAttack deals 80 fire damage when its own
 * animation ends. It also owns a second blade, FireAttack2, which it updates, draws and ends
 * itself, because only the main effect is passed to AddEffect. The second blade carries no damage.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class FireTowerMelee1 : Tower
    {
        public static readonly int Price = 275;
        Creep creep;
        /// <summary>
        /// Cumulative value 275 + 150 + 100 = 525; the up upgrade costs FireTowerMelee2.Price, 475.
        /// </summary>
        public FireTowerMelee1(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Fire, 0.75f, 1f, Price, Price + FireTowerMelee.Price + FireTowerBase.Price, TowerTier.ThreeM, TowerOwner)
        {
            this.upUpgrade = true;
            this.upgradeCost = FireTowerMelee2.Price;
        }
        public override Tower Upgrade()
        {
            return new FireTowerMelee2(this.position, this.game, this.TowerOwner);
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
            private FireAttack2 secondBlade;
            private int TowerOwner;
            public FireAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new FireTowerMelee.AttackActor(position), null)
            {
                this.TowerOwner = TowerOwner;
                this.creep = Creep;
                // Starts at the same position; its rotation is overwritten every frame in Update.
                this.secondBlade = new FireAttack2(position, this.actor1.Rotation);
            }

            public override void Update(GameTime gameTime)
            {
                if (this.creep == null || this.creep.Dead)
                {
                    this.done = true;
                }
                if (!this.done)
                {

                    // After aiming, the main blade is turned 5 further and the second blade is set
                    // 10 behind it, so if RotateTowards sets the angle to a, the blades sit at a +
                    // 5 and a - 5.
                    this.actor1.RotateTowards(this.creep.bCircle.position);
                    this.actor1.Rotation += 5;
                    this.secondBlade.SetRotation(this.actor1.Rotation -10);
                    this.actor1.Update(gameTime);
                    this.secondBlade.Update(gameTime);
                    base.Update(gameTime);
                }
            }
            public override void Draw(SpriteBatch sb)
            {
                base.Draw(sb);
                secondBlade.Draw(sb);
            }
            /// <summary>
            /// Damage is applied first, then the second blade is closed, so both blades end on the
            /// same frame.
            /// </summary>
            protected override void Actor1Done()
            {
                DealDamage();
                secondBlade.SetDone();
                this.done = true;

            }
            protected override void DealDamage()
            {
                this.creep.Attack(80f, ElementType.Fire, this.TowerOwner);
            }
        }
        public class FireAttack2 : Effect
        {
            float angle;
            public FireAttack2(Vector2 position, float angle)
                : base(position, new FireTowerMelee.AttackActor(position), null)
            {
                this.angle = angle;
            }
            /// <summary>
            /// Lets the owning FireAttack steer this blade; FireAttack2 never aims itself.
            /// </summary>
            public void SetRotation(float rot)
            {
                this.actor1.Rotation = rot;
            }
            public void SetDone()
            {
                this.done = true;
            }

            public override void Update(GameTime gameTime)
            {
                if (!this.done)
                {

                    this.actor1.Update(gameTime);
                    base.Update(gameTime);
                }
            }
            protected override void Actor1Done()
            {
                this.done = true;

            }
            /// <summary>
            /// Left empty because this blade is visual only; all damage comes from the main
            /// FireAttack.
            /// </summary>
            protected override void DealDamage()
            {

            }
        }
    }
}
