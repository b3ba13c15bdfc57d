/*
 * Second range-tier electric tower: each Attack adds a LightningAttack beam aimed at a creep in
 * the tower's circle, and 75 electric damage lands when the long beam's animation ends. The effect
 * owns two beams, the long AttackActor and the short SmallerAttackActor, and each frame aims,
 * stretches and draws only the one suited to the current distance while both animations keep
 * running. The nested actor classes read their static texture and frame fields in their
 * constructors, and SmallerAttackActor is also borrowed by ElectricTowerMelee.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class ElectricTowerRange : Tower
    {
		public static readonly int Price = 200;
		private Creep creep;
		
		public ElectricTowerRange(Vector2 position, Game game, int TowerOwner)
			: base(game, position, ElementType.Electric, 4f/4f, 2, Price, Price + ElectricTowerBase.Price, TowerTier.TwoR, TowerOwner)
		{
			upgradeCost = ElectricTowerRange1.Price;
			this.upUpgrade = true;
		}

		public override Tower Upgrade()
		{
			return new ElectricTowerRange1(position, game, TowerOwner);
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
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    // Picks the beam by distance from the effect's start to the creep: 120 selects
                    // the long beam, 80 the short one, and the switch can happen on any frame as
                    // the creep moves.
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
                    // Both animations advance each frame whichever is shown, and only the long
                    // beam finishing triggers Actor1Done and the damage.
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
                creep.Attack(75, ElementType.Electric, TowerOwner);
			}

			/// <summary>
			/// Draws one beam and does not call base.Draw.
			/// </summary>
			public override void Draw(SpriteBatch sb)
			{
				if (useActor1)
					actor1.Draw(sb);
				else
					actor2.Draw(sb);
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
