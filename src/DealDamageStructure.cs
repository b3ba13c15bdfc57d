/*
 * Defines a timed structure that carries a DealDamageEffect and ends early once that effect
 * reports Done. It also defines the two sprite actors it swaps between, one while alive and one
 * for its death animation.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class DealDamageStructure : SpecialStructure
    {
        public const int Price = 100;

        /// <summary>
        /// 600000 ms lifetime; in practice the effect finishing usually ends it first.
        /// </summary>
        public DealDamageStructure(Vector2 position)
            : base(600000, new DealDamageStructureActor(position), new DealDamageStructureDeathActor(position), new DealDamageEffect(position))
        {
        }

        public override void Update(GameTime gameTime)
        {
            // Set before base.Update so the base switches to the death animation in this same
            // update.
            if(this.effect.Done)
                this.Dead = true;

            base.Update(gameTime);
        }
    }

    public class DealDamageStructureActor : Actor
    {
        /// <summary>
        /// Static sprite data read by every constructor call, so it must be assigned before the
        /// first structure is built.
        /// </summary>
        public static Texture2D Texture;
        public static Vector2 FrameSize;
        public static Vector2 NumberOfFrames;
        public static int MaxFrames;
        public static int FPS;

        public DealDamageStructureActor(Vector2 position)
            : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
        {
        }
    }

    public class DealDamageStructureDeathActor : Actor
    {
        /// <summary>
        /// Same static setup rule as the living actor; these values drive the death animation that
        /// SpecialStructure plays to completion.
        /// </summary>
        public static Texture2D Texture;
        public static Vector2 FrameSize;
        public static Vector2 NumberOfFrames;
        public static int MaxFrames;
        public static int FPS;

        public DealDamageStructureDeathActor(Vector2 position)
            : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
        {
        }
    }
}
