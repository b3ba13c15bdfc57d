using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
    public class TowerActor : Actor
    {
        public static Texture2D ElectricTowerActorTexture;
        public static Texture2D WaterTowerActorTexture;
        public static Texture2D FireTowerActorTexture;
        public static Texture2D PlantTowerActorTexture;
        /// <summary>
        /// Offset added to every position set through this class so tower sprites line up despite
        /// differing texture pivots.
        /// </summary>
        static readonly Vector2 adder = new Vector2(37, 37); // just so no tower gets messed up with different texture pivots :\ hack I know

        bool pulse = false;

        //A sheet of four 75x75 frames in a row, played once on each pulse
        public TowerActor(ElementType element, Vector2 position)
            : base(GetTexture(element), new Vector2(75, 75), new Vector2(4, 0), 4, 16, position + adder)
        {
        }

        //Picks the tower texture of the element
        static Texture2D GetTexture(ElementType element)
        {
            switch (element)
            {
                case ElementType.Water:
                    return WaterTowerActorTexture;
                case ElementType.Fire:
                    return FireTowerActorTexture;
                case ElementType.Plant:
                    return PlantTowerActorTexture;
                default:
                    return ElectricTowerActorTexture;
            }
        }

        /// <summary>
        /// This hides the base property with a setter only. Writes through an Actor reference skip
        /// the offset, and reads fall back to the base getter.
        /// </summary>
        public Vector2 Position
        {
            set
            {
                base.Position = value + adder;
            }
        }

        public bool Pulse
        {
            get
            {
                return pulse;
            }
            set
            {
                pulse = value;
                // Turning pulse on restarts the animation from the first frame; turning it off
                // leaves the current frame as it is.
                if (value == true)
                {
                    Done = false;
                    StartOver();
                }
            }
        }

        public override void Update(GameTime gameTime, Vector2? position = null)
        {
            // Adding to a null position stays null, so with no position given the actor keeps its
            // place.
            base.Update(gameTime, position + adder);

            // Pulse switches itself off once a non-looping animation finishes.
            if (pulse && Done)
            {
                pulse = false;
            }
        }

        public void DrawDarkened(SpriteBatch sb)
        {
            //this is because it's relative to the screen, not the map, the map doesn't rotate
            sb.Draw(texture, position + Game1.game.map.TopCorner[Game1.game.PlayingPlayer], drawRect, Color.Gray, rotation, origin, scale, SpriteEffects.None, 0);
        }
    }
}
