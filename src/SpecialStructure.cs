/*
 * A placed structure with a lifetime in milliseconds. While it lives, it runs its effect and
 * animates its normal actor. Once Dead, it plays the death actor once until that animation
 * finishes. Update and Draw both branch on Dead and DeathAnimationDone, so after the death
 * animation the structure does nothing.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public abstract class SpecialStructure
    {

        /// <summary>
        /// Remaining lifetime in milliseconds, counted down by Update.
        /// </summary>
        private float duration;

        private Actor actor;
        private Actor deathActor;
        protected SpecialEffect effect;

        /// <summary>
        /// Returns if this structure is dead.
        /// </summary>
        public bool Dead { get; protected set; }

        /// <summary>
        /// Returns if the death animation is done.
        /// </summary>
        public bool DeathAnimationDone { get; private set; }

        /// <summary>
        /// Takes ownership of both actors and the effect; none may be null, since Update and Draw
        /// call them directly.
        /// </summary>
        public SpecialStructure(float duration, Actor actor, Actor deathActor, SpecialEffect effect)
        {
            this.duration = duration;
            this.actor = actor;
            this.deathActor = deathActor;
            this.effect = effect;
        }

        /// <summary>
        /// Updates this structure.
        /// </summary>
        /// <param name="gameTime">Represents the game time.</param>
        public virtual void Update(GameTime gameTime)
        {
            // Whole milliseconds of the frame are subtracted each update.
            this.duration -= gameTime.ElapsedGameTime.Milliseconds;

            // Running out of time marks the structure Dead. The effect runs only while time
            // remains.
            if (duration <= 0)
            {
                this.Dead = true;
            }
            else
            {
                this.effect.Update(gameTime);
            }

            // Subclasses may set Dead earlier. This branch then switches to the death actor in the
            // same update.
            if (!this.Dead)
            {
                this.actor.Update(gameTime);
            }
            else
            {
                if (!this.DeathAnimationDone)
                {
                    this.deathActor.Update(gameTime);
                    // Set only when PercentageDone is exactly 1. After that the death actor is no
                    // longer updated or drawn.
                    this.DeathAnimationDone = this.deathActor.PercentageDone == 1;
                }
            }
        }

        /// <summary>
        /// Draws this structure.
        /// </summary>
        /// <param name="sb">Represents the spritebatch.</param>
        public void Draw(SpriteBatch sb)
        {
            // Mirrors Update: the living actor, then the death animation, then nothing.
            if (!this.Dead)
            {
                this.actor.Draw(sb);
            }
            else
            {
                if (!this.DeathAnimationDone)
                    this.deathActor.Draw(sb);
            }
        }
    }
}
