/*
 * Base for modal text boxes. It lays out centred lines starting at y=160, fades their colour in on
 * each Update, and draws them over a fixed background texture. Subclasses add buttons and decide
 * what AButtonDown does.
 */
namespace Orb_Tower_Defense
{
    using System.Collections.Generic;

	using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Graphics;

	public abstract class MessageBox
    {
        protected Color color;
        public static Texture2D AreYouSureUITexture;
        public static SpriteFont AreYouSureFont;

        private List<MainMenu.Line> lines;

		public MessageBox(string[] text)
		{
			lines = new List<MainMenu.Line>();
			// Passed by ref so each Line constructor can advance it for the next line.
			float y = 160;
			for (int i = 0; i < text.Length; i++)
			{
				lines.Add(new MainMenu.Line(MainMenu.Line.Font.AreYouSure, text[i], ref y, MainMenu.Line.Align.Center));
			}
			// Starts as dim, semi-transparent grey; Update raises it to full white.
			color = new Color(75, 75, 75, 75);
		}

		public virtual void Update(GameTime gameTime, int player)
		{
			// Adds 17 to every channel per Update until 255. Starting at 75, ten updates reach 245
			// and the eleventh clamps to 255.
			if (color.A != 255)
			{
				if (color.A + 17 > 255)
				{
					color.A = color.B = color.G = color.R = 255;
				}
				else
				{
					color.A = color.B = color.G = color.R = (byte)(color.A + 17);
				}
			}
		}

		public abstract void AButtonDown();

		public virtual void Draw(SpriteBatch sb)
		{
			// The background uses White, so only the text fades in.
			sb.Draw(AreYouSureUITexture, Vector2.Zero, Color.White);
			for (int i = 0; i < lines.Count; i++)
			{
				lines[i].Draw(sb, color);
			}
		}

    }
}
