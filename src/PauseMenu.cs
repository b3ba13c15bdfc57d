/*
 * Runs the in-game pause screen: a row of four labels (resume, main menu, options, exit), chosen
 * with the stick or D-pad and confirmed with A, plus the sub-screens those labels open. Update
 * sends one player's gamepad edges to one place per frame: a pending buy-game box, the options
 * menu, a yes/no confirmation, or the label row. Draw follows the same state, so the screen shown
 * is always the one taking input. The confirmation boxes call back into Yes and No through IYesNo,
 * which either finish the action or return to the label row. Every state change dims the shared
 * draw color, and Update then fades it back to full white.
 */
namespace Orb_Tower_Defense
{
    #region Using Statements
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Content;
    #endregion


    public class PauseMenu : IYesNo
    {
        /// <summary>
        /// Static texture for the pause panel, assigned from outside this class; Draw uses it
        /// directly in the top-level state, so it must be set before the first draw.
        /// </summary>
        public static Texture2D PauseMenuUITexture;

        /// <summary>
        /// Screen positions of the four labels, computed once in the constructor and read only by
        /// Draw.
        /// </summary>
        Vector2 resume;
        Vector2 mainmenu;
        Vector2 options;
        Vector2 exit;

        /// <summary>
        /// Created only when exit is confirmed in trial mode. While it is non-null it takes all
        /// input in Update, and Yes and No compare the sender against it to handle the purchase
        /// answer.
        /// </summary>
        BuyGameMenu buyGameMenu;

        Game game;

        /// <summary>
        /// Rebuilt each time main menu or exit is chosen, so the MainMenu and Exit states always
        /// have a box to feed input to and draw.
        /// </summary>
        AreYouSure areYouSureMenu;

        MainMenu.OptionsMenu optionsMenu;

        public enum States
        { PauseMenu, Options, MainMenu, Exit }

        enum SelectedStates
        { resume, mainmenu, options, exit }

        /// <summary>
        /// Backing field; assign through the state property so the fade color is reset.
        /// </summary>
        States State;
        /// <summary>
        /// The highlighted label. Only Selecting changes it, so the highlight stays where it was
        /// after a sub-screen closes.
        /// </summary>
        SelectedStates selectedState = SelectedStates.resume;

        /// <summary>
        /// Setting the state restarts the fade-in. The test reads the old State before it is
        /// overwritten. Leaving the top level keeps the current RGB and drops alpha to 150, while
        /// leaving any sub-screen replaces the whole color with (75,75,75,75). Update then raises
        /// all four channels by 17 per frame. From 75 this takes 11 frames (75+10×17=245, then
        /// clamped to 255); from 150 it takes 7 (…252, then clamped).
        /// </summary>
        public States state
        {
            get { return State; }
            set
            {
                color.A = 150;
                if (State != States.PauseMenu)
                {
                    color = new Color(75, 75, 75, 75);
                }
                State = value;
            }
        }

        /// <summary>
        /// True once the buy-game box exists; while it is set, Draw shows only that box.
        /// </summary>
        public bool showingExiting;

        /// <summary>
        /// Milliseconds left before the stick or D-pad may move the highlight again. Selecting sets
        /// it to 200, and it counts down only while the label row is active.
        /// </summary>
        int delay = 0;
        Color color = Color.White;

        public PauseMenu(Game game)
        {
            this.game = game;

            float y;
            float x;

            // Centers the label row vertically in a 170-pixel band starting at y=154. With a text
            // height of 30, the labels sit at (170-30)/2+154 = 224.
            y = MainMenu.SmallerFont.MeasureString("ResumeMenuOptionsExit").Y;
            y = 170f - y;
            y /= 2f;
            y += 154;

            // Centers the row horizontally in a 465-pixel band starting at x=160. All four words
            // are measured together with trailing spaces, so the gaps between labels count toward
            // the width.
            x = MainMenu.SmallerFont.MeasureString("ResumeMenuOptionsExit       ").X;
            x = 465 - x;
            x /= 2;
            x += 160;

            resume = new Vector2(x, y);
            // Each label starts after the previous word plus two spaces in the same font, keeping
            // the spacing used for centering.
            x += MainMenu.SmallerFont.MeasureString("Resume  ").X;
            mainmenu = new Vector2(x, y);
            x += MainMenu.SmallerFont.MeasureString("Menu  ").X;
            options = new Vector2(x, y);
            x += MainMenu.SmallerFont.MeasureString("Options  ").X;
            exit = new Vector2(x, y);

            optionsMenu = new MainMenu.OptionsMenu(game.game1);


            // Assigned through the property so the starting color gets alpha 150 and fades in over
            // the first frames.
            state = States.PauseMenu;
           
        }

