/*
 * Horizontal slider whose knob position comes from an integer value clamped to 0..maxValue across
 * a 470-unit bar. The value can be set directly or nudged by the left thumbstick on each update,
 * and both paths place the knob the same way. The end-cap texture must be loaded before
 * construction because its width places the left cap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Orb_Tower_Defense
{
    public class Slider
    {
        public static Texture2D SliderEndTexture, SliderBarTexture, SliderTexture;

        //0 - left, 1 - right
        Vector2 [] endPos;
        Vector2 sliderPos, position;
        int value, maxValue;
        public int Value { get { return value; } }

        public Slider(Vector2 position, int value, int maxValue)
        {
            this.position = position;
            this.endPos = new Vector2[2];
            endPos[0] = position - new Vector2(SliderEndTexture.Width, 0);
            endPos[1] = position + new Vector2(470, 0);

            this.value = value;
            this.maxValue = maxValue;
            SetValue(value);
        }

        public void SetValue(int value)
        {
            this.value = value;

            if(value < 0)
                this.value = 0;
            else if(value > maxValue)
                this.value = maxValue;

            // The knob snaps near the ends: with maxValue 100, values up to 5 sit at x - 5 and
            // values from 95 sit at x + 455; a value of 50 gives 0.5 * 470 - 10 = 225.
            if ((float)this.value / (float)maxValue <= 0.05f)
            {
                sliderPos = position;
                sliderPos.X -= 5;
                return;
            }
            else if ((float)this.value / (float)maxValue >= 0.95f)
            {
                sliderPos = position;
                sliderPos.X += 455;
                return;
            }


            sliderPos = position + new Vector2((float)this.value / (float)maxValue * 470 - 10, 0);

        }

        public void Update(int player, GamePadThumbSticks ts)
        {
            // The cast truncates toward zero, so a tilt under 0.4 either way moves nothing, and
            // full tilt moves 2 per update (2.5 truncated).
            value += (int)(2.5f * ts.Left.X);

            if (value < 0)
                value = 0;
            else if (value > maxValue)
                value = maxValue;

            if ((float)value / (float)maxValue <= 0.05f)
            {
                sliderPos = position;
                sliderPos.X -= 5;
                return;
            }
            else if ((float)value / (float)maxValue >= 0.95f)
            {
                sliderPos = position;
                sliderPos.X += 455;
                return;
            }

            sliderPos = position + new Vector2((float)value / (float)maxValue * 470 - 10, 0);
        }

        public void Draw(SpriteBatch sb)
        {
            sb.Draw(SliderBarTexture, position, Color.White);
            sb.Draw(SliderEndTexture, endPos[0], Color.White);
            sb.Draw(SliderEndTexture, endPos[1], Color.White);
            // The knob is drawn after the bar and both caps.
            sb.Draw(SliderTexture, sliderPos, Color.White);
        }

        /// <summary>
        /// Same layout, tinted with the given colour.
        /// </summary>
        public void Draw(SpriteBatch sb, Color color)
        {
            sb.Draw(SliderBarTexture, position, color);
            sb.Draw(SliderEndTexture, endPos[0], color);
            sb.Draw(SliderEndTexture, endPos[1], color);
            sb.Draw(SliderTexture, sliderPos, color);
        }
    }
}
