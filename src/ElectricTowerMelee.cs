/*
 * Second melee-tier electric tower: each Attack adds a beam from the tower to a creep in its
 * circle, which is re-aimed and stretched toward the creep every frame and deals 50 electric
 * damage when the beam animation finishes. It borrows ElectricTowerRange.SmallerAttackActor, so
 * that class's static fields must be loaded first, and Upgrade returns ElectricTowerMelee1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class ElectricTowerMelee : Tower
    {
        public static readonly int Price = 175;
	    private Creep creep;
	
	    public ElectricTowerMelee(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Electric, 3f/4f, 1, Price, Price + ElectricTowerBase.Price, TowerTier.TwoM, TowerOwner)
	    {
		    upUpgrade = true;
            upgradeCost = ElectricTowerMelee1.Price;
	    }

	    public override Tower Upgrade()
	    {
		    return new ElectricTowerMelee1(position, game, TowerOwner);
	    }

	    protected override bool Attack()
	    {
		    if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
		    {
			    AddEffect(new LightningAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, TowerOwner));
			    return true;
		    }
		    return false;
	    }

	    public class LightningAttack : Effect
	    {
		    private Creep creep;
		    private int TowerOwner;
		
		    public LightningAttack(Vector2 position, Creep Creep, int TowerOwner)
			    : base(position, new ElectricTowerRange.SmallerAttackActor(position), null)
		    {
				this.TowerOwner = TowerOwner;
			    creep = Creep;
		    }

		    public override void Update(GameTime gameTime)
		    {
                // A creep that dies before the beam finishes ends the effect with no damage.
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
			    // Damage lands only here, after the beam animation runs out, not when the effect
			    // starts.
			    done = true;
			    DealDamage();
		    }

		    protected override void DealDamage()
		    {
                creep.Attack(50, ElementType.Electric, TowerOwner);
		    }
	    }
    }
}
