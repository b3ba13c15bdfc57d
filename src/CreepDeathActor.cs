using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Death effect shown in a creep's place once it dies or leaves the course; the textures are
    /// shared by every instance.
    /// </summary>
    public class CreepDeathActor : Actor
    {
        public static Texture2D WaterCreepDeathActor;
        public static Texture2D FireCreepDeathActor;
        public static Texture2D PlantCreepDeathActor;
        public static Texture2D ElectricCreepDeathActor;

        ElementType element;

        public override void Update(GameTime gameTime, Vector2? position)
        {
            base.Update(gameTime, position);            
        }
    }
}
