/*
 * Yes/No dialog driven by a gamepad. The left stick or D-pad moves the highlight between Yes and
 * No, with a 200 ms cooldown between switches. AButtonDown reports the highlighted choice to the
 * IYesNo receiver, passing this box. The A press itself is detected by subclasses or owners, which
 * call AButtonDown.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework.Audio;


    public class MessageBoxYesNo : MessageBox
    {

        /// <summary>
        /// Optional owner given at construction. Receivers get the box in Yes/No and can read this
        /// to tell which dialog answered.
        /// </summary>
        public object Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// True means "Yes" is highlighted; the constructor starts with Yes.
        /// </summary>
        private bool yesSelected;

        IYesNo iYesNo;

        private Vector2 yes;
        private Vector2 no;
        private Vector2 dot1;
        private Vector2 dot2;

        /// <summary>
        /// Milliseconds left before another selection change is allowed; zero or below means ready.
        /// </summary>
        private int delay;

        public MessageBoxYesNo(IYesNo iYesNo, string[] text, object parent = null)
            : base(text)
        {
            this.Parent = parent;
            this.iYesNo = iYesNo;
            // Fixed X positions place the two words side by side. Y sits two AreYouSureFont lines
            // below 160.
            yes = new Vector2(291, 160 + AreYouSureFont.MeasureString("A").Y * 2);
            no = new Vector2(437.5f, 160 + AreYouSureFont.MeasureString("A").Y * 2);

            dot1 = new Vector2(yes.X + 2 + (MainMenu.SmallerFont.MeasureString("Yes").X - 26) / 2, yes.Y + MainMenu.SmallerFont.MeasureString("Yes").Y - 10);
            // Uses yes.Y and the "Yes" height so both dots sit on the same row.
            dot2 = new Vector2(no.X + 2 + (MainMenu.SmallerFont.MeasureString("No").X - 26) / 2, yes.Y + MainMenu.SmallerFont.MeasureString("Yes").Y - 10);
            
            yesSelected = true;
        }

        public override void Update(GameTime gameTime, int player)
        {
            // The fade runs first, then the cooldown, then input.
            base.Update(gameTime, player);
            // Only counts down while positive and may overshoot below zero, which Selecting still
            // treats as ready.
            if (delay > 0)
                delay -= gameTime.ElapsedGameTime.Milliseconds;
                        
            // The stick is read every frame. After it, at most one D-pad direction is passed on,
            // checked in the order Down, Up, Left, Right.
            Selecting(Game1.newGamePadState[player].ThumbSticks);

            if (Game1.newGamePadState[player].DPad.Down == ButtonState.Pressed)
            {
                // If the stick already switched the highlight this frame, the cooldown it set
                // blocks this second call.
                Selecting(Game.DPad(Game1.DPad.Down));
            }
            else
            {
                if (Game1.newGamePadState[player].DPad.Up == ButtonState.Pressed)
                {
                    Selecting(Game.DPad(Game1.DPad.Up));
                }
                else
                {
                    if (Game1.newGamePadState[player].DPad.Left == ButtonState.Pressed)
                    {
                        Selecting(Game.DPad(Game1.DPad.Left));
                    }
                    else
                    {
                        if (Game1.newGamePadState[player].DPad.Right == ButtonState.Pressed)
                        {
                            Selecting(Game.DPad(Game1.DPad.Right));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the left stick's X. Past 0.5 right it moves to No, past -0.5 left to Yes.
        /// Each actual switch starts a 200 ms cooldown, so holding right while already on No does
        /// nothing. With 16 ms frames, about 13 frames pass before another switch.
        /// </summary>
        public void Selecting(GamePadThumbSticks ts)
        {
            if (delay <= 0)
            {
                if (ts.Left.X > 0.5f && yesSelected)
                {
                    yesSelected = false;
                    delay = 200;
                }
                if (ts.Left.X < -0.5f && !yesSelected)
                {
                    yesSelected = true;
                    delay = 200;
                }
            }
        }

        /// <summary>
        /// Plays a click if the game is available, then reports whichever option is highlighted.
        /// </summary>
        public override void AButtonDown()
        {
			if (MainMenu.game1 != null)
				MainMenu.game1.soundEffectPlayer.PlaySound("click");

            if (!yesSelected)
            {
                iYesNo.No(this);
            }
            else
            {
                iYesNo.Yes(this);
            }
        }
        
        /// <summary>
        /// The highlighted word and its dot are tinted green. The other option uses the plain fade
        /// colour.
        /// </summary>
        public override void Draw(SpriteBatch sb)
        {
            base.Draw(sb);
            if (!this.yesSelected)
            {
                sb.DrawString(MainMenu.SmallerFont, "No", no, new Color((color.ToVector4() * MainMenu.green.ToVector4())));
                sb.Draw(MainMenu.PlayMenu.DotTexture, dot2, null, new Color((color.ToVector4() * MainMenu.green.ToVector4())), 0, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                sb.DrawString(MainMenu.SmallerFont, "Yes", yes, color);
                sb.Draw(MainMenu.PlayMenu.DotTexture, dot1, null, color, 0, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
            }
            else
            {
                sb.DrawString(MainMenu.SmallerFont, "No", no, color);
                sb.Draw(MainMenu.PlayMenu.DotTexture, dot2, null, color, 0, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                sb.DrawString(MainMenu.SmallerFont, "Yes", yes, new Color((color.ToVector4() * MainMenu.green.ToVector4())));
                sb.Draw(MainMenu.PlayMenu.DotTexture, dot1, null, new Color((color.ToVector4() * MainMenu.green.ToVector4())), 0, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
            }
        }
    }
}
