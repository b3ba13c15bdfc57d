/*
 * Death animation for a creep, built from the sprite sheet for the creep's element at the creep's
 * position and otherwise left to Actor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class CreepDeathActor : Actor
    {
        /// <summary>
        /// GetTexture reads these sheets whenever an actor is constructed, so they must be loaded
        /// before the first creep is created.
        /// </summary>
        public static Texture2D WaterCreepDeathActor;
        public static Texture2D FireCreepDeathActor;
        public static Texture2D PlantCreepDeathActor;
        public static Texture2D ElectricCreepDeathActor;

        ElementType element;

        //A sheet of four 40x40 frames in a row, played once
        public CreepDeathActor(ElementType element, Vector2 position)
            : base(GetTexture(element), new Vector2(40, 40), new Vector2(4, 0), 4, 12, position)
        {
            this.element = element;
        }

        //Picks the death animation of the creep's element
        static Texture2D GetTexture(ElementType element)
        {
            switch (element)
            {
                case ElementType.Water:
                    return WaterCreepDeathActor;
                case ElementType.Fire:
                    return FireCreepDeathActor;
                case ElementType.Plant:
                    return PlantCreepDeathActor;
                // Any element other than Water, Fire or Plant gets the Electric sheet.
                default:
                    return ElectricCreepDeathActor;
            }
        }

        /// <summary>
        /// Adds nothing beyond Actor.Update.
        /// </summary>
        public override void Update(GameTime gameTime, Vector2? position)
        {
            base.Update(gameTime, position);            
        }
    }
}
