/*
 * Base for a two-stage visual attack: actor1 is drawn and polled while drawUpdateActor1 is set,
 * and subclasses then switch to actor2. Update checks each active actor's Done flag and calls the
 * matching hook, and Draw shows one actor, preferring actor1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public abstract class Effect
    {
        protected Actor actor1, actor2;
        protected Vector2 position;
        protected bool done, drawUpdateActor1, drawUpdateActor2;

        protected abstract void DealDamage();
        public bool Done { get { return done; } }

        public Effect(Vector2 position, Actor actor1, Actor actor2)
        {
            this.position = position;

            this.actor1 = actor1;
            this.actor2 = actor2;

            drawUpdateActor1 = true;
            drawUpdateActor2 = false;

            done = false;
        }

        protected void MoveTowardsPoint(Vector2 point, float speed,
            GameTime gameTime)
        {
            double angle = Math.Atan2(point.Y - position.Y, point.X - position.X);
            // Elapsed Milliseconds is the millisecond part of the frame time, so speed is in units
            // per second: 300 over a 16 ms frame moves 4.8 units along the angle to the point.
            float movement = speed * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000);
            position.X += (float)Math.Cos(angle) * movement;
            position.Y += (float)Math.Sin(angle) * movement;
        }

        protected virtual void Actor1Done()
        {
        }

        protected virtual void Actor2Done()
        {
        }

        /// <summary>
        /// A hook fires only while its stage flag is still set, so a subclass that clears
        /// drawUpdateActor1 before calling this never gets Actor1Done from here.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (drawUpdateActor1 && actor1.Done)
            {
                Actor1Done();
            }

            if (drawUpdateActor2 && actor2.Done)
            {
                Actor2Done();
            }
        }

        public virtual void Draw(SpriteBatch sb)
        {
            if (drawUpdateActor1)
                actor1.Draw(sb);
            else if (drawUpdateActor2)
                actor2.Draw(sb);
        }
    }
}
