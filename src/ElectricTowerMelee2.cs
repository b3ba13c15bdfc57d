/*
 * Top melee-tier electric tower, whose beam chains to nearby creeps. The main LightningAttack beam
 * tracks its target; once its animation is 35% done, MakeOtherBeams picks up to two more creeps
 * and starts LightningAttack2 beams from the target to them. The main beam deals 125 electric
 * damage when its animation ends, and each chain beam deals 50 when its own animation ends. The
 * main effect updates and draws its chain beams itself, and is done when every chain beam it
 * started is done, or when the main beam ends with no chain beam.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class ElectricTowerMelee2 : Tower
    {
		public static readonly int Price = 500;
		private Creep creep;
		
		public ElectricTowerMelee2(Vector2 position, Game game, int TowerOwner)
        : base(game, position, ElementType.Electric, 3f/4f, 1, Price, Price + ElectricTowerMelee1.Price + ElectricTowerMelee.Price + ElectricTowerBase.Price, TowerTier.FourM, TowerOwner)
		{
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
			/// <summary>
			/// Guards MakeOtherBeams so the chain targets are picked only once per main beam.
			/// </summary>
			private bool chainsStarted = false;
			/// <summary>
			/// Either stays null when no chain target was found; each later check treats null as
			/// absent.
			/// </summary>
			private LightningAttack2 effectA, effectB;

			public LightningAttack(Vector2 position, Creep Creep, int TowerOwner) : 
				base(position, new ElectricTowerRange1.SmallerAttackActor(position), null)
			{
				this.TowerOwner = TowerOwner;
				creep = Creep;
			}

			public override void Update(GameTime gameTime)
			{
                // Once the main beam has struck, the chain beams run on even if it killed the target.
                if (creep == null || (creep.Dead && drawUpdateActor1))
                {
                    done = true;
                }


                if (!done)
                {
                    if (drawUpdateActor1)
                    {
                        actor1.RotateTowards(creep.bCircle.position);
                        actor1.ScaleBeam(creep.bCircle.position);
                        actor1.Update(gameTime);
                    }

                    // Chains start at 35% of the main animation, so they already exist when
                    // Actor1Done checks for them.
                    if (!chainsStarted && actor1.PercentageDone >= 0.35)
                    {
                        MakeOtherBeams();
                        chainsStarted = true;
                    }
                    if (chainsStarted)
                    {
                        if (effectA != null)
                            effectA.Update(gameTime);
                        if (effectB != null)
                            effectB.Update(gameTime);

                        // With both chains present the effect waits for both; with one it waits
                        // for that one. With neither, this block never ends the effect and
                        // Actor1Done does.
                        if (effectA != null)
                        {
                            if (effectB != null)
                            {
                                if (effectA.Done && effectB.Done)
                                {
                                    done = true;
                                }
                            }
                            else
                            {
                                if (effectA.Done)
                                {
                                    done = true;
                                }
                            }
                        } else 
                            if (effectB != null)
                        if (effectB.Done)
                        {
                            done = true;
                        }
                    }
                    base.Update(gameTime);
                }
			}

			private void MakeOtherBeams()
			{
                // Outside multiplayer the chain targets are the creeps GetNextCreep and
                // GetPrevCreep return for the target; either may be null, leaving that chain
                // empty.
                if (Game1.game.gameMode != GameMode.Multiplayer)
                {
                    Creep otherCreep = Game1.game.currentRound.GetNextCreep(creep);
                    if (otherCreep != null)
                    {
                        effectA = new LightningAttack2(creep, otherCreep, TowerOwner);
                    }
                    otherCreep = Game1.game.currentRound.GetPrevCreep(creep);
                    if (otherCreep != null)
                    {
                        effectB = new LightningAttack2(creep, otherCreep, TowerOwner);
                        return;
                    }
                } else
                {
                    // Multiplayer picks creeps within 75 of the target's centre; ToList copies
                    // them so the removal below leaves the source untouched.
                    List<Creep> creeps = Game1.game.currentRound.GetCreepsInCircle(new BoundingCircle(creep.bCircle.position, 75)).ToList();
                    for (int i = 0; i < creeps.Count; i++)
                    {
                        // Drops the target itself, matched by position; only the first match is
                        // removed, so another creep at exactly that position can still be chained.
                        if (creeps[i].Position == creep.Position)
                        {
                            creeps.RemoveAt(i);
                            break;
                        }
                    }
                    // If more than two creeps remain, the first two get the chain beams.
                    if (creeps.Count == 1)
                    {
                        effectA = new LightningAttack2(creep, creeps[0], TowerOwner);
                        return;
                    }
                    if (creeps.Count >= 2)
                    {
                        effectA = new LightningAttack2(creep, creeps[0], TowerOwner);
                        effectB = new LightningAttack2(creep, creeps[1], TowerOwner);
                    }
                }
			}

			/// <summary>
			/// The main beam stops drawing but done is not set, so the chain beams keep running. With
			/// no chain beam the effect ends here.
			/// </summary>
			protected override void Actor1Done()
			{
                drawUpdateActor1 = false;
				DealDamage();
				if (effectA == null && effectB == null)
					done = true;
			}

			protected override void DealDamage()
			{
                creep.Attack(125, ElementType.Electric, TowerOwner);
			}

			/// <summary>
			/// Draws the chain beams, which the main effect owns, then calls base.Draw.
			/// </summary>
			public override void Draw(SpriteBatch sb)
			{
				if (effectA != null)
					effectA.Draw(sb);
				if (effectB != null)
					effectB.Draw(sb);
				base.Draw(sb);
			}
		}

		/// <summary>
		/// A chain beam starting at the struck creep: Update passes the source creep's position to
		/// actor1.Update so the beam's start follows it, aims and stretches it at the chain target,
		/// and deals 50 damage when the animation ends. Only the chain target's death is checked; a
		/// dead source creep's position is still used.
		/// </summary>
		public class LightningAttack2 : Effect
		{
			private Creep creep, sourceCreep;
			private int TowerOwner;
			
			public LightningAttack2(Creep sourceCreep, Creep Creep, int TowerOwner)
				: base(sourceCreep.bCircle.position, new ElectricTowerRange1.SmallerAttackActor(sourceCreep.bCircle.position), null)
			{
				this.TowerOwner = TowerOwner;
				creep = Creep;
				this.sourceCreep = sourceCreep;
			}

			public override void Update(GameTime gameTime)
			{
                if (creep == null || creep.Dead)
                {
                    done = true;
                }
                if (!done)
                {
                    actor1.RotateTowards(creep.bCircle.position);
                    actor1.Update(gameTime, sourceCreep.bCircle.position);
                    actor1.ScaleBeam(creep.bCircle.position);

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
                creep.Attack(50, ElementType.Electric, TowerOwner);
			}
		}
    }
}
