/*
 * Defines a slow-down structure that lasts 10000 ms and carries a SlowDownEffect. It also defines
 * the living and death sprite actors it switches between.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class SlowDownStructure : SpecialStructure
    {
        public const int Price = 75;

        /// <summary>
        /// The effect never sets Done and there is no override, so only this 10000 ms timer ends
        /// it.
        /// </summary>
        public SlowDownStructure(Vector2 position)
            : base(10000, new SlowDownStructureActor(position), new SlowDownStructureDeathActor(position), new SlowDownEffect(position))
        {
        }
    }

    public class SlowDownStructureActor : Actor
    {
        /// <summary>
        /// Static sprite data read when each actor is constructed; assign it before creating any
        /// structure.
        /// </summary>
        public static Texture2D Texture;
        public static Vector2 FrameSize;
        public static Vector2 NumberOfFrames;
        public static int MaxFrames;
        public static int FPS;

        public SlowDownStructureActor(Vector2 position)
            : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, true)
        {
        }
    }

    public class SlowDownStructureDeathActor : Actor
    {
        public static Texture2D Texture;
        public static Vector2 FrameSize;
        public static Vector2 NumberOfFrames;
        public static int MaxFrames;
        public static int FPS;

        public SlowDownStructureDeathActor(Vector2 position)
            : base(Texture, FrameSize, NumberOfFrames, MaxFrames, FPS, position, false)
        {
        }
    }
}
