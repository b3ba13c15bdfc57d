/*
 * Third range-tier electric tower, built by ElectricTowerRange.Upgrade, and the source of the beam
 * actors that ElectricTowerMelee1, ElectricTowerMelee2 and ElectricTowerRange2 also use. Attack
 * adds a LightningAttack that, like the tier below, shows the long beam when the creep is at least
 * 100 away and the short one otherwise, and deals 150 electric damage when the long beam's
 * animation ends. Both actor classes read static texture and frame fields in their constructors,
 * so those fields must be loaded before any of these towers fires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class ElectricTowerRange1 : Tower
    {
		public static readonly int Price = 325;
		private Creep creep;
		
		public ElectricTowerRange1(Vector2 position, Game game, int TowerOwner)
        : base(game, position, ElementType.Electric, 4f/4f, 2, Price, Price + ElectricTowerRange.Price + ElectricTowerBase.Price, TowerTier.ThreeR, TowerOwner)
		{
			upgradeCost = ElectricTowerRange2.Price;
			upUpgrade = true;
		}

		public override Tower Upgrade()
		{
			return new ElectricTowerRange2(position, game, TowerOwner);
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
			Creep creep;
			bool useActor1 = true;
			int TowerOwner;
			
			public LightningAttack(Vector2 position, Creep Creep, int TowerOwner)
				: base(position, new AttackActor(position), new SmallerAttackActor(position))
			{
				this.TowerOwner = TowerOwner;
				creep = Creep;
			}

			public override void Update(GameTime gameTime)
			{
                // A dead or missing creep ends the effect before the long animation finishes, so
                // no damage is dealt.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    // Re-evaluated every frame: a creep moving from 110 to 90 away switches the
                    // shown beam from long to short mid-animation.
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
                creep.Attack(150, ElementType.Electric, TowerOwner);
			}

			public override void Draw(SpriteBatch sb)
			{
				// Only the chosen beam is drawn; base.Draw is not called.
				if (useActor1)
					actor1.Draw(sb);
				else
					actor2.Draw(sb);
			}
		}

		public class AttackActor : Actor
		{
			/// <summary>
			/// Shared statics: every AttackActor of this class uses the same texture and frame
			/// settings.
			/// </summary>
			public static Texture2D Texture;
			public static Vector2 FrameSize;
			public static Vector2 NumberOfFrames;
			public static int MaxFrames;
			public static int FPS;

			public AttackActor(Vector2 position)
				: base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
			{
				origin = new Vector2(23, 150);
			}
		}

		public class SmallerAttackActor : Actor
		{
			public static Texture2D Texture;
			public static Vector2 FrameSize;
			public static Vector2 NumberOfFrames;
			public static int MaxFrames;
			public static int FPS;

			public SmallerAttackActor(Vector2 position)
				: base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
			{
				origin = new Vector2(16, 75);
			}
		}
    }
}
