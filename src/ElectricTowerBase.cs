/*
 * Builds the first electric tower and its projectile attack. Each time Attack finds a creep in the
 * tower's circle it adds a LightningAttack effect, which spins the AttackActor toward the creep,
 * deals 30 electric damage on arrival and then shows the AttackActorHit animation pinned to the
 * creep. UpgradeRange and UpgradeMelee return the next-tier towers at the same position and owner.
 * The static texture and frame fields of both actor classes must be set before any effect is
 * built, because the constructors pass them straight to Actor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Orb_Tower_Defense
{
    public class ElectricTowerBase : Tower
    {
		/// <summary>
		/// Passed as both cost arguments here and added into the second cost argument of every
		/// later electric tier, so changing it shifts theirs too.
		/// </summary>
		public static readonly int Price = 120;
		private Creep creep;
		
		public ElectricTowerBase(Vector2 position, Game game, int TowerOwner)
			: base(game, position, ElementType.Electric, 5f/4f, 1, Price, Price, TowerTier.One, TowerOwner)
		{
			// upgrade1Cost pairs with UpgradeRange and upgrade2Cost with UpgradeMelee; each reads
			// the next tier's static Price.
			upgrade1Cost = ElectricTowerRange.Price;
			upgrade2Cost = ElectricTowerMelee.Price;
            rangeUpgrade = meleeUpgrade = true;
		}

		public override Tower UpgradeRange()
		{
			return new ElectricTowerRange(position, game, TowerOwner);
		}

		public override Tower UpgradeMelee()
		{
			return new ElectricTowerMelee(position, game, TowerOwner);
		}

		protected override bool Attack()
		{
			// Returns false, with no effect added, when no creep is found in the circle.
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
            /// <summary>
            /// damageDealt makes the 30 damage land once, even though the reached-target branch
            /// runs on every later frame.
            /// </summary>
            private bool reachedTarget, damageDealt;
			private int TowerOwner;
            private Vector2 hitPosition;


			public LightningAttack(Vector2 position, Creep Creep, int TowerOwner)
				: base(position, new AttackActor(position), new AttackActorHit(position))
			{
				this.TowerOwner = TowerOwner;
				creep = Creep;
				reachedTarget = false;
			}
            private void DealDamageAndShowHit()
            {
                // When it reaches the end, automatically do damage
                DealDamage();
                actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }

			public override void Update(GameTime gameTime)
			{
                // If the creep dies during the hit animation, the effect ends at once and the
                // animation is cut short.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    if (!reachedTarget)
                    {
                        MoveTowardsPoint(creep.bCircle.position, 300, gameTime);

                        reachedTarget = creep.bCircle.CenterContains(position);
						actor1.Rotation += 2;

                        if (reachedTarget)
                        {
                            // Stores the hit point relative to the creep so the hit follows it:
                            // contact at (105, 200) with the creep at (100, 200) gives (5, 0),
                            // drawn at (115, 200) once the creep moves to (110, 200).
                            hitPosition = position - creep.Position;
                        }
                        actor1.Update(gameTime, position);
                    }
                    else
                    {
                        if (!damageDealt)
                        {
                            damageDealt = true;
                            DealDamageAndShowHit();
                            
                        }
                        // Make the hit appear on top of the creep
                        actor2.Update(gameTime, hitPosition + creep.Position);
                    }
                    base.Update(gameTime);
                }
			}

			protected override void Actor2Done()
			{
				done = true;
			}

			protected override void DealDamage()
			{
                creep.Attack(30, ElementType.Electric, TowerOwner);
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
				: base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
			{
			}
		}

		public class AttackActorHit : Actor
		{
			public static Texture2D Texture;
			public static Vector2 FrameSize;
			public static Vector2 NumberOfFrames;
			public static int MaxFrames;
			public static int FPS;

            public AttackActorHit(Vector2 position)
				: base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
			{
			}
		}
    }
}
