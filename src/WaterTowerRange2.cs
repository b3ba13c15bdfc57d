/*
 * Top range-tier water tower, built by WaterTowerRange1.Upgrade, with no upgrade of its own set
 * here. Its WaterAttack works like the tier below: the head chases the creep at 350, the
 * AttackActor beam is stretched to the head until contact, and after 100 ms of contact the actor
 * is marked done and Actor1Done deals 170 water damage. AttackActor matches WaterTowerRange1's
 * apart from its origin and picks beam frames from the same length table.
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
    public class WaterTowerRange2 : Tower
    {
		public static readonly int Price = 525;
		private Creep creep;

		public WaterTowerRange2(Vector2 position, Game game, int TowerOwner)
        : base(game, position, ElementType.Water, 1, 2.50f, Price,Price + WaterTowerRange1.Price + WaterTowerRange.Price
            + WaterTowerBase.Price, TowerTier.FourR, TowerOwner)
		{
		}

		protected override bool Attack()
		{
			if ((creep = game.currentRound.FindNewestCreep(circle)) != null)
			{
				AddEffect(new WaterAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), creep, TowerOwner));
				return true;
			}
			return false;
		}

		public class WaterAttack : Effect
		{
			private Creep creep;
			private int TowerOwner;
			private bool hit;
			private float wait = 100;

			public WaterAttack(Vector2 position, Creep Creep, int TowerOwner)
				: base(position, new AttackActor(position + new Vector2(2, 0)), null)
			{
				this.TowerOwner = TowerOwner;
                creep = Creep;
			}

			public override void Update(GameTime gameTime)
			{
                // If the creep dies during the approach or the 100 ms wait, the effect ends
                // without damage.
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    MoveTowardsPoint(creep.bCircle.position, 350, gameTime);
                    if (creep.bCircle.CenterContains(position))
                    {
                        hit = true;
                        if ((wait -= gameTime.ElapsedGameTime.Milliseconds) <= 0)
                        {
                            actor1.Done = true;
                        }
                    }
                    actor1.RotateTowards(creep.bCircle.position);
                    // Once hit is set it stays set, so the beam keeps the length it had at contact
                    // while it keeps rotating toward the creep.
                    if (!hit)
                    {
                        actor1.ScaleBeam(position);
                    }

                    actor1.Update(gameTime);

                    base.Update(gameTime);
                }
			}

			protected override void Actor1Done()
			{
				DealDamage();
                // Damage is dealt before the beam is hidden and the effect ended.
                drawUpdateActor1 = false;
                done = true;
			}

			protected override void DealDamage()
			{
                creep.Attack(170, ElementType.Water, TowerOwner);
			}
		}

		public class AttackActor : Actor
		{
			public static Texture2D Texture;
			public static Vector2 FrameSize;
			public static Vector2 NumberOfFrames;
			public static int MaxFrames;
			public static int FPS;

			private static readonly float[] frameLengths = { 40, 50, 65, 75, 85, 100, 110, 125, 135, 145 };

			public AttackActor(Vector2 position)
				: base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
			{
				origin = new Vector2(23, 150);
			}

			public override void ScaleBeam(Vector2 target)
			{
				float distance = Vector2.Distance(position, target);
				int frame = 0;
				// The loop bound stops at the last entry, so any distance of 145 or more uses
				// frame 9 with scale.Y of 1 or more; 290, for example, gives 2.
				while (frame < frameLengths.Length - 1 && distance >= frameLengths[frame])
				{
					frame++;
				}
				SetFrame(frame);
				scale.Y = distance / frameLengths[frame];
			}
		}
    }
}
