/*
 * Round for a map with ten spawn positions from MultiplayerMap1, spawning creeps in waves of
 * twenty, two per position. It makes twenty times the base creep count, and the wave interval is
 * based on HardSpawnRate whatever the difficulty. Update replaces the base loop but keeps its
 * order: fade the music, advance creeps and count escapes, then spawn or test for completion. Draw
 * only renders creeps whose centre lies inside a 1280×720 rectangle placed from the playing
 * player's TopCorner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaPathfidingLibrary;

namespace Orb_Tower_Defense
{
    public class Map1Round : Round
    {
        /// <summary>
        /// Culling rectangle for Draw; its size stays fixed, and Draw moves its position each
        /// frame.
        /// </summary>
        BoundingRectangle rect = new BoundingRectangle(0, 0, 1280, 720);

        public Map1Round(Game game, int Lastround)
            : base(game, Lastround)
        {
            spawnPosition = new Vector2(0, 450);
        }

        public override bool StartRound()
        {
            return base.StartRound();
        }

        /// <summary>
        /// Asks each live creep to recompute its path; dead creeps and empty slots are skipped.
        /// </summary>
        public void UpdatePaths()
        {
            for (int i = creeps.Length - 1; i > -1; i--)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                    {
                        creeps[i].UpdatePath();
                    }
                }
            }
        }

        /// <summary>
        /// Twenty times the base count, matching the twenty creeps per wave. Round 5 gives 20 × 95
        /// = 1900 creeps, spawned as 95 waves.
        /// </summary>
        protected override int CreepsToMake()
        {
            return ((20 * base.CreepsToMake()));
        }

        public override void Update(GameTime gameTime)
        {
            Fade();
            if (!showCourse)
            {
                // If all ready
                for (int i = 0; i < creeps.Length; i++)
                {
                    if (creeps[i] != null)
                    {
                        creeps[i].Update(gameTime);

                        // HasBeenChecked makes each death count once, and only a death at the end
                        // of the course is reported as an escape.
                        if (creeps[i].Dead && !creeps[i].HasBeenChecked)
                        {
                            if (creeps[i].DeathCauseReachedEndOfCourse)
                            {
                                creeps[i].HasBeenChecked = true;
                                game.CreepEscaped();
                            }
                            else
                                creeps[i].HasBeenChecked = true;
                        }
                    }
                }

                if (!doneMaking)
                {
                    spawnTimer += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                    // The wave interval is HardSpawnRate × 2.25 at every difficulty; at round 10
                    // that is 0.412 × 2.25 ≈ 0.93 seconds.
                    if (spawnTimer >= HardSpawnRate * 2.25f)
                    {
                        if (creepsToMake > 0)
                        {
                            spawnTimer = 0;
                            // Each wave fills slots from the end of the array toward index 0,
                            // giving spawn position i and side t. When the count reaches zero
                            // mid-wave, the inner break and the outer return stop at once, and
                            // this frame's completion check is skipped.
                            for (int i = 0; i < 10; i++)
                            {
                                for (int t = 0; t < 2; t++)
                                {
                                    creeps[--creepsToMake] = new Creep(getElement(), game, CreepHealth(), (MultiplayerMap1.SpawnPosition)i, t, bossRound);

                                    if (creepsToMake == 0)
                                    {
                                        doneMaking = true;
                                        break;
                                    }
                                }
                                if (creepsToMake == 0)
                                {
                                    doneMaking = true;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            doneMaking = true;
                            creepsToMake -= 1;
                        }
                    }
                }
                else
                {
                    // The round ends once no creep is both alive and still animating; then every
                    // slot is cleared and each present player is paid.
                    bool check = true;
                    for (int i = 0; i < creeps.Length; i++)
                    {
                        if (creeps[i] != null)
                        {
                            if (!creeps[i].Dead && !creeps[i].DeathAnimationDone)
                            {
                                check = false;
                                break;
                            }
                        }
                    }

                    if (check)
                    {
                        done = true;
                        for (int i = 0; i < creeps.Length; i++)
                            creeps[i] = null;

                        // Bounty Percentage
                        int theBounty = (int)((CreepsToMake() / 20.0f) * 0.5f);

                        // Dividing by 20 cancels the twentyfold override, so the bounty is half
                        // the base count: round 5 pays 95 / 2, truncated to 47, to each present
                        // player.
                        for (int i = 0; i < game.players.Length; i++)
                            if (game.players[i] != null)
                                game.players[i].Cash += (theBounty);
                    }
                }
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            // The rectangle's corner is the negated TopCorner minus (128, 72), so a TopCorner of
            // (-500, -300) puts it at (372, 228).
            rect.Position = -game.map.TopCorner[game.PlayingPlayer] - new Vector2(128, 72);

            for (int i = 0; i < creeps.Length; i++)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].DeathAnimationDone)
                    {
                        if (rect.containsPoint(creeps[i].bCircle.position))
                            creeps[i].Draw(sb);
                    }
                }
            }
        }
    }
}
