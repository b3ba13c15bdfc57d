/*
 * Third range-tier water tower: Attack adds a WaterAttack whose head moves toward the creep at
 * speed 350, while its AttackActor, updated without a new position, is stretched toward the head.
 * When the head reaches the creep's centre the beam stops stretching, a 100 ms wait runs, and then
 * actor1 is marked done; Actor1Done deals 125 water damage and ends the effect. AttackActor
 * overrides ScaleBeam to pick a frame from a length table and stretch it to the exact distance.
 * Upgrade returns WaterTowerRange2.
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
    public class WaterTowerRange1 : Tower
    {
		public static readonly int Price = 300;
		private Creep creep;
		
		public WaterTowerRange1(Vector2 position, Game game, int TowerOwner)
			: base(game, position, ElementType.Water, 1, 2, Price, Price + WaterTowerRange.Price + WaterTowerBase.Price, TowerTier.ThreeR, TowerOwner)
		{
			upgradeCost = WaterTowerRange2.Price;
            upUpgrade = true;
		}

		public override Tower Upgrade()
		{
			return new WaterTowerRange2(position,game, TowerOwner);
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
                        // ElapsedGameTime.Milliseconds is subtracted each frame; at 16 ms frames
                        // the 100 runs out on the seventh frame after contact (100 − 112 = −12).
                        if ((wait -= gameTime.ElapsedGameTime.Milliseconds) <= 0)
                        {
                            actor1.Done = true;
                        }
                    }
                    actor1.RotateTowards(creep.bCircle.position);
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
                drawUpdateActor1 = false;
                done = true;
			}


			protected override void DealDamage()
			{
                creep.Attack(125, ElementType.Water, TowerOwner);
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
				origin = new Vector2(22, 150);
			}

			public override void ScaleBeam(Vector2 target)
			{
				float distance = Vector2.Distance(position, target);
				int frame = 0;
				// Example: distance 70 passes 40, 50 and 65 and stops at 75, giving frame 3 with
				// scale.Y 70 / 75 ≈ 0.93; 200 stops at the last frame, 9, with scale 200 / 145 ≈
				// 1.38; 30 keeps frame 0 at scale 0.75.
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
