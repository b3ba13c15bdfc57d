/*
 * Message box with a single green "Ok" button and a dot below it. Pressing A plays a click and
 * calls the IOk receiver.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Audio;


    public class MessageBoxOk : MessageBox
    {
        Vector2 OkPos;
        Vector2 DotPos;
        IOk iOk;

        public MessageBoxOk(IOk iOk, string[] text)
            : base(text)
        {
            this.iOk = iOk;
            // X centres the AreYouSureFont width of "Ok" on an 800-px screen. Y is two font line
            // heights below the first text line at 160.
            OkPos = new Vector2((800 - AreYouSureFont.MeasureString("Ok").X) / 2, 160 + AreYouSureFont.MeasureString("A").Y * 2);
            // Places the dot under the word, centred for a 26-px dot and 10 px above the bottom of
            // the text.
            DotPos = new Vector2(OkPos.X + 2 + (MainMenu.SmallerFont.MeasureString("Ok").X - 26) / 2, OkPos.Y + MainMenu.SmallerFont.MeasureString("Ok").Y - 10);
        }

		public override void AButtonDown()
		{
			// The click plays only when MainMenu.game1 is set; the callback runs either way.
			if (MainMenu.game1 != null)
				MainMenu.game1.soundEffectPlayer.PlaySound("click");

			iOk.Ok();
		}

        public override void Draw(SpriteBatch sb)
        {
            base.Draw(sb);
            // Multiplying by green keeps the button tinted while it fades in with the rest of the
            // box.
            sb.DrawString(MainMenu.SmallerFont, "Ok", OkPos, new Color((color.ToVector4() * MainMenu.green.ToVector4())));
            sb.Draw(MainMenu.PlayMenu.DotTexture, DotPos, null, new Color((color.ToVector4() * MainMenu.green.ToVector4())), 0, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
        }
    }
}
