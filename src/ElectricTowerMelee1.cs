/*
 * Third melee-tier electric tower, built by ElectricTowerMelee.Upgrade: the same stretched beam as
 * the tier below, now drawn with ElectricTowerRange1.SmallerAttackActor and dealing 100 electric
 * damage when the beam animation ends. Its second cost argument sums its own Price with the lower
 * melee tier and the base tower, and Upgrade returns ElectricTowerMelee2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class ElectricTowerMelee1 : Tower
    {
		public static readonly int Price = 300;
		private Creep creep;
		
		public ElectricTowerMelee1(Vector2 position, Game game, int TowerOwner)
        : base(game, position, ElementType.Electric, 3f/4f, 1, Price, Price + ElectricTowerMelee.Price + ElectricTowerBase.Price, TowerTier.ThreeM, TowerOwner)
		{
			upUpgrade = true;
            upgradeCost = ElectricTowerMelee2.Price;
		}

		public override Tower Upgrade()
		{
			return new ElectricTowerMelee2(position, game, TowerOwner);
		}

		protected override bool Attack()
		{
			if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
			{
				AddEffect(new LightningAttack(
					new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, TowerOwner));
				return true;
			}
			return false;
		}

		public class LightningAttack : Effect
		{
			private Creep creep;
			private int TowerOwner;
			
			public LightningAttack(Vector2 position, Creep Creep, int TowerOwner)
				: base(position, new ElectricTowerRange1.SmallerAttackActor(position), null)
			{
				this.TowerOwner = TowerOwner;
				creep = Creep;
			}

			public override void Update(GameTime gameTime)
			{
                // Stops the effect without damage if the target is gone; otherwise the beam keeps
                // tracking the creep as it moves.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    actor1.RotateTowards(creep.bCircle.position);
                    actor1.ScaleBeam(creep.bCircle.position);
                    actor1.Update(gameTime);

                    base.Update(gameTime);
                }
			}

			protected override void Actor1Done()
			{
				done = true;
				// done is set before DealDamage, but the damage still lands in this same call.
				DealDamage();
			}

			protected override void DealDamage()
			{
                creep.Attack(100, ElementType.Electric, TowerOwner);
			}
		}
    }
}
