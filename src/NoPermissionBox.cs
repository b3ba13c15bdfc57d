/*
 * Tells the player they lack online privileges. On the first A release it replaces itself with a
 * yes/no question about signing in with another account. From then on, updates, drawing and A
 * presses go to that inner dialog, whose answer reaches the same receiver.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    public class NoPermissionBox : MessageBoxOk
    {

        MessageBoxYesNo yesNo;

        IYesNo iYesNo;

        public NoPermissionBox(IOk ok)
            : base(ok, new string[]
        {
            "You don't have sufficient",
            "privilages to play online.",
        })
        {
            // The object passed as IOk must also implement IYesNo, or this cast throws when the
            // box is constructed.
            this.iYesNo = (IYesNo)ok;
        }

        public override void Update(GameTime gameTime, int player)
        {
            // First stage: the privilege message is showing and no question has been created yet.
            if (yesNo == null)
            {
                if (Game1.oldGamePadState[player].Buttons.A == ButtonState.Pressed)
                {
                    if (Game1.newGamePadState[player].Buttons.A == ButtonState.Released)
                    {
                        // A release here opens the sign-in question instead of calling the Ok
                        // callback. This box is the Parent, so receivers can tell where the
                        // question came from.
                        yesNo = new MessageBoxYesNo(iYesNo,
                        new string[]
                {
                    "Do you want to sign in",
                    "with another account?",
                }, this);
                    }
                }
                base.Update(gameTime, player);
            }
            else
            {
                // Second stage: the inner dialog handles the selection. A release then confirms
                // its highlighted answer.
                yesNo.Update(gameTime, player);
                if (Game1.oldGamePadState[player].Buttons.A == ButtonState.Pressed)
                {
                    if (Game1.newGamePadState[player].Buttons.A == ButtonState.Released)
                    {
                        yesNo.AButtonDown();
                    }
                }
            }
        }

        /// <summary>
        /// Only one of the two boxes is drawn at a time.
        /// </summary>
        public override void Draw(SpriteBatch sb)
        {
            if (yesNo != null)
                yesNo.Draw(sb);
            else
                base.Draw(sb);
        }
    }
}
