/*
 * Tells the player online play requires buying the game. Calls the Ok receiver when A is released,
 * then lets the base fade the text.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    public class NotAvailableBox : MessageBoxOk
    {
        public NotAvailableBox(IOk ok)
            : base(ok, new string[]
        {
            "You must purchase the game",
            "to play online.",
        })
        {
        }

        public override void Update(GameTime gameTime, int player)
        {
            // Pressed last frame and released now, so the callback runs once per press.
            if (Game1.oldGamePadState[player].Buttons.A == ButtonState.Pressed)
            {
                if (Game1.newGamePadState[player].Buttons.A == ButtonState.Released)
                {
                    this.AButtonDown();
                }
            }
            base.Update(gameTime, player);
        }
    }
}
