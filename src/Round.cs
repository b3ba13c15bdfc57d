/*
 * Base class for a tower-defense round. It owns the creep array, spawns creeps on a timer from the
 * last slot toward index 0, updates them and counts escapes. It ends the round when no creep is
 * still alive and animating, then pays each player an end-of-round bounty. The call order is
 * MakeNextRound to reset state and show the course, StartRound to hide it, then Update each frame
 * until Done. The query methods let callers pick live creeps by position, circle or slot order,
 * and Fade swaps the music for boss rounds and the round after.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using XnaPathfidingLibrary;
using System.Linq;

namespace Orb_Tower_Defense
{
    public abstract class Round
    {
        /// <summary>
        /// Spawn interval in seconds for Impossible; unlike the other rates it does not shrink as
        /// rounds go up.
        /// </summary>
        protected const float ImpossibleSpawnRate = 0.5f;

        /// <summary>
        /// Where the base Update places each new creep; derived rounds set it in their
        /// constructors.
        /// </summary>
        protected Vector2 spawnPosition;
        /// <summary>
        /// Sized once in the constructor from CreepsToMake() for the construction round. Dead
        /// creeps stay in their slots until the round ends, so every scan checks for both null and
        /// Dead.
        /// </summary>
        protected Creep[] creeps;

        /// <summary>
        /// Main element for new creeps; getElement picks it about three times in four.
        /// </summary>
        public ElementType elementType;
        public ElementType previousElementType;

        /// <summary>
        /// Current round number, 1-based; it drives spawn rates, creep counts, health and boss
        /// detection.
        /// </summary>
        protected int round;
        /// <summary>
        /// Creeps still to spawn; it also serves as the next slot index, since each spawn writes to
        /// creeps[--creepsToMake].
        /// </summary>
        protected int creepsToMake;
        /// <summary>
        /// Seconds since the last spawn; reset to 0 at each spawn.
        /// </summary>
        protected float spawnTimer;
        /// <summary>
        /// Set once no creep is still active and the bounty has been paid; exposed as Done.
        /// </summary>
        protected bool done;
        protected bool doneMaking;
        /// <summary>
        /// True from MakeNextRound until StartRound; while it is set, Update only runs Fade.
        /// </summary>
        protected bool showCourse;
        /// <summary>
        /// Set for every tenth round; it raises creep health and bounty and triggers the boss
        /// music.
        /// </summary>
        protected bool bossRound;
        /// <summary>
        /// Set when Fade finishes a fade-out; cleared at the start of a boss round and of the round
        /// after it, so each of those rounds fades once.
        /// </summary>
        bool IsFadedOut;
        /// <summary>
        /// Marks the round after a boss round so Fade switches back to the normal playlist.
        /// </summary>
        bool wasJustBossRound;

        protected Game game;

        public abstract void Draw(SpriteBatch sb);

        /// <summary>
        /// Seconds per spawn step, falling by 0.018 each round from 0.656 and held at the 0.2 floor
        /// from round 26; round 10 gives 0.476.
        /// </summary>
        protected float EasySpawnRate
        {
            get
            {
                float a = -0.018f * round + 0.656f;

                if (a < 0.2f)
                    return 0.2f;
                return a;
            }
        }

        /// <summary>
        /// Falls by 0.0205 per round and reaches the 0.2 floor at round 23; round 10 gives 0.451.
        /// </summary>
        protected float MediumSpawnRate
        {
            get
            {
                float a = -0.0205f * round + 0.656f;

                if (a < 0.2f)
                    return 0.2f;

                return a;
            }
        }

        /// <summary>
        /// Falls by 0.0244 per round and reaches the 0.2 floor at round 19; round 10 gives 0.412.
        /// Map1Round and Map2Round use this rate at every difficulty.
        /// </summary>
        protected float HardSpawnRate
        {
            get
            {
                float a = -0.0244f * round + 0.656f;

                if (a < 0.2f)
                    return 0.2f;

                return a;

            }
        }

        public bool Done { get { return done; } }

        public Round(Game game, int lastRound)
        {
            this.game = game;

            // round must be set before the array is sized, because CreepsToMake() reads it and may
            // be a derived override.
            this.round = lastRound;          

            // A derived override decides the size here, so a Map1Round built for round 5 gets 1900
            // slots.
            creeps = new Creep[CreepsToMake()]; 
        }

        /// <summary>
        /// Setups the next round by clearing then getting ready for new values and set ups the elemnt to be used.
        /// </summary>
        /// <param name="elementType">Current elemnt that will be used for the round.</param>
        /// <param name="prevElementType">Previouse element used for level up of this round. And used to create random elements for the round.</param>
        /// <param name="round">round number the round is currently at. 0 is not valid.</param>
        public void MakeNextRound(ElementType elementType, ElementType prevElementType, int round)
        {
            this.elementType = elementType;
            this.previousElementType = prevElementType;
            this.round = round;

            done = false;
            // A new round starts in course view, and spawning is held until StartRound is called.
            showCourse = true;

            // game rounds
            doneMaking = false;
            spawnTimer = 0;
            // Counting starts from the new round's total, so spawning writes from slot
            // creepsToMake - 1 down to slot 0.
            creepsToMake = CreepsToMake();

            // Reset the boss rounds
            if (round % 10 == 0)
            {
                // Rounds 10, 20, 30 and so on are boss rounds; clearing IsFadedOut lets Fade start
                // the boss music.
                bossRound = true;
                IsFadedOut = false;
            }
            // For that 1 frame
            else if ((round - 1) != 0 && ((round - 1) % 10 == 0))
            {
                // Rounds 11, 21 and so on mark the return to normal music; the (round - 1) != 0
                // test excludes round 1, since 0 % 10 is 0.
                wasJustBossRound = true;
                bossRound = false;
                IsFadedOut = false;
            }
            else
                bossRound = false;
        }

        /// <summary>
        /// Get the spawned creeps ready for the round.
        /// </summary>
        public virtual bool StartRound()
        {
            // Hides the course so Update begins spawning; derived rounds may refuse to start by
            // returning false.
            showCourse = false;

            return true;
        }

        /// <summary>
        /// Gets the creep next in line. If not found or spawned then it is null.
        /// </summary>
        /// <param name="creep">Creep to get the next on.</param>
        /// <returns>Returns null if no creep found, or next creep to the one given.</returns>
        public Creep GetNextCreep(Creep creep)
        {
            // If the creep is not found, i stays past the end and null is returned. Creeps are
            // matched by position, so two creeps at the same spot resolve to the first one.
            int i = creeps.Length;

            // Get the creeps position in array
            for (int t = 0; t < creeps.Length; t++)
            {
                if (creeps[t] != null)
                {
                    if (!creeps[t].Dead)
                    {
                        if (creeps[t].Position == creep.Position)
                        {
                            i = t;
                            break;
                        }
                    }
                }
            }

            // The next creep sits in the following slot, which holds a creep spawned one step
            // earlier; a dead or empty slot gives null rather than a further search.
            i++;

            if (i < creeps.Length)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                        return creeps[i];
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        public Creep GetPrevCreep(Creep creep)
        {
            // If the creep is not found, i stays 0 and steps to -1, so null is returned; the same
            // happens for the creep in slot 0.
            int i = 0;

            // Get the creeps position in array
            for (int t = 0; t < creeps.Length; t++)
            {
                if (creeps[t] != null)
                {
                    if (!creeps[t].Dead)
                    { 
                        if (creeps[t].Position == creep.Position)
                        {
                            i = t;
                            break;
                        }
                    }
                }
            }

            // The previous creep sits in the lower slot, spawned one step later; a dead or empty
            // slot gives null.
            i--;

            if (i > -1)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                        return creeps[i];
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Selects a creep given the point. A mouse cursor or touch selection can be converted to a Vector2.
        /// </summary>
        /// <param name="point">The point to check inside of the creep.</param>
        /// <returns>Null if no creep found using the given point. The creep found.</returns>
        public Creep SelectCreep(Vector2 point)
        {
            // Scanning from the last slot means that, when several creeps cover the point, the one
            // spawned earliest is returned.
            for (int t = creeps.Length - 1; t > -1; t--)
            {
                if (creeps[t] != null)
                {
                    if (!creeps[t].Dead)
                    {
                        if (creeps[t].bCircle.Contains(point))
                            return creeps[t];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Do the effect given to the creeps inside the circle.
        /// </summary>
        /// <param name="rect">The spot being used.</param>
        /// <param name="effect">Special effect to do on creeps.</param>
        public void DoEffectToCreepsInsideCircle(BoundingRectangle rect, SpecialEffect effect)
        {
            for (int i = 0; i < creeps.Length; i++)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                    {
                        // A creep is affected when the centre of its circle lies inside the
                        // rectangle.
                        if (rect.containsPoint(creeps[i].bCircle.position))
                        {
                            effect.DoEffect(creeps[i]);

                            // The effect decides when to stop: once it reports Done, the remaining
                            // creeps are left untouched.
                            if (effect.Done)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the creep inside the given circle.
        /// </summary>
        /// <param name="circle">The circle that needs to be inside the creeps.</param>
        /// <returns>Empty array if no creeps where found.</returns>
        public Creep[] GetCreepsInsideCircle(BoundingCircle circle)
        {
            List<Creep> creep = new List<Creep>();

            for (int i = 0; i < creeps.Length; i++)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                    {
                        // Both tests must pass: RectCheck against the creep's circle, then the
                        // creep's circle containing the given circle.
                        if (circle.RectCheck(creeps[i].bCircle)
                        && creeps[i].bCircle.Contains(circle))
                        {
                            creep.Add(creeps[i]);
                        }
                    }
                }
            }

            return creep.ToArray();
        }

        /// <summary>
        /// Gets all creeps in the circle.
        /// </summary>
        public Creep[] GetCreepsInCircle(BoundingCircle circle)
        {
            List<Creep> creep = new List<Creep>();

            for (int i = 0; i < creeps.Length; i++)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                    {
                        // Unlike GetCreepsInsideCircle, an intersection between the two circles is
                        // enough.
                        if (circle.RectCheck(creeps[i].bCircle)
                        && creeps[i].bCircle.Intersection(circle))
                        {
                            creep.Add(creeps[i]);
                        }
                    }
                }
            }

            return creep.ToArray();
        }

        /// <summary>
        /// Finds the oldests creep inside the circle.
        /// </summary>
        /// <param name="circle">the circle.</param>
        /// <returns>null or oldest creep inside the circle.</returns>
        public Creep FindOldestCreep(BoundingCircle circle)
        {
            // Slots fill from the end, so scanning from the last slot returns the earliest-spawned
            // live creep that intersects the circle.
            for (int i = creeps.Length - 1; i > -1; i--)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                    {
                        if (circle.RectCheck(creeps[i].bCircle)
                        && creeps[i].bCircle.Intersection(circle))
                        {
                            return creeps[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the newest creep inside the circle.
        /// </summary>
        /// <param name="circle">the circle.</param>
        /// <returns>null or newest creep inside the circle.</returns>
        public Creep FindNewestCreep(BoundingCircle circle)
        {
            // Scanning from slot 0 returns the most recently spawned live creep that intersects
            // the circle.
            for (int i = 0; i < creeps.Length; i++)
            {
                if (creeps[i] != null)
                {
                    if (!creeps[i].Dead)
                    {
                        if (circle.RectCheck(creeps[i].bCircle)
                        && creeps[i].bCircle.Intersection(circle))
                        {
                            return creeps[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the bounty value of a killed creep.
        /// </summary>
        /// <returns>int StatsValue number of gold for the kill.</returns>
        public virtual int GetBounty()
        {
            // Gold per kill: non-boss kills pay 1 or 2 and boss kills pay 2 to 4, with Freestyle
            // paying at least as much as the other modes. For example, Easy outside Freestyle pays
            // 3 for a boss creep.
            switch (game.difficulty)
            {
                case GameDifficulty.Easy:
                    if (game.gameMode != GameMode.Freestyle)
                    {
                        if (bossRound)
                            return 3;
                        else
                            return 2;
                    }
                    else
                    {
                        if (bossRound)
                            return 4;
                        else
                            return 2;
                    }
                case GameDifficulty.Medium:
                    if (game.gameMode != GameMode.Freestyle)
                    {
                        if (bossRound)
                            return 2;
                        else
                            return 1;
                    }
                    else
                    {
                        if (bossRound)
                            return 3;
                        else
                            return 2;
                    }
                case GameDifficulty.Hard:
                    if (game.gameMode != GameMode.Freestyle)
                    {
                        if (bossRound)
                            return 2;
                        else
                            return 1;
                    }
                    else
                    {
                        if (bossRound)
                            return 3;
                        else
                            return 2;
                    }
                case GameDifficulty.Impossible:
                    if (game.gameMode != GameMode.Freestyle)
                    {
                        if (bossRound)
                            return 2;
                        else
                            return 1;
                    }
                    else
                    {
                        if (bossRound)
                            return 4;
                        else
                            return 2;
                    }
            }

            // Reached only for a difficulty the switch does not list.
            return 0;
        }

        protected virtual int CreepsToMake()
        {
            // Base creep count: round 5 gives 5 × 4 + 75 = 95; Map1Round and Map2Round multiply
            // this value.
            return round * 4 + 75;
        }

        /// <summary>
        /// Gets the new health of creep for each round.
        /// </summary>
        /// <returns>The new health of the creeps (int).</returns>
        protected int CreepHealth()
        {
            // Health is a quadratic in round - 1 that starts at 23 for round 1. Modes other than
            // Freestyle and Multiplayer use the plain formula: round 5 gives 1.8×16 + 3.5×4 + 23 =
            // 65.8, truncated to 65.
            if (game.gameMode != GameMode.Freestyle && game.gameMode != GameMode.Multiplayer)
            {
                // Boss creeps use 3.25 for the linear term and are scaled by 1.07: round 10 gives
                // (145.8 + 29.25 + 23) × 1.07 ≈ 211.9, so 211.
                if (bossRound)
                    return (int)(1.07 * (1.8 * ((round - 1) * (round - 1)) + 3.25 * (round - 1) + 23));
                else
                    return (int)(1.8 * ((round - 1) * (round - 1)) + 3.50 * (round - 1) + 23);
            }
            else if (game.gameMode == GameMode.Freestyle)
            {
                // Freestyle raises the quadratic factor to 1.85 and scales by 2.4, or by 2.15 on
                // boss rounds; round 5 gives 66.6 × 2.4 = 159.84, so 159.
                if (bossRound)
                    return (int)(2.15 * (1.07 * (1.85 * ((round - 1) * (round - 1)) + 3.25 * (round - 1) + 23)));
                else
                    return (int)(2.4 * (1.85 * ((round - 1) * (round - 1)) + 3.50 * (round - 1) + 23));
            }
            else
            {
                // The remaining mode is Multiplayer, where Map1Round creeps are scaled by 1.2 and
                // every other round type by 1.6.
                if (this is Map1Round)
                    if (bossRound)
                        return (int)(1.2 * (1.07 * (1.85 * ((round - 1) * (round - 1)) + 3.25 * (round - 1) + 23)));
                    else
                        return (int)(1.2 * (1.9 * ((round - 1) * (round - 1)) + 3.50 * (round - 1) + 23));
                else
                    if (bossRound)
                        return (int)(1.6 * (1.07 * (1.85 * ((round - 1) * (round - 1)) + 3.25 * (round - 1) + 23)));
                    else
                        return (int)(1.6 * (1.85 * ((round - 1) * (round - 1)) + 3.50 * (round - 1) + 23));
            }
        }

        /// <summary>
        /// Gets the element type for the creep when created. 75% chance of getting the creeps element type, 25% element from prev round.
        /// </summary>
        /// <returns>The element given to the creep</returns>
        protected ElementType getElement()
        {
            // Random.Next(1, 100) yields 1 to 99, so 25 of the 99 outcomes give the previous
            // element.
            if (game.random.Next(1, 100) <= 25)
                return previousElementType;
            else
                return elementType;
        }

        /// <summary>
        /// Fades the music over to the boss song and back after the boss round.
        /// </summary>
        protected void Fade()
        {
            // On a boss round the current music fades a step each frame, and once FadeOut reports
            // true the single boss song takes over.
            if (bossRound && !IsFadedOut)
            {
                // MakeNextRound clears IsFadedOut for a boss round and for the round after it.
                IsFadedOut = game.game1.songPlayer.FadeOut(.03f);

                if (IsFadedOut)// zero out the volume
                {
                    wasJustBossRound = true;
                    game.game1.songPlayer.SetPlaylist(new Playlist(new Microsoft.Xna.Framework.Media.Song[] { Game.Raw }));
                    game.game1.songPlayer.PlayAll();

                    game.game1.MusicVolume = game.game1.MusicVolume;// Volume reset
                }
            }
            else if (wasJustBossRound && !IsFadedOut)
            {
                // In the round after a boss, the music fades out again and the game's normal
                // playlist returns; IsFadedOut then stays set, so this runs once.
                IsFadedOut = game.game1.songPlayer.FadeOut(0.03f);

                if (IsFadedOut)
                {
                    game.game1.songPlayer.SetPlaylist(game.playList);
                    game.game1.songPlayer.PlayAll();

                    game.game1.MusicVolume = game.game1.MusicVolume;
                }
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            // Music fading runs even while the course is shown.
            Fade();

            // Nothing moves or spawns until StartRound has cleared showCourse.
            if (!showCourse)
            {
                // If all ready
                for (int i = 0; i < creeps.Length; i++)
                {
                    if (creeps[i] != null)
                    {
                        creeps[i].Update(gameTime);
                        // HasBeenChecked ensures each death is inspected once, so each escape is
                        // reported to the game a single time.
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
                    // Milliseconds is the millisecond part of the frame's elapsed time, converted
                    // here to seconds.
                    spawnTimer += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                    // One creep spawns per interval of 1.5 times the difficulty's rate; Hard at
                    // round 10 waits 0.412 × 1.5 ≈ 0.62 seconds.
                    switch (game.difficulty)
                    {
                        case GameDifficulty.Easy:
                            if (spawnTimer >= EasySpawnRate * 1.5f)
                            {
                                if (creepsToMake > 0)
                                {
                                    spawnTimer = 0;
                                    // Each new creep takes the next lower slot, so slot order is
                                    // the reverse of spawn order.
                                    creeps[--creepsToMake] = new Creep(getElement(), game, spawnPosition, CreepHealth(), bossRound);
                                }
                                else
                                {
                                    // When nothing is left, this interval sets doneMaking, so
                                    // completion is tested from the following frame; creepsToMake
                                    // ends at -1.
                                    doneMaking = true;
                                    creepsToMake--;
                                }
                            }
                            break;
                        case GameDifficulty.Medium:
                            if (spawnTimer >= MediumSpawnRate * 1.5f)
                            {
                                if (creepsToMake > 0)
                                {
                                    spawnTimer = 0;
                                    creeps[--creepsToMake] = new Creep(getElement(), game, spawnPosition, CreepHealth(), bossRound);
                                }
                                else
                                {
                                    doneMaking = true;
                                    creepsToMake--;
                                }
                            }
                            break;
                        case GameDifficulty.Hard:
                            if (spawnTimer >= HardSpawnRate * 1.5f)
                            {
                                if (creepsToMake > 0)
                                {
                                    spawnTimer = 0;
                                    creeps[--creepsToMake] = new Creep(getElement(), game, spawnPosition, CreepHealth(), bossRound);
                                }
                                else
                                {
                                    doneMaking = true;
                                    creepsToMake--;
                                }
                            }
                            break;
                        case GameDifficulty.Impossible:
                            // Impossible uses a fixed 0.75-second interval in every round.
                            if (spawnTimer >= ImpossibleSpawnRate * 1.5f)
                            {
                                if (creepsToMake > 0)
                                {
                                    spawnTimer = 0;

                                    creeps[--creepsToMake] = new Creep(getElement(), game, spawnPosition, CreepHealth(), bossRound);
                                }
                                else
                                {
                                    doneMaking = true;
                                    creepsToMake--;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // A creep holds off completion while it is alive and its death animation is
                    // unfinished.
                    bool check = true;
                    for (int i = 0; i < creeps.Length; i++)
                    {
                        if (creeps[i] != null)
                        {
                            if (!creeps[i].Dead)
                            {
                                if (!creeps[i].DeathAnimationDone)
                                {
                                    check = false;
                                    break;
                                }
                            }
                        }
                    }

                    if (check)
                    {
                        done = true;
                        // Every slot is emptied, so later scans and draws find no creeps.
                        for (int i = 0; i < creeps.Length; i++)
                            creeps[i] = null;

                        // Bounty Percentage

                        int theBounty = 0;

                        // The bounty is a share of the base creep count, set by difficulty and
                        // mode. Round 5 has 95 creeps, so outside Freestyle Hard pays 23, Medium
                        // 38 and Easy 71, while Freestyle pays 61, 71 and 99.
                        if (game.difficulty == GameDifficulty.Hard || game.difficulty == GameDifficulty.Impossible)
                        {
                            if (game.gameMode != GameMode.Freestyle)
                                theBounty += (int)(CreepsToMake() * 0.25f);
                            else
                                theBounty += (int)(0.65f * CreepsToMake());
                        }
                        else if (game.difficulty == GameDifficulty.Medium)
                        {
                            if (game.gameMode != GameMode.Freestyle)
                                theBounty += (int)(CreepsToMake() * 0.4f);
                            else
                                theBounty += (int)(CreepsToMake() * 0.75f);
                        }
                        else
                        {
                            if (game.gameMode != GameMode.Freestyle)
                                theBounty += (int)(CreepsToMake() * 0.75f);
                            else
                                theBounty += (int)(CreepsToMake() * 1.05f);
                        }

                        // Each present player receives the full amount; empty player slots are
                        // skipped.
                        for (int i = 0; i < game.players.Length; i++)
                            if (game.players[i] != null)
                                game.players[i].Cash += (theBounty);
                    }
                }
            }
        }

        /// <summary>
        /// Empty hooks for derived rounds that draw a course path or tile spots.
        /// </summary>
        public virtual void DrawPath(SpriteBatch sb) { }
        public virtual void DrawSpots(SpriteBatch sb) { }
    }
}
