/*
 * Base for area effects that structures carry. Update accumulates elapsed time and, once
 * repeatTime is reached, hands its square area and itself to the current round. Subclasses
 * implement DoEffect for a single creep and may set Done.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public abstract class SpecialEffect
    {

        /// <summary>
        /// Returns if this effect is done.
        /// </summary>
        public bool Done { get; protected set; }

        private BoundingRectangle rect;
        private float repeatTime;
        private float msSinceLastApply;

        public SpecialEffect(float repeatTime, Vector2 position, float radius)
        {
            // The size is 2*radius, but the offset is a fixed 34. The square is centred on
            // position when radius is 34, which both shown effects pass.
            rect = new BoundingRectangle(position - new Vector2(34, 34), new Vector2(radius * 2, radius * 2));
            this.repeatTime = repeatTime;
        }

        public abstract void DoEffect(Creep creep);

        /// <summary>
        /// Updates this effect.
        /// </summary>
        /// <param name="gameTime">Represents the game time.</param>
        public void Update(GameTime gameTime)
        {
            // Uses whole elapsed milliseconds of the current frame.
            this.msSinceLastApply += gameTime.ElapsedGameTime.Milliseconds;
            if (this.msSinceLastApply >= this.repeatTime)
            {
                Game1.game.currentRound.DoEffectToCreepsInsideCircle(this.rect, this);
                // Resets to 0, not by subtracting, so overshoot is dropped. With 16 ms frames the
                // effect fires at 112 ms, and every 112 ms after that.
                this.msSinceLastApply = 0;
            }
        }
    }
}