        /// <summary>
        /// Callback for the yes answer of either the buy-game box or an AreYouSure box; the sender
        /// tells them apart.
        /// </summary>
        public void Yes(object sender)
        {
            game.game1.soundEffectPlayer.PlaySound("click");
            if (sender == buyGameMenu)
            {
                try
                {
                    // In split screen the marketplace opens for the player who paused; otherwise
                    // it opens for the controlling player.
                    if (game is SplitScreenGame)
                    {
                        Guide.ShowMarketplace((PlayerIndex)game.pausedPlayer);
                    }
                    else
                    {
                        Guide.ShowMarketplace((PlayerIndex)game.game1.ControllingPlayer);
                    }
                    // Set only when the marketplace call returns without throwing, so the game
                    // ends once play resumes. If the player lacks the needed privilege, the
                    // sign-in guide is shown instead; a guide that is already open is ignored.
                    Game1.ShouldExitOnResume = true;
                }
                catch (GamerPrivilegeException)
                {
                        Guide.ShowSignIn(1, true);

                }
                catch (GuideAlreadyVisibleException)
                { }

            }
            else
            {
                // Returns to the label row before leaving, so this object is no longer in the
                // confirmation state.
                if (state == States.MainMenu)
                {
                    state = States.PauseMenu;
                    game.game1.GoToMainMenu();
                }
                else if (state == States.Exit)
                {
                    // In trial mode, exiting first offers the full game; the answer to that box,
                    // handled here or in No, decides what happens next.
                    if (Guide.IsTrialMode)
                    {
                        buyGameMenu = new BuyGameMenu(this);
                        showingExiting = true;

                    }
                    else
                    {
                        game.game1.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Callback for the no answer. Declining the purchase offer closes the game at once, while
        /// declining a confirmation returns to the label row.
        /// </summary>
        public void No(object sender)
        {
            game.game1.soundEffectPlayer.PlaySound("click");
            if (sender == buyGameMenu)
            {
                game.game1.Exit();
            }
            else
            {
                if (state == States.MainMenu || state == States.Exit)
                {
                    state = States.PauseMenu;
                }
            }
        }


        /// <summary>
        /// Acts on a completed A press for the current screen. On the label row it performs the
        /// highlighted entry; in the confirmation and options screens it forwards the press to the
        /// open sub-menu.
        /// </summary>
        void FeedAButton(int Player)
        {


            switch (state)
            {
                case States.PauseMenu:
                    if (selectedState == SelectedStates.resume)
                    {
                        game.game1.soundEffectPlayer.PlaySound("click");
                        game.Pause(Player, false);
                    }
                    else if (selectedState == SelectedStates.mainmenu)
                    {
                        game.game1.soundEffectPlayer.PlaySound("click");
                        // The box reads "Are you sure you want to" / "go to the Main Menu?". The
                        // state change that follows is what makes Update and Draw use this box.
                        areYouSureMenu = new AreYouSure(this, "go to the Main Menu");
                        state = States.MainMenu;

                    }
                    else if (selectedState == SelectedStates.options)
                    {
                        game.game1.soundEffectPlayer.PlaySound("click");
                        // From here input goes to optionsMenu until its AButtonDown reports that
                        // it is finished.
                        state = States.Options;
                        optionsMenu.Show();
                    }
                    else if (selectedState == SelectedStates.exit)
                    {
                        game.game1.soundEffectPlayer.PlaySound("click");
                        areYouSureMenu = new AreYouSure(this, "exit the game");
                        state = States.Exit;
                    }
                
                    break;

                case States.MainMenu:
                    areYouSureMenu.AButtonDown();
                    break;

                case States.Options:
                    // In options the click plays through MainMenu's static game reference, and is
                    // skipped when that reference is null.
                    if (MainMenu.game1 != null)
                    {
                        MainMenu.game1.soundEffectPlayer.PlaySound("click");
                    }


                    // A true result means this press closed the options screen; only then does
                    // this code return to the label row and save settings.
                    if (optionsMenu.AButtonDown() == true)
                    {
                        state = States.PauseMenu;
                        game.game1.SaveSettings();
                    }
                    break;

                case States.Exit:
                    areYouSureMenu.AButtonDown();
                    break;
            }
        }



        /// <summary>
        /// Handles one player's input for one frame. Edges come from comparing Game1's old and new
        /// gamepad arrays, so those must already hold this frame's states, and Player must be a
        /// valid index into them.
        /// </summary>
        public void Update(GameTime gameTime, int Player)
        {

            // While the buy-game box exists it receives all input, and the pause menu itself
            // neither responds nor fades.
            if (buyGameMenu != null)
            {
                buyGameMenu.Update(gameTime, Player);
            }
            else
            {
                // B or Back, on the frame it goes down, backs out one level: any sub-screen
                // returns to the label row, and the label row resumes play.
                if ((Game1.oldGamePadState[Player].Buttons.B == ButtonState.Released && Game1.newGamePadState[Player].Buttons.B == ButtonState.Pressed) || (Game1.oldGamePadState[Player].Buttons.Back == ButtonState.Released && Game1.newGamePadState[Player].Buttons.Back == ButtonState.Pressed))
                {
                    switch (state)
                    {
                        case States.MainMenu:
                        case States.Exit:
                        case States.Options:
                            state = States.PauseMenu;
                            break;
                        case States.PauseMenu:
                            game.Pause(Player, false);
                            break;
                    }
                }

                // A acts on the frame it is released, not when it is pressed as B and Back do.
                if (Game1.oldGamePadState[Player].Buttons.A == ButtonState.Pressed && Game1.newGamePadState[Player].Buttons.A == ButtonState.Released)
                {
                    FeedAButton(Player);
                }

                // Fades every channel up together toward white. The clamp keeps the byte from
                // wrapping past 255; for example, 252+17 would otherwise overflow.
                if (color.A != 255)
                {
                    if (color.A + 17 > 255)
                    {
                        color.R = color.B = color.G = color.A = 255;
                    }
                    else
                    {
                        color.R = color.B = color.G = color.A += 17;
                    }
                }

                // Game.DPad turns a D-pad direction into the same input the Selecting methods
                // take, so stick and D-pad share one navigation path. Only the first pressed
                // direction, in Down, Up, Left, Right order, is used each frame.
                if (state == States.Options)
                {
                    optionsMenu.Update(gameTime, Player, Game1.newGamePadState[Player].ThumbSticks);
                    if (Game1.newGamePadState[Player].DPad.Down == ButtonState.Pressed)
                    {
                        optionsMenu.Selecting(Game.DPad(Game1.DPad.Down));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Up == ButtonState.Pressed)
                    {
                        optionsMenu.Selecting(Game.DPad(Game1.DPad.Up));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Left == ButtonState.Pressed)
                    {
                        optionsMenu.Selecting(Game.DPad(Game1.DPad.Left));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Right == ButtonState.Pressed)
                    {
                        optionsMenu.Selecting(Game.DPad(Game1.DPad.Right));
                    }
                }
                else if (state == States.Exit || state == States.MainMenu)
                {
                    areYouSureMenu.Update(gameTime, Player);
                    if (Game1.newGamePadState[Player].DPad.Down == ButtonState.Pressed)
                    {
                        areYouSureMenu.Selecting(Game.DPad(Game1.DPad.Down));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Up == ButtonState.Pressed)
                    {
                        areYouSureMenu.Selecting(Game.DPad(Game1.DPad.Up));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Left == ButtonState.Pressed)
                    {
                        areYouSureMenu.Selecting(Game.DPad(Game1.DPad.Left));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Right == ButtonState.Pressed)
                    {
                        areYouSureMenu.Selecting(Game.DPad(Game1.DPad.Right));
                    }
                }
                else
                {
                    // The delay counts down only in this branch, so time spent in sub-screens does
                    // not shorten it.
                    if (delay > 0)
                    {
                        delay -= gameTime.ElapsedGameTime.Milliseconds;
                    }

                    // The stick is checked first. If it moves the highlight, the 200 ms delay it
                    // sets stops the D-pad from moving it again in the same frame.
                    Selecting(Game1.newGamePadState[Player].ThumbSticks);

                    if (Game1.newGamePadState[Player].DPad.Down == ButtonState.Pressed)
                    {
                        Selecting(Game.DPad(Game1.DPad.Down));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Up == ButtonState.Pressed)
                    {
                        Selecting(Game.DPad(Game1.DPad.Up));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Left == ButtonState.Pressed)
                    {
                        Selecting(Game.DPad(Game1.DPad.Left));
                    }
                    else if (Game1.newGamePadState[Player].DPad.Right == ButtonState.Pressed)
                    {
                        Selecting(Game.DPad(Game1.DPad.Right));
                    }
                }
            }
        }
        

        /// <summary>
        /// Moves the highlight one step along resume, main menu, options, exit when the left stick
        /// is pushed past half-way left or right. The ends do not wrap, and vertical movement is
        /// ignored. Each step sets a 200 ms delay, so a held stick repeats about five times a
        /// second.
        /// </summary>
        public void Selecting(GamePadThumbSticks ts)
        {
            if (delay <= 0)
            {
                if (ts.Left.X > 0.5f)
                {
                    if (selectedState == SelectedStates.resume)
                    {
                        delay = 200;
                        selectedState = SelectedStates.mainmenu;
                    }

                    else if (selectedState == SelectedStates.mainmenu)
                    {
                        delay = 200;
                        selectedState = SelectedStates.options;
                    }
                    else if (selectedState == SelectedStates.options)
                    {
                        delay = 200;
                        selectedState = SelectedStates.exit;
                    }
                }
                else if (ts.Left.X < -0.5f)
                {
                    if (selectedState == SelectedStates.mainmenu)
                    {
                        delay = 200;
                        selectedState = SelectedStates.resume;
                    }
                    else if (selectedState == SelectedStates.options)
                    {
                        delay = 200;
                        selectedState = SelectedStates.mainmenu;
                    }
                    else if (selectedState == SelectedStates.exit)
                    {
                        delay = 200;
                        selectedState = SelectedStates.options;
                    }
                }
            }

        }

        /// <summary>
        /// Draws the backdrop and then the screen for the current state, all with the same fading
        /// color so everything fades in together.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            // The darkening layer is drawn first in every state, so the game behind stays dimmed
            // under any sub-screen.
            sb.Draw(MainMenu.DarkScreen, -game.game1.offset, Color.White);
            if (showingExiting)
            {
                buyGameMenu.Draw(sb);
            }
            else
            {
                switch (state)
                {

                    case (States.PauseMenu):
                        sb.Draw(PauseMenuUITexture, new Vector2(0, 0), color);
                        // The highlighted label multiplies the fade color by MainMenu.green
                        // channel by channel, so it is tinted green yet still fades with the rest.
                        if(selectedState == SelectedStates.resume)
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Resume", resume, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Resume", resume, color);
                        }

                        if (selectedState == SelectedStates.mainmenu)
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Menu", mainmenu, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Menu", mainmenu, color);
                        }

                        if (selectedState == SelectedStates.options)
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Options", options, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Options", options, color);
                        }

                        if (selectedState == SelectedStates.exit)
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Exit", exit, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.SmallerFont, "Exit", exit, color);
                        }

                        break;

                    case (States.Options):
                        // The options screen uses the main menu board texture as its background,
                        // under the options menu itself.
                        sb.Draw(MainMenu.MenuBoardTexture, new Vector2(0, 0), color);
                        optionsMenu.Draw(sb);
                        break;

                    case (States.MainMenu):
                        areYouSureMenu.Draw(sb);
                        break;
                    case (States.Exit):
                        areYouSureMenu.Draw(sb);
                        break;

                }
            }
        }
    }


    /// <summary>
    /// Yes/no box with a fixed first line and a second line made of the given action plus a
    /// question mark; for example, "exit the game" becomes "exit the game?". Answers go back to the
    /// IYesNo passed in.
    /// </summary>
    public class AreYouSure : MessageBoxYesNo
    {
        public AreYouSure(IYesNo iYesNo, string text)
            : base(iYesNo, new string[]{"Are you sure you want to", text + "?"}, null)
        {
        }
    }

}
