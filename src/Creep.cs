/*
 * Models one enemy creep. While the creep is alive, Update counts down any slow and hands off to
 * the movement routine for the game mode. That routine steers the creep in straight segments
 * toward successive course points offset by (35,35), and marks it Dead with
 * DeathCauseReachedEndOfCourse set once it passes the course's end. Towers lower health through
 * Attack, which applies upgrades and the element matchup and pays out on the lethal hit, or
 * through DealDamage, which subtracts raw damage; non-lethal hits shrink the sprite through
 * Scaler. Once dead, Update and Draw run the death animation until it finishes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class Creep
    {
        #region multipliers
        /// <summary>
        /// Each constant is named attacker v creep, because dmgMultiplier switches on this creep's
        /// element first and the tower's second: a Fire tower hitting a Plant creep uses
        /// FirevPlant, 1.25, and hitting a Water creep uses FirevWater, 0.75. Fire, Water and Plant
        /// form a cycle of 1.25 and 0.75 pairs, while Electric gains only against Water and every
        /// element deals 1 to an Electric creep.
        /// </summary>
        private const float FirevWater = 0.75f;
        private const float FirevPlant = 1.25f;
        private const float FirevFire = 1f;
        private const float FirevElectric = 1f;

        private const float WatervFire = 1.25f;
        private const float WatervPlant = 0.75f;
        private const float WatervWater = 1f;
        private const float WatervElectric = 1f;

        private const float PlantvFire = 0.75f;
        private const float PlantvWater = 1.25f;
        private const float PlantvElectric = 1f;
        private const float PlantvPlant = 1f;

        private const float ElectricvFire = 1f;
        private const float ElectricvWater = 1.25f;
        private const float ElectricvPlant = 1f;
        private const float ElectricvElectric = 1f;
        #endregion

        /// <summary>
        /// Fixed creep speed on Impossible difficulty.
        /// </summary>
        const float impossibleSpeed = 115f;

        /// <summary>
        /// Multiplies speed in every movement method; SlowDown sets it to 0.25 and Update puts it
        /// back to 1 when slowTimeLeft runs out.
        /// </summary>
        float slowMultiplier = 1f;
        /// <summary>
        /// Pixels per second along the path; each constructor replaces this default, except the
        /// first one when the difficulty matches none of its four cases.
        /// </summary>
        float speed = 150f;

        /// <summary>
        /// Remaining slow time in milliseconds; Update subtracts each frame's elapsed milliseconds,
        /// and only while the creep is alive.
        /// </summary>
        float slowTimeLeft = 0f;

        /// <summary>
        /// Added to the negated view corner in CalculateSoundVolume, so sound distance is measured from
        /// that offset inside the view.
        /// </summary>
        readonly Vector2 listenerOffset = new Vector2(400, 240);
        /// <summary>
        /// Draw scale for the sprite; it starts at 1 and is replaced by Scaler after each
        /// non-lethal hit.
        /// </summary>
        float scale = 1f;
        /// <summary>
        /// When true, the next movement step recomputes Angle and distanceToGo toward the current
        /// target; it is set after a point is reached and by UpdatePath.
        /// </summary>
        bool change = true;

        #region Textures
        /// <summary>
        /// Shared by all creeps; Draw picks one by element, so each must be loaded before the first
        /// creep is drawn.
        /// </summary>
        public static Texture2D PlantCreepTexture;
        public static Texture2D WaterCreepTexture;
        public static Texture2D FireCreepTexture;
        public static Texture2D ElectricCreepTexture;
        #endregion
        ElementType element;
        /// <summary>
        /// In Random, Freestyle and Classic movement this is the last point passed and the target
        /// is the next index; in Multiplayer movement it is the target index itself.
        /// </summary>
        public int coursePosition;
        Vector2 position;
        /// <summary>
        /// True when the creep died by leaving the course, false when damage killed it.
        /// </summary>
        public bool DeathCauseReachedEndOfCourse;
        public bool HasBeenChecked = false;
        bool dead;

        /// <summary>
        /// Built at the spawn position; every death path calls its Update with the creep's current
        /// position before setting Dead.
        /// </summary>
        Actor deathActor;
        Game game;
        float health;
        int maxHealth;
        /// <summary>
        /// Radius 20; the constructors center it at position plus (20,20), and every movement step
        /// then moves it to the creep's position.
        /// </summary>
        public BoundingCircle bCircle;
        FreestyleCourse freestyleCourse;

        /// <summary>
        /// Boss creeps are drawn 1.25 times larger and shifted by bossDrawOffset, and their death
        /// animation is scaled by 1.25.
        /// </summary>
        public bool IsBoss;
        static readonly Vector2 bossDrawOffset = new Vector2(-10, -10);
        static readonly Vector2 bossMin2 = new Vector2(-5, -10);

        /// <summary>
        /// Lane indices into the map's two-dimensional Course array; only the multiplayer
        /// constructors set them, and MultiplayerMovement reads them.
        /// </summary>
        int spwnPos;
        int subSpwn;

        /// <summary>
        /// A second call while already slowed restarts the 150 ms timer rather than adding to it.
        /// </summary>
        public void SlowDown()
        {
            slowTimeLeft = 150f;
            slowMultiplier = .25f;
        }

        /// <summary>
        /// Linear falloff from 1 at the listener point to 0 at 1000 pixels: a creep 250 pixels away
        /// gives (1000 - 250) / 1000 = 0.75, and at 1000 or more the volume is 0.
        /// </summary>
        private float CalculateSoundVolume()
        {
            float distance = Vector2.Distance(-game.map.TopCorner[game.PlayingPlayer] + listenerOffset, position);
                        
            if (distance < 1000)
                return (1000 - distance) / 1000.0f;

            else
                return 0f;
        }

        /// <summary>
        /// Subtracts damage as given, with no element multiplier, upgrade bonus, bounty or kill
        /// credit, and unlike Attack it does not check Dead first.
        /// </summary>
        public void DealDamage(float dmg)
        {
            this.health -= dmg;

            if (game.game1.soundEffectPlayer.CanPlaySound)
                game.game1.soundEffectPlayer.PlaySound("hit", CalculateSoundVolume());

            if (this.health <= 0)
            {                
                // A new GameTime carries zero elapsed time, so this call hands the death actor the
                // position where the creep died.
                this.deathActor.Update(new GameTime(), this.position);
                Dead = true;
                DeathCauseReachedEndOfCourse = false;
                return;
            }
            // health is a float, so the fraction is a float: a creep at 50 of 100 health gets
            // Scaler(0.5), about 0.684.
            scale = Scaler(health / maxHealth);
        }

        /// <summary>
        /// Quadratic in the health fraction: 0 gives 0.35, 0.5 gives 0.038 × 0.25 + 0.649 × 0.5 +
        /// 0.35 ≈ 0.684, and 1 gives 1.037.
        /// </summary>
        float Scaler(float val)
        {
            return (.038f * (val * val)) + (.649f * val) + .35f;
        }

        /// <summary>
        /// Adds the tower owner's upgrade count for the attacker's element, times
        /// Game.UpgradeDamageMultiplier, to the base damage, then multiplies by the constant for
        /// attacker against this creep's element. With dmg 10 and no Fire upgrades, a Fire tower
        /// hitting a Water creep deals 10 × 0.75 = 7.5. TowerOwner indexes game.players.
        /// </summary>
        float dmgMultiplier(float dmg, ElementType attackerElement, int TowerOwner)
        {
            switch (element)
            {
                case ElementType.Electric:
                    switch (attackerElement)
                    {
                        case ElementType.Electric:
                            return (dmg + (game.players[TowerOwner].ElectricUpgrades * Game.UpgradeDamageMultiplier)) * ElectricvElectric;
                        case ElementType.Fire:
                            return (dmg + (game.players[TowerOwner].FireUpgrades * Game.UpgradeDamageMultiplier)) * FirevElectric;
                        case ElementType.Plant:
                            return (dmg + (game.players[TowerOwner].PlantUpgrades * Game.UpgradeDamageMultiplier)) * PlantvElectric;
                        case ElementType.Water:
                            return (dmg + (game.players[TowerOwner].WaterUpgrades * Game.UpgradeDamageMultiplier)) * WatervElectric;
                    }
                    break;
                case ElementType.Fire:
                    switch (attackerElement)
                    {
                        case ElementType.Electric:
                            return (dmg + (game.players[TowerOwner].ElectricUpgrades * Game.UpgradeDamageMultiplier)) * ElectricvFire;
                        case ElementType.Fire:
                            return (dmg + (game.players[TowerOwner].FireUpgrades * Game.UpgradeDamageMultiplier)) * FirevFire;
                        case ElementType.Plant:
                            return (dmg + (game.players[TowerOwner].PlantUpgrades * Game.UpgradeDamageMultiplier)) * PlantvFire;
                        case ElementType.Water:
                            return (dmg + (game.players[TowerOwner].WaterUpgrades * Game.UpgradeDamageMultiplier)) * WatervFire;
                    }
                    break;
                case ElementType.Plant:
                    switch (attackerElement)
                    {
                        case ElementType.Electric:
                            return (dmg + (game.players[TowerOwner].ElectricUpgrades * Game.UpgradeDamageMultiplier)) * ElectricvPlant;
                        case ElementType.Fire:
                            return (dmg + (game.players[TowerOwner].FireUpgrades * Game.UpgradeDamageMultiplier)) * FirevPlant;
                        case ElementType.Plant:
                            return (dmg + (game.players[TowerOwner].PlantUpgrades * Game.UpgradeDamageMultiplier)) * PlantvPlant;
                        case ElementType.Water:
                            return (dmg + (game.players[TowerOwner].WaterUpgrades * Game.UpgradeDamageMultiplier)) * WatervPlant;
                    }
                    break;
                case ElementType.Water:
                    switch (attackerElement)
                    {
                        case ElementType.Electric:
                            return (dmg + (game.players[TowerOwner].ElectricUpgrades * Game.UpgradeDamageMultiplier)) * ElectricvWater;
                        case ElementType.Fire:
                            return (dmg + (game.players[TowerOwner].FireUpgrades * Game.UpgradeDamageMultiplier)) * FirevWater;
                        case ElementType.Plant:
                            return (dmg + (game.players[TowerOwner].PlantUpgrades * Game.UpgradeDamageMultiplier)) * PlantvWater;
                        case ElementType.Water:
                            return (dmg + (game.players[TowerOwner].WaterUpgrades * Game.UpgradeDamageMultiplier)) * WatervWater;
                    }
                    break;
            }
            // Reached only when an element matches no case; the damage comes back with no upgrade
            // bonus.
            return dmg;
        }

        public ElementType Element { get { return element; } }
        public Vector2 Position { get { return position; } }
        /// <summary>
        /// Setting true plays the glass-break sound every time, even if the creep was already dead;
        /// setting false plays nothing.
        /// </summary>
        public bool Dead
        {
            get { return dead; }
            set 
            { 
                dead = value;

                if (dead)
                    game.game1.soundEffectPlayer.PlaySound("glassBreak", CalculateSoundVolume());
            }
        }
        public bool DeathAnimationDone { get { return deathActor.Done; } }
        /// <summary>
        /// easySpeed, mediumSpeed and hardSpeed grow linearly with the round number and cap at 140:
        /// round 10 gives 105 on easy, 117.5 on medium and 130 on hard, and hard hits the cap at
        /// round 13, where 142 is clamped to 140.
        /// </summary>
        float easySpeed { get { float tmp = 3 * (game.currentRoundNumber) + 75; if (tmp > 140) return 140; return tmp;} }
        float mediumSpeed { get { float tmp = 3.75f * (game.currentRoundNumber) + 80; if (tmp > 140) return 140; return tmp; } }
        float hardSpeed {get{float tmp = 4 * (game.currentRoundNumber) + 90; if (tmp > 140) return 140; return tmp; }}
        public float Health { get { return health; } }
        public int MaxHealth { get { return maxHealth; } }

        /// <summary>
        /// Returns true only on the hit that brings health to 0 or below; that hit pays the bounty
        /// and credits the kill to the tower owner. A creep already dead takes no more hits.
        /// </summary>
        public bool Attack(float dmg, ElementType element, int TowerOwner)
        {
            // This guard keeps bounty and kill credit to one payment per creep.
            if (Dead)
                return false;

            this.health -= dmgMultiplier(dmg, element, TowerOwner);

            if (game.game1.soundEffectPlayer.CanPlaySound)
                game.game1.soundEffectPlayer.PlaySound("hit", CalculateSoundVolume());

            if (this.health <= 0)
            {
                // Same death sequence as DealDamage: place the death actor, set Dead, which plays
                // the break sound, and mark the death as a kill.
                this.deathActor.Update(new GameTime(), this.position);
                Dead = true;
                DeathCauseReachedEndOfCourse = false;

                game.players[TowerOwner].Cash += game.currentRound.GetBounty();
                // Kill credit depends on the game type. A LiveGame adds 1 to the network gamer's
                // Tag, only while that player is playing, by unboxing it as int and storing the
                // sum back. A SplitScreenGame adds 1 to the lobby player's Tag, and a
                // SinglePlayerGame adds 1 to CreepsKilled.
                if (game as LiveGame != null)
                {
                    if (game.players[TowerOwner].IsPlaying)
                        (((LiveGame)game).session.FindGamerById((byte)game.players[TowerOwner].ID)).Tag = (int)((LiveGame)game).session.FindGamerById((byte)game.players[TowerOwner].ID).Tag + 1;
                }
                else if (game as SplitScreenGame != null)
                    Game1.lobby.players[Game1.lobby.FindPlayerByID(TowerOwner)].Tag += 1;
                else if (game as SinglePlayerGame != null)
                    game.players[TowerOwner].CreepsKilled += 1;
                return true;
            }
            // Only non-lethal hits reach this line, so a dead creep keeps its last scale.
            scale = Scaler(health / maxHealth);
            return false;
        }

        /// <summary>
        /// Creep for Random, Freestyle and Classic modes. Speed is fixed here from the difficulty
        /// and, below Impossible, from the round number at this moment.
        /// </summary>
        public Creep(ElementType element, Game game, Vector2 position, int health, bool bossCreep = false)
        {
            IsBoss = bossCreep;

            this.game = game;            
            this.element = element;
            this.position = position;
            Dead = false;
            DeathCauseReachedEndOfCourse = false;
            this.health = health;
            this.maxHealth = health;

            coursePosition = 0;

            switch (game.difficulty)
            {
                case GameDifficulty.Easy:
                    speed = easySpeed;
                    break;
                case GameDifficulty.Medium:
                    speed = mediumSpeed;
                    break;
                case GameDifficulty.Hard:
                    speed = hardSpeed;
                    break;
                case GameDifficulty.Impossible:
                    speed = impossibleSpeed;
                    break;
            }

            // Freestyle creeps take the map's course as it is now, with point 1 as the first
            // target.
            if (game.gameMode == GameMode.Freestyle)
            {
                freestyleCourse = ((FreestyleMap)game.map).Course;
                coursePosition = 0;
            }
            if (game.gameMode == GameMode.Classic && ((ClassicMap)game.map).IsTwoPath)
            {
                // pather is static, so each two-path classic creep flips it and copies the new
                // value. The first such creep gets true and follows course2, the next gets false
                // and follows course, and so on.
                aPath = pather = !pather;
                // Only ClassicMap4 moves spawns to fixed start points and sets walksStraightLine,
                // which makes the creep walk in a straight line.
                if (game.map is ClassicMap4)
                {
                    if (aPath)
                        this.position = new Vector2(415, -400);
                    else
                        this.position = new Vector2(-400, 412);
                    walksStraightLine = true;
                }
            }
            #region BoundingCircle

            bCircle = new BoundingCircle(new Vector2(this.position.X + 20, this.position.Y + 20), 20f);

            #endregion

            // The death actor starts at this.position, which for ClassicMap4 is already the moved
            // start point.
            deathActor = new CreepDeathActor(element, this.position);
            if (bossCreep)
                deathActor.scale = new Vector2(1.25f, 1.25f);
        }

        /// <summary>
        /// Multiplayer creep for MultiplayerMap1 lanes: speed is always hardSpeed whatever the
        /// difficulty, and the map must implement IFrameUpdatePath.
        /// </summary>
        public Creep(ElementType element, Game game, int health, MultiplayerMap1.SpawnPosition spwnPos, int subSpwn, bool bossCreep = false)
        {
            IsBoss = bossCreep;

            this.game = game;
            this.element = element;
            Dead = false;
            DeathCauseReachedEndOfCourse = false;
            this.health = health;
            this.maxHealth = health;

            coursePosition = 0;
            
            speed = hardSpeed;

            this.spwnPos = (int)spwnPos;
            this.subSpwn = subSpwn;

            // Spawns exactly on the lane's first point. MultiplayerMovement targets
            // CoursePoints[coursePosition] plus (35,35) and coursePosition is 0, so the first move
            // is a (35,35) step toward that same point.
            position = ((IFrameUpdatePath)game.map).Course[this.spwnPos, subSpwn].CoursePoints[0];
            coursePosition = 0;

            #region BoundingCircle

            bCircle = new BoundingCircle(new Vector2(this.position.X + 20, this.position.Y + 20), 20f);

            #endregion

            deathActor = new CreepDeathActor(element, position);
            if (bossCreep)
                deathActor.scale = new Vector2(1.25f, 1.25f);
        }

        /// <summary>
        /// Same as the MultiplayerMap1 constructor; the lane enum is cast to int, so both maps
        /// index Course the same way.
        /// </summary>
        public Creep(ElementType element, Game game, int health, MultiplayerMap2.SpawnPosition spwnPos, int subSpwn, bool bossCreep = false)
        {
            IsBoss = bossCreep;

            this.game = game;
            this.element = element;
            Dead = false;
            DeathCauseReachedEndOfCourse = false;
            this.health = health;
            this.maxHealth = health;

            coursePosition = 0;

            speed = hardSpeed;

            this.spwnPos = (int)spwnPos;
            this.subSpwn = subSpwn;

            position = ((IFrameUpdatePath)game.map).Course[this.spwnPos, subSpwn].CoursePoints[0];
            coursePosition = 0;

            #region BoundingCircle

            bCircle = new BoundingCircle(new Vector2(this.position.X + 20, this.position.Y + 20), 20f);

            #endregion

            deathActor = new CreepDeathActor(element, position);
            if (bossCreep)
                deathActor.scale = new Vector2(1.25f, 1.25f);
        }

        /// <summary>
        /// Freestyle only, and skipped once the creep is dead or past the last column. It re-reads
        /// the course and finds the point nearest the creep, taking the first one on ties. It then
        /// sets coursePosition one before it, so that point becomes the next target. If the nearest
        /// is point 3, coursePosition becomes 2; if it is point 0, -1 is clamped to 0 and point 1
        /// is targeted.
        /// </summary>
        public void UpdatePath()
        {
            if (game.gameMode == GameMode.Freestyle && pastLastColumn == false && Dead == false)
            {
                freestyleCourse = ((FreestyleMap)game.map).Course;

                int min = 0;
                for (int i = 0; i < freestyleCourse.CoursePoints.Length; i++)
                {
                    // Distances here use the raw points, without the (35,35) offset that movement
                    // adds to targets.
                    if (Vector2.Distance(freestyleCourse.CoursePoints[i], position) < Vector2.Distance(freestyleCourse.CoursePoints[min], position))
                        min = i;
                }
                coursePosition = min - 1;

                if (coursePosition < 0)
                    coursePosition = 0;

                change = true;
            }
        }

        #region Movement
        bool walksStraightLine = false;

        /// <summary>
        /// Set by FreestyleMovement once the creep passes the last grid column, after which
        /// UpdatePath no longer re-targets it.
        /// </summary>
        bool pastLastColumn = false;

        /// <summary>
        /// Steers along game.currentCourse. elapsed is this frame's travel in pixels: at speed 150
        /// a 16 ms frame moves 2.4 pixels, or 0.6 while slowed. Milliseconds is the integer
        /// millisecond component of the elapsed TimeSpan.
        /// </summary>
        private void RandomMovement(GameTime gameTime)
        {
            {
                float elapsed = slowMultiplier * speed * (gameTime.ElapsedGameTime.Milliseconds / 1000f);

                if (coursePosition + 1 < game.currentCourse.CoursePoints.Length)
                {
                    if (change)
                    {
                        // Heading and gaps are computed once per segment toward the next point
                        // offset by (35,35). Each frame subtracts the absolute step on each axis,
                        // and the segment ends when both gaps are 0 or below. The next heading is
                        // taken from the actual position, which absorbs any overshoot. From (0,0)
                        // toward a point at (65,-35) the target is (100,0): Angle is 0 and
                        // distanceToGo is (100,0), so only x must run down.
                        Angle = Math.Atan2(game.currentCourse.CoursePoints[coursePosition + 1].Y + 35 - position.Y, game.currentCourse.CoursePoints[coursePosition + 1].X + 35 - position.X);
                        distanceToGo = new Vector2(Math.Abs(position.X - (game.currentCourse.CoursePoints[coursePosition + 1].X + 35)), Math.Abs(position.Y - (game.currentCourse.CoursePoints[coursePosition + 1].Y + 35)));
                        change = false;
                    }
                    float xDist = (float)(Math.Cos(Angle)) * elapsed;
                    position.X += xDist;
                    distanceToGo.X -= xDist < 0 ? -xDist : xDist;
                    float yDist = (float)(Math.Sin(Angle)) * elapsed;
                    position.Y += yDist;
                    distanceToGo.Y -= yDist < 0 ? -yDist : yDist;

                    if (distanceToGo.X <= 0 && distanceToGo.Y <= 0)
                    {
                        coursePosition++;
                        change = true;
                    }
                }
                else
                    position.X += elapsed;

                bCircle.position = new Vector2(position.X, position.Y);

                //if position x is greater then 800 then the creep reached the end of the course
                if (position.X > 800)
                {
                    deathActor.Update(gameTime, this.position);
                    Dead = true;
                    DeathCauseReachedEndOfCourse = true;
                }
            }
        }

        /// <summary>
        /// Per-segment state shared by every movement routine: the remaining absolute x and y gap
        /// to the current target, and the heading in radians from Math.Atan2.
        /// </summary>
        Vector2 distanceToGo;
        double Angle;

        /// <summary>
        /// Same segment stepping as RandomMovement, over freestyleCourse. The exits come from the
        /// pathfinder grid width at 75 pixels per column. With 10 columns, pastLastColumn is set
        /// past x 675 and the creep dies past x 10 × 75 + 325 = 1075.
        /// </summary>
        private void FreestyleMovement(GameTime gameTime)
        {
            {
                float elapsed = slowMultiplier * speed * (gameTime.ElapsedGameTime.Milliseconds / 1000f);

                if (coursePosition + 1 < freestyleCourse.CoursePoints.Length)
                {
                    if (change)
                    {
                        Angle = Math.Atan2(freestyleCourse.CoursePoints[coursePosition + 1].Y + 35 - position.Y, freestyleCourse.CoursePoints[coursePosition + 1].X + 35 - position.X);
                        distanceToGo = new Vector2(Math.Abs(position.X - (freestyleCourse.CoursePoints[coursePosition + 1].X + 35)), Math.Abs(position.Y - (freestyleCourse.CoursePoints[coursePosition + 1].Y + 35)));
                        change = false;
                    }
                    float xDist = (float)(Math.Cos(Angle)) * elapsed;
                    position.X += xDist;
                    distanceToGo.X -= xDist < 0 ? -xDist : xDist;
                    float yDist = (float)(Math.Sin(Angle)) * elapsed;
                    position.Y += yDist;
                    distanceToGo.Y -= yDist < 0 ? -yDist : yDist;

                    if (distanceToGo.X <= 0 && distanceToGo.Y <= 0)
                    {
                        coursePosition++;
                        change = true;
                    }
                }
                else
                    position.X += elapsed;

                bCircle.position = new Vector2(position.X, position.Y);

                if (position.X > (((FreestyleMap)game.map).pathfinder.Map.Nodes.GetLength(0) - 1) * 75)
                        pastLastColumn = true;

                if (position.X > ((((FreestyleMap)game.map).pathfinder.Map.Nodes.GetLength(0)) * 75) + 325)
                {
                    deathActor.Update(gameTime, this.position);
                    Dead = true;
                    DeathCauseReachedEndOfCourse = true;
                }
            }
        }

        /// <summary>
        /// The target is CoursePoints[coursePosition] itself. When the index runs past the last
        /// point, the creep dies at once instead of walking on. bCircle is moved after that check.
        /// </summary>
        private void MultiplayerMovement(GameTime gameTime)
        {
            {
                float elapsed = slowMultiplier * speed * (gameTime.ElapsedGameTime.Milliseconds / 1000f);

                if (coursePosition < ((IFrameUpdatePath)game.map).Course[spwnPos, subSpwn].CoursePoints.Length)
                {
                    if (change)
                    {
                        Angle = Math.Atan2(((IFrameUpdatePath)game.map).Course[spwnPos, subSpwn].CoursePoints[coursePosition].Y + 35 - position.Y, ((IFrameUpdatePath)game.map).Course[spwnPos, subSpwn].CoursePoints[coursePosition].X + 35 - position.X);
                        distanceToGo = new Vector2(Math.Abs(position.X - (((IFrameUpdatePath)game.map).Course[spwnPos, subSpwn].CoursePoints[coursePosition].X + 35)), Math.Abs(position.Y - (((IFrameUpdatePath)game.map).Course[spwnPos, subSpwn].CoursePoints[coursePosition].Y + 35)));
                        change = false;
                    }
                    float xDist = (float)(Math.Cos(Angle)) * elapsed;
                    position.X += xDist;
                    distanceToGo.X -= xDist < 0 ? -xDist : xDist;
                    float yDist = (float)(Math.Sin(Angle)) * elapsed;
                    position.Y += yDist;
                    distanceToGo.Y -= yDist < 0 ? -yDist : yDist;

                    if (distanceToGo.X <= 0 && distanceToGo.Y <= 0)
                    {
                        coursePosition++;
                        change = true;
                    }
                }
                else
                {
                    deathActor.Update(gameTime, this.position);
                    Dead = true;
                    DeathCauseReachedEndOfCourse = true;
                }
                bCircle.position = new Vector2(position.X, position.Y);
            }
        }

        /// <summary>
        /// Static and private, and toggled only in the first constructor, so the alternation runs
        /// across all creeps created.
        /// </summary>
        static bool pather = false;
        /// <summary>
        /// True follows course2 and, in straight-line mode, moves down; false follows course and
        /// moves right.
        /// </summary>
        private bool aPath;

        /// <summary>
        /// Follows course or course2 with the same segment stepping as RandomMovement. Past the
        /// last point it moves right if that point's x is at least 100 and left otherwise. It dies
        /// once its x passes the last point's x: beyond it when that x is 0 or more, below it when
        /// negative. A last point at x -70 sends the creep left, and it dies once x is under -70.
        /// </summary>
        private void ClassicMovement(GameTime gameTime)
        {
            {
                float elapsed = slowMultiplier * speed * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                if (!walksStraightLine)
                {
                    if (!aPath)
                    {
                        if (coursePosition + 1 < game.map.course.CoursePoints.Length)
                        {
                            if (change)
                            {
                                Angle = Math.Atan2(game.map.course.CoursePoints[coursePosition + 1].Y + 35 - position.Y, game.map.course.CoursePoints[coursePosition + 1].X + 35 - position.X);
                                distanceToGo = new Vector2(Math.Abs(position.X - (game.map.course.CoursePoints[coursePosition + 1].X + 35)), Math.Abs(position.Y - (game.map.course.CoursePoints[coursePosition + 1].Y + 35)));
                                change = false;
                            }
                            float xDist = (float)(Math.Cos(Angle)) * elapsed;
                            position.X += xDist;
                            distanceToGo.X -= xDist < 0 ? -xDist : xDist;
                            float yDist = (float)(Math.Sin(Angle)) * elapsed;
                            position.Y += yDist;
                            distanceToGo.Y -= yDist < 0 ? -yDist : yDist;

                            if (distanceToGo.X <= 0 && distanceToGo.Y <= 0)
                            {
                                coursePosition++;
                                change = true;
                            }
                        }
                        else
                        {
                            if (game.map.course.CoursePoints[game.map.course.CoursePoints.Length - 1].X >= 100)
                                position.X += elapsed;
                            else
                                position.X -= elapsed;
                        }

                        bCircle.position = new Vector2(position.X, position.Y);

                        if (game.map.course.CoursePoints[game.map.course.CoursePoints.Length - 1].X >= 0)
                        {
                            if (position.X > game.map.course.CoursePoints[game.map.course.CoursePoints.Length - 1].X)
                            {
                                deathActor.Update(gameTime, this.position);
                                Dead = true;
                                DeathCauseReachedEndOfCourse = true;
                            }
                        }
                        else
                            if (position.X < game.map.course.CoursePoints[game.map.course.CoursePoints.Length - 1].X)
                            {
                                deathActor.Update(gameTime, this.position);
                                Dead = true;
                                DeathCauseReachedEndOfCourse = true;
                            }
                    }
                    else
                    {
                        if (coursePosition + 1 < game.map.course2.CoursePoints.Length)
                        {
                            if (change)
                            {
                                Angle = Math.Atan2(game.map.course2.CoursePoints[coursePosition + 1].Y + 35 - position.Y, game.map.course2.CoursePoints[coursePosition + 1].X + 35 - position.X);
                                distanceToGo = new Vector2(Math.Abs(position.X - (game.map.course2.CoursePoints[coursePosition + 1].X + 35)), Math.Abs(position.Y - (game.map.course2.CoursePoints[coursePosition + 1].Y + 35)));
                                change = false;
                            }
                            float xDist = (float)(Math.Cos(Angle)) * elapsed;
                            position.X += xDist;
                            distanceToGo.X -= xDist < 0 ? -xDist : xDist;
                            float yDist = (float)(Math.Sin(Angle)) * elapsed;
                            position.Y += yDist;
                            distanceToGo.Y -= yDist < 0 ? -yDist : yDist;

                            if (distanceToGo.X <= 0 && distanceToGo.Y <= 0)
                            {
                                coursePosition++;
                                change = true;
                            }
                        }
                        else
                        {
                            if (game.map.course2.CoursePoints[game.map.course2.CoursePoints.Length - 1].X >= 100)
                                position.X += elapsed;
                            else
                                position.X -= elapsed;
                        }

                        bCircle.position = new Vector2(position.X, position.Y);

                        if (game.map.course2.CoursePoints[game.map.course2.CoursePoints.Length - 1].X >= 0)
                        {
                            if (position.X > game.map.course2.CoursePoints[game.map.course2.CoursePoints.Length - 1].X)
                            {
                                deathActor.Update(gameTime, this.position);
                                Dead = true;
                                DeathCauseReachedEndOfCourse = true;
                            }
                        }
                        else
                            if (position.X < game.map.course2.CoursePoints[game.map.course2.CoursePoints.Length - 1].X)
                            {
                                deathActor.Update(gameTime, this.position);
                                Dead = true;
                                DeathCauseReachedEndOfCourse = true;
                            }
                    }
                }
                else
                {
                    // Straight-line mode: aPath creeps move down and the others right, each dying
                    // once that coordinate reaches 1200.
                    if (aPath)
                        position.Y += elapsed;
                    else
                        position.X += elapsed;

                    bCircle.position = new Vector2(position.X, position.Y);
                    if (aPath)
                    {
                        if (position.Y >= 1200)
                        {
                            deathActor.Update(gameTime, this.position);
                            Dead = true;
                            DeathCauseReachedEndOfCourse = true;
                        }
                    }
                    else
                        if (position.X >= 1200)
                        {
                            deathActor.Update(gameTime, this.position);
                            Dead = true;
                            DeathCauseReachedEndOfCourse = true;
                        }
                }
            }
        }
        #endregion

        #region Update Draw
        /// <summary>
        /// Slow countdown and movement run only while alive; a dead creep just advances its death
        /// animation at its last position. A game mode outside the four cases leaves the creep in
        /// place.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!Dead)
            {
                if (slowTimeLeft > 0)
                {
                    // With a 150 ms slow and 16 ms frames, the multiplier returns to 1 on the
                    // tenth frame, when 150 - 160 drops below 0, before that frame's movement.
                    slowTimeLeft -= gameTime.ElapsedGameTime.Milliseconds;

                    if (slowTimeLeft <= 0)
                        slowMultiplier = 1;
                }

                switch (game.gameMode)
                {
                    case GameMode.Random:
                        RandomMovement(gameTime);
                        break;
                    case GameMode.Freestyle:
                        FreestyleMovement(gameTime);
                        break;
                    case GameMode.Classic:
                        ClassicMovement(gameTime);
                        break;
                    case GameMode.Multiplayer:
                        MultiplayerMovement(gameTime);
                        break;
                }
            }
            else
                deathActor.Update(gameTime, position);
        }

        /// <summary>
        /// Draws health, truncated to a whole number, over the maximum, 50 pixels up and left of
        /// the screen position (world position plus the playing player's TopCorner); health 37.6 of
        /// 50 reads 37/50.
        /// </summary>
        public void DrawUI(SpriteBatch sb)
        {
            sb.DrawString(MainMenu.SmallerFont, ((int)health).ToString() + "/" + maxHealth.ToString(), new Vector2(position.X + game.map.TopCorner[game.PlayingPlayer].X - 50, position.Y + game.map.TopCorner[game.PlayingPlayer].Y - 50), Color.White);
        }

        /// <summary>
        /// A live creep draws its element texture at its screen position with origin (20,20).
        /// Bosses use 1.25 times the scale and are shifted by (-10,-10), so a boss at half health
        /// draws at about 0.684 × 1.25 ≈ 0.855. Once dead, only the death animation draws, and
        /// nothing is drawn after it is done.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            
            if (!Dead)
            {
                switch (element)
                {
                    #region basic
                    case ElementType.Fire:
                        sb.Draw(FireCreepTexture, position + game.map.TopCorner[game.PlayingPlayer] + (!IsBoss ? Vector2.Zero:bossDrawOffset),  null, Color.White, 0, new Vector2(20f, 20f), !IsBoss ? scale : scale * 1.25f, SpriteEffects.None, 0);
                        break;
                    case ElementType.Electric:
                        sb.Draw(ElectricCreepTexture, position + game.map.TopCorner[game.PlayingPlayer] + (!IsBoss ? Vector2.Zero : bossDrawOffset), null, Color.White, 0, new Vector2(20f, 20f), !IsBoss ? scale : scale * 1.25f, SpriteEffects.None, 0);
                        break;
                    case ElementType.Plant:
                        sb.Draw(PlantCreepTexture, position + game.map.TopCorner[game.PlayingPlayer] + (!IsBoss ? Vector2.Zero : bossDrawOffset), null, Color.White, 0, new Vector2(20f, 20f), !IsBoss ? scale : scale * 1.25f, SpriteEffects.None, 0);
                        break;
                    case ElementType.Water:
                        sb.Draw(WaterCreepTexture, position + game.map.TopCorner[game.PlayingPlayer] + (!IsBoss ? Vector2.Zero : bossDrawOffset), null, Color.White, 0, new Vector2(20f, 20f), !IsBoss ? scale : scale * 1.25f, SpriteEffects.None, 0);
                        break;
                        #endregion
                }
            }
            else if (!DeathAnimationDone)
                deathActor.Draw(sb);
        }
        #endregion
    }
}
