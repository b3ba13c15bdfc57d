/*
 * Asks the player whether to buy the game. Triggers the current yes/no choice when the A button is
 * released, then lets the base fade the text and move the selection.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    public class BuyGameMenu : MessageBoxYesNo
    {

        public BuyGameMenu(IYesNo iYesNo)
            : base(iYesNo, new string[2] 
        { 
            "Would you like to purchase" ,
            "this game?"
        })
        {
        }

        public override void Update(GameTime gameTime, int player)
        {
            // Old state pressed and new state released means this fires once, on the release
            // frame.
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
