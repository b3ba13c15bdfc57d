/*
 * Three ranged plant tower tiers, each upgrading into the next, and the projectile effects they
 * fire. Each Attack picks the newest creep inside the tower circle and adds an effect that flies
 * at it, deals damage once when it arrives, then plays a hit animation that follows the creep. The
 * top tier also sends smaller attacks at other creeps within 150 units of the hit point once the
 * main projectile lands. The actor classes read their textures and frame data from static fields,
 * which must be set before any effect is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class PlantTowerRange : Tower
    {
        public static readonly int Price = 175;

        private Creep creep;

        /// <summary>
        /// Passes its own price and the running total of the chain, 175 + 100 = 275, with tier
        /// TwoR.
        /// </summary>
        public PlantTowerRange(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Plant, 1f, 2f, Price, Price + PlantTowerBase.Price, Tower.TowerTier.TwoR, TowerOwner)
        {
            upUpgrade = true;
            // Offers one upgrade, priced at the next tier's 300.
            upgradeCost = PlantTowerRange1.Price;
        }

        public override Tower Upgrade()
        {
            return new PlantTowerRange1(position, this.game, TowerOwner);
        }

        protected override bool Attack()
        {
            // A null result means no creep is in range: no effect is added and Attack returns
            // false.
            creep = game.currentRound.FindNewestCreep(circle);
            if (creep != null)
            {
                // The projectile starts 34.5 units right of and below the tower position.
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), this.creep, TowerOwner));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Flies at the creep at 200 units per second, spinning, until the creep's CenterContains
        /// accepts its position; it then deals 70 damage once and swaps to the hit actor. It ends
        /// when the hit animation finishes or the target is gone.
        /// </summary>
        public class PlantAttack : Effect
        {
            Creep creep;
            bool reachedTarget;
            int TowerOwner;

            public PlantAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;

                creep = Creep;
                reachedTarget = false;
            }

            bool damageDealt;
            Vector2 hitPosition;

            void DealDamageAndShowHit()
            {
                DealDamage();

                // Marking actor1 done and clearing its flag together makes Draw switch to the hit
                // actor and stops base.Update from polling actor1.
                actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }

            public override void Update(GameTime gameTime)
            {
                // Checked first each frame, so a target that dies in flight or during the hit
                // animation ends the effect with no further updates.
                if (creep == null || creep.Dead)
                    done = true;

                if (!done)
                {
                    //If it hasn't reached the target yet, move toward it
                    if (!reachedTarget)
                    {
                        MoveTowardsPoint(creep.bCircle.position, 200,
                            gameTime);

                        // Arrival needs the projectile within half the creep radius; each frame it
                        // re-aims at the creep's current centre from wherever it is.
                        reachedTarget = (creep.bCircle.CenterContains(position));

                        if (reachedTarget)
                        {
                            // Stores the hit point relative to the creep so the hit animation
                            // rides along: projectile at (105, 200) and creep at (100, 198) give
                            // (5, 2), drawn at (115, 200) once the creep reaches (110, 198).
                            hitPosition = position - creep.Position;
                        }

                        // Adds 50 to the rotation on every update, so spin follows the update
                        // rate, not elapsed time.
                        actor1.Rotation += 50;
                        actor1.Update(gameTime, position);
                    }
                    else
                    {
                        // damageDealt keeps later frames after arrival from repeating the hit:
                        // damage is applied once, then only the hit actor updates.
                        if (!damageDealt)
                        {
                            damageDealt = true;
                            DealDamageAndShowHit();
                        }

                        actor2.Update(gameTime, new Vector2(hitPosition.X + creep.Position.X,
                            hitPosition.Y + creep.Position.Y));
                    }

                    base.Update(gameTime);
                }
            }

            /// <summary>
            /// Ends the effect when the hit animation reports done.
            /// </summary>
            protected override void Actor2Done()
            {
                done = true;
            }

            protected override void DealDamage()
            {
                creep.Attack(70f, ElementType.Plant, TowerOwner);
            }
        }

        /// <summary>
        /// The constructor reads the static texture and frame data, so these must be assigned
        /// before the first effect is created; PlantTowerRange1 reuses this actor and the hit actor
        /// below.
        /// </summary>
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

    /// <summary>
    /// Third tier with the same targeting, price 300 and chain total 300 + 175 + 100 = 575; its one
    /// upgrade leads to PlantTowerRange2 for 525.
    /// </summary>
    public class PlantTowerRange1 : Tower
    {
        public static readonly int Price = 300;

        private Creep creep;

        public PlantTowerRange1(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Plant, 1f, 2f, Price, Price + PlantTowerRange.Price + PlantTowerBase.Price, Tower.TowerTier.ThreeR, TowerOwner)
        {
            upUpgrade = true;
            upgradeCost = PlantTowerRange2.Price;
        }

        public override Tower Upgrade()
        {
            return new PlantTowerRange2(position, this.game, TowerOwner);
        }

        protected override bool Attack()
        {
            creep = game.currentRound.FindNewestCreep(circle);
            if (creep != null)
            {
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), this.creep, TowerOwner));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same flow as the second-tier projectile, but it flies at 300 units per second without
        /// spin, deals 125 damage and reuses the second tier's actor artwork.
        /// </summary>
        public class PlantAttack : Effect
        {
            Creep creep;
            bool reachedTarget;
            int TowerOwner;

            public PlantAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new PlantTowerRange.AttackActor(position), new PlantTowerRange.AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;

                creep = Creep;
                reachedTarget = false;
            }

            bool damageDealt;
            Vector2 hitPosition;

            void DealDamageAndShowHit()
            {
                DealDamage();

                actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }

            public override void Update(GameTime gameTime)
            {
                if (creep == null || creep.Dead)
                    done = true;

                if (!done)
                {
                    //If it hasn't reached the target yet, move toward it
                    if (!reachedTarget)
                    {
                        MoveTowardsPoint(creep.bCircle.position, 300,
                            gameTime);

                        reachedTarget = (creep.bCircle.CenterContains(position));

                        if (reachedTarget)
                        {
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

                        actor2.Update(gameTime, new Vector2(hitPosition.X + creep.Position.X,
                            hitPosition.Y + creep.Position.Y));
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
                creep.Attack(125f, ElementType.Plant, TowerOwner);
            }
        }
    }

    /// <summary>
    /// Final tier with no upgrade set; price 525 and chain total 525 + 300 + 175 + 100 = 1100.
    /// </summary>
    public class PlantTowerRange2 : Tower
    {
        public static readonly int Price = 525;

        private Creep creep;

        public PlantTowerRange2(Vector2 position, Game game, int TowerOwner)
            : base(game, position, ElementType.Plant, 1f, 2.5f, Price, Price + PlantTowerRange1.Price + PlantTowerRange.Price + PlantTowerBase.Price, Tower.TowerTier.FourR, TowerOwner)
        {
        }

        protected override bool Attack()
        {
            creep = game.currentRound.FindNewestCreep(circle);
            if (creep != null)
            {
                AddEffect(new PlantAttack(new Vector2(position.X + 34.5f, position.Y + 34.5f), this.creep, TowerOwner));
                return true;
            }

            return false;
        }

        /// <summary>
        /// The main projectile deals 140 damage on arrival, then sends smaller attacks from the hit
        /// point at other nearby creeps. attacks stays null until the hit, and once it exists a
        /// dead main target no longer ends the effect.
        /// </summary>
        public class PlantAttack : Effect
        {
            Creep creep;
            bool reachedTarget;
            int TowerOwner;
            SmallerPlantAttack[] attacks;

            public PlantAttack(Vector2 position, Creep Creep, int TowerOwner)
                : base(position, new AttackActor(position), new AttackActorHit(position))
            {
                this.TowerOwner = TowerOwner;

                creep = Creep;
                reachedTarget = false;
            }

            bool damageDealt;
            Vector2 hitPosition;

            void DealDamageAndShowHit()
            {
                DealDamage();

                actor1.Done = true;
                drawUpdateActor1 = false;
                // Called directly because drawUpdateActor1 was just cleared, so base.Update would
                // never fire this hook; it builds attacks before actor2 can finish, which
                // Actor2Done relies on.
                Actor1Done();
                drawUpdateActor2 = true;
            }

            public override void Update(GameTime gameTime)
            {
                if (creep == null || creep.Dead)
                {
                    if (attacks == null)
                        done = true;
                }

                if (!done)
                {
                    // The effect is marked done as soon as any one splash attack is done; the loop
                    // still updates the rest this frame.
                    if (attacks != null)
                        for (int i = 0; i < attacks.Length; i++)
                        {
                            attacks[i].Update(gameTime);

                            if (attacks[i].Done)
                            {
                                done = true;
                            }
                        }

                    //If it hasn't reached the target yet, move toward it
                    if (!reachedTarget)
                    {
                        MoveTowardsPoint(creep.bCircle.position, 300,
                            gameTime);

                        reachedTarget = (creep.bCircle.CenterContains(position));

                        if (reachedTarget)
                        {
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

                        actor2.Update(gameTime, new Vector2(hitPosition.X + creep.Position.X,
                            hitPosition.Y + creep.Position.Y));
                    }

                    base.Update(gameTime);
                }
            }

            /// <summary>
            /// The main target is excluded so it is not hit twice. If no other creeps are nearby,
            /// attacks is empty and the effect ends with the hit animation.
            /// </summary>
            protected override void Actor1Done()
            {
                // Searches a radius of 150 around where the projectile landed, through the global
                // game instance. With three creeps in range, the target included, two splash
                // attacks are made.
                var creeps = Game1.game.currentRound.GetCreepsInCircle(new BoundingCircle(position, 150f)).ToList();
                creeps.Remove(creep);

                attacks = new SmallerPlantAttack[creeps.Count];

                for (int i = 0; i < attacks.Length; i++)
                {
                    attacks[i] = new SmallerPlantAttack(position, creeps[i], TowerOwner);
                }
            }

            protected override void Actor2Done()
            {
                // Hides the hit animation. Completion is left to the splash attacks, if there are any.
                drawUpdateActor2 = false;
                if (attacks.Length == 0)
                    done = true;
            }

            protected override void DealDamage()
            {
                creep.Attack(140f, ElementType.Plant, TowerOwner);
            }

            public override void Draw(SpriteBatch sb)
            {
                // Splash attacks are drawn first, then the main or hit actor through base.Draw.
                if (attacks != null)
                    for (int i = 0; i < attacks.Length; i++)
                        attacks[i].Draw(sb);

                base.Draw(sb);
            }
        }

        /// <summary>
        /// Splash projectile that flies at 300 units per second and deals 35 damage; it arrives
        /// anywhere inside the creep's full radius through Contains, not the half radius the main
        /// projectiles need.
        /// </summary>
        public class SmallerPlantAttack : Effect
        {
            Creep creep;
            bool reachedTarget;
            int TowerOwner;

            public SmallerPlantAttack(Vector2 position, Creep creep, int TowerOwner)
                : base(position, new AttackActorSmaller(position), new AttackActorHitSmaller(position))
            {
                this.TowerOwner = TowerOwner;

                reachedTarget = false;
                this.creep = creep;
            }

            bool damageDealt;
            Vector2 hitPosition;

            void DealDamageAndShowHit()
            {
                DealDamage();

                actor1.Done = true;
                drawUpdateActor1 = false;
                drawUpdateActor2 = true;
            }

            public override void Update(GameTime gameTime)
            {
                if (creep == null || creep.Dead)
                    done = true;

                if (!done)
                {
                    //If it hasn't reached the target yet, move toward it
                    if (!reachedTarget)
                    {
                        MoveTowardsPoint(creep.bCircle.position, 300,
                            gameTime);

                        reachedTarget = (creep.bCircle.Contains(position));

                        if (reachedTarget)
                        {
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

                        actor2.Update(gameTime, new Vector2(hitPosition.X + creep.Position.X,
                            hitPosition.Y + creep.Position.Y));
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
                creep.Attack(35f, ElementType.Plant, TowerOwner);
            }
        }

        /// <summary>
        /// Separate artwork for the splash projectile and its hit, read from static fields like the
        /// other actors.
        /// </summary>
        public class AttackActorSmaller : Actor
        {
            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;

            public AttackActorSmaller(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
            {
            }
        }

        public class AttackActorHitSmaller : Actor
        {
            public static Texture2D Texture;
            public static Vector2 FrameSize;
            public static Vector2 NumberOfFrames;
            public static int MaxFrames;
            public static int FPS;

            public AttackActorHitSmaller(Vector2 position)
                : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
            {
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
