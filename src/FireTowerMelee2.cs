/*
 * Top melee fire tier, with no further upgrade. Each attack targets both the newest and the oldest
 * creep in range with blades built from FireTowerMelee.AttackActor. Two different targets get 100
 * fire damage each, from two spawn points. A lone target gets one blade dealing 200, so the total
 * per attack stays 200.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class FireTowerMelee2 : Tower
    {
        public static readonly int Price = 475;
        Creep creep;
        Creep creep2;
        /// <summary>
        /// Cumulative value 475 + 275 + 150 + 100 = 1000; no upgrade flags are set.
        /// </summary>
        public FireTowerMelee2(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Fire, 0.75f, 1f, Price, Price + FireTowerMelee1.Price + FireTowerMelee.Price + FireTowerBase.Price, TowerTier.FourM, TowerOwner)
        {

        }

        protected override bool Attack()
        {
            if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
            {
                creep2 = game.currentRound.FindOldestCreep(circle);
                // Equal references mean one creep is both newest and oldest, for example when it
                // is the only creep in the circle.
                if (creep != creep2)
                {
                    

                    this.AddEffect(new FireAttack(new Vector2(position.X + 38f, position.Y + 30f), creep, false, TowerOwner));
                    this.AddEffect(new FireAttack(new Vector2(position.X + 30f, position.Y + 38f), creep2,false, TowerOwner));
                }
                else
                {
                    this.AddEffect(new FireAttack(new Vector2(position.X + 38f, position.Y + 30f), creep, true, TowerOwner));
                }
                return true;
            }
            return false;
        }

        public class FireAttack : Effect
        {
            private Creep creep;
            private bool onlyOne;
            private int TowerOwner;
            public FireAttack(Vector2 position, Creep Creep, bool onlyOne, int TowerOwner)
                : base(position, new FireTowerMelee.AttackActor(position), null)
            {
                this.TowerOwner = TowerOwner;
                this.creep = Creep;
                this.onlyOne = onlyOne;
            }

            public override void Update(GameTime gameTime)
            {
                // A null or dead target ends the blade at once, with no damage.
                if (this.creep == null || this.creep.Dead)
                {
                    this.done = true;
                }
                if (!this.done)
                {

                    this.actor1.RotateTowards(this.creep.bCircle.position);
                    this.actor1.Update(gameTime);
                    base.Update(gameTime);
                }
            }
            protected override void Actor1Done()
            {
                this.done = true;
                DealDamage();
            }
            protected override void DealDamage()
            {
                // onlyOne doubles the damage when a single blade covers the whole attack.
                this.creep.Attack((onlyOne ? 200 : 100), ElementType.Fire, this.TowerOwner);
            }
        }
    }
}
