/*
 * Top range-tier electric tower that splits its shot when its target changes. Attack remembers the
 * last creep it fired at in oldCreep; on a target change with the old creep still alive and in
 * range, it fires two beams at 125 damage each, otherwise one beam at 250. Each beam reuses
 * ElectricTowerRange1's long and short actors, chooses between them by distance like the lower
 * tiers, and deals its damage when the long beam's animation ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class ElectricTowerRange2 : Tower
    {
		public static readonly int Price = 550;
		/// <summary>
		/// oldCreep starts null, so the first shot is always a single 250-damage beam.
		/// </summary>
		private Creep creep, oldCreep;
		
		public ElectricTowerRange2(Vector2 position, Game game, int TowerOwner)
			: base(game, position, ElementType.Electric, 4f/4f, 2.5f, Price, Price + ElectricTowerRange1.Price + 
            ElectricTowerRange.Price + ElectricTowerBase.Price, TowerTier.FourR, TowerOwner)
		{
		}

		protected override bool Attack()
		{
			if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
			{
				// When the newest creep in range changes, both the new and the old target are hit
				// at the half rate, as long as the old one is alive and still in range.
				if (oldCreep != null && oldCreep != creep && !oldCreep.Dead && oldCreep.bCircle.Intersection(circle))
				{
					AddEffect(new LightningAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, false, TowerOwner));
                    AddEffect(new LightningAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), oldCreep, false, TowerOwner));
				}
				else
				{
					AddEffect(new LightningAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, true, TowerOwner));
				}
				// Example: A is hit alone for 250; next shot B is newest while A lives in range,
				// so A and B get 125 each; if B is still newest next time, it gets 250 alone.
				oldCreep = creep;
				return true;
			}
			return false;
		}

        public class LightningAttack : Effect
		{
			Creep creep;
			bool useActor1 = true;
			bool onlyOne;
            int TowerOwner;
			
			public LightningAttack(Vector2 position, Creep Creep, bool onlyOne, int TowerOwner)
				: base(position, new ElectricTowerRange1.AttackActor(position), new ElectricTowerRange1.SmallerAttackActor(position))
			{
				this.TowerOwner = TowerOwner;
				creep = Creep;
				this.onlyOne = onlyOne;
			}

			public override void Update(GameTime gameTime)
			{
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    useActor1 = (Vector2.Distance(position, creep.bCircle.position) >= 100);
                    if (useActor1)
                    {
                        actor1.RotateTowards(creep.bCircle.position);
                        actor1.ScaleBeam(creep.bCircle.position);
                    }
                    else
                    {
                        actor2.RotateTowards(creep.bCircle.position);
                        actor2.ScaleBeam(creep.bCircle.position);
                    }
                    actor2.Update(gameTime);
                    actor1.Update(gameTime);

                    base.Update(gameTime);
                }
			}

			protected override void Actor1Done()
			{
				done = true;
				DealDamage();
			}

			protected override void DealDamage()
			{
                // onlyOne false means a split shot at 125; true means 250.
                creep.Attack(onlyOne == false ? 125 : 250, ElementType.Electric, TowerOwner);
			}

			public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch sb)
			{
				if (useActor1)
					actor1.Draw(sb);
				else
					actor2.Draw(sb);
			}
		}
    }
}
