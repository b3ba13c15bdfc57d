/*
 * Runs the game's gamepad front-end menu: a press-Start screen, a main row of entries, sub-screens
 * for play, options, help and credits, and a purchase prompt in trial mode. Update is the
 * per-frame entry point. It animates the fades, updates the active sub-screen, moves the highlight
 * from the controlling pad's left stick, and turns A and B releases into AButtonDown and Back. The
 * state field picks the screen that Update, AButtonDown, DPad and Draw act on, while stateSelected
 * holds the highlighted main entry. Yes and No are the IYesNo callbacks; this object passes itself
 * to BuyGameMenu as the target for them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
namespace Orb_Tower_Defense
{
    public partial class MainMenu:IYesNo
    {
        /// <summary>
        /// Serves two roles: as state it is the open screen, and as stateSelected it is the
        /// highlighted entry (Play, Help, Options, Exit, Credits or BuyGame).
        /// </summary>
        public enum MenuStates : int
        {
            MainMenu,
            Play,
            Credits,
            Help,
            Options,
            Exit,
            BuyGame,
            PressStart
        }//end of MenuStates

        /// <summary>
        /// Set by Yes and No. It is cleared only by the next A release while BuyGame or Exit is
        /// highlighted, so it stays set if the highlight moves elsewhere first.
        /// </summary>
        private bool Disregard=false;
        /// <summary>
        /// Shared content that must be assigned before a MainMenu is built, because the constructor
        /// measures text with Font, OTDFont and SmallerFont.
        /// </summary>
        public static Song WallpaperSong;
        public static Texture2D MainMenuBackGround,MenuBoardTexture,DarkScreen;
        public static SpriteFont Font,OTDFont,SmallerFont,GameModeFont;
        public BuyGameMenu buyGameMenu;
        private MenuStates state, stateSelected;
        /// <summary>
        /// Assigning through State restarts a fade-in. Entering MainMenu drops the title and entry
        /// colour to 75, which Update brings back to 255 in 11 frames (75 + 17 × 10 = 245, then
        /// clamped). Any other state drops the board colour to 100. Writing the state field
        /// directly skips this reset.
        /// </summary>
        public MenuStates State
        {
            get { return state; }
            set
            {
                state = value;
                if (value == MenuStates.MainMenu)
                    AlphaColor = new Color(75, 75, 75, 75);
                else
                    AlphaColor2 = new Color(100, 100, 100, 100);
            }
        }
        /// <summary>
        /// Layout assumes an 800 × 480 screen and is computed once in the constructor.
        /// </summary>
        Vector2 pressStartTextPosition,
                otdTextPosition, 
                playTextPosition, 
                helpTextPosition, 
                optionsTextPosition,
                exitTextPosition,
                buyTextPosition,
                creditsTextPosition;
        /// <summary>
        /// Multiplied into AlphaColor to tint the highlighted entry, so the highlight fades in with
        /// everything else.
        /// </summary>
        internal static Color green = new Color(0, 167, 0);
        /// <summary>
        /// AlphaColor fades the title and main entries, and AlphaColor2 fades the sub-screen board.
        /// startColor is a fully opaque black overlay that fades out. pressStartColor pulses the
        /// prompt.
        /// </summary>
        Color AlphaColor = Color.White,
              AlphaColor2 = Color.White,
              startColor = new Color(0, 0, 0, 255), 
              pressStartColor = Color.White;
        public static Game1 game1;
        public OptionsMenu optionsMenu;
        PlayMenu playMenu;
        Credits credits;
        HelpMenu helpMenu;
        public MainMenu(Game1 game1)
        {
            MainMenu.game1 = game1;
            optionsMenu = new OptionsMenu(game1);
            playMenu = new PlayMenu();
            credits = new Credits();
            helpMenu = new HelpMenu();
            // Centred horizontally by subtracting the measured width from 800 and halving.
            this.pressStartTextPosition = new Vector2((800 - Font.MeasureString("Press (Start) to Begin").X) / 2, 250);
            controllerConnectTextPos = new Vector2((800 - Font.MeasureString("Reconnect Controller 1").X) / 2, (480 - Font.MeasureString("Reconnect Controller 1").Y) / 2);
            // The start of "O"rb's "T"ower "D"efense
            this.otdTextPosition = new Vector2((800 - OTDFont.MeasureString("Orb Tower Defense").X) / 2, 80);
            // Positions the four top entries on one row centred near y = 240, each starting 50
            // pixels after the previous word ends. For example, if the combined word width is 330,
            // Play starts at (800 − 500) / 2 = 150.
            float length = Font.MeasureString("PlayHelpOptionsExit").X + 170;
            length = 800 - length;
            length /= 2;
            this.playTextPosition = new Vector2(length, 240-Font.MeasureString("Play").Y/2);
            this.helpTextPosition = new Vector2(50+this.playTextPosition.X+Font.MeasureString("Play").X, 240-Font.MeasureString("Help").Y / 2);
            this.optionsTextPosition = new Vector2(50 + this.helpTextPosition.X + Font.MeasureString("Help").X, 240-Font.MeasureString("Options").Y / 2);
            this.exitTextPosition = new Vector2(50 + this.optionsTextPosition.X + Font.MeasureString("Options").X, 240-Font.MeasureString("Exit").Y / 2);
            // Credits sits in the bottom-right corner and Buy Game in the bottom-left, forming a
            // second row for Selecting.
            this.creditsTextPosition = new Vector2(800 - SmallerFont.MeasureString("Credits").X, 480 - SmallerFont.MeasureString("Credits").Y);
            buyTextPosition = new Vector2(0, 480 - SmallerFont.MeasureString("Buy Game").Y);
            // Setting MainMenu first and then PressStart goes through both branches of the setter,
            // so both fade colours start from their low values.
            State = MenuStates.MainMenu;
            State = MenuStates.PressStart;
            this.stateSelected = MenuStates.Play;
            // Replaces whatever is playing with a one-song playlist of WallpaperSong.
            game1.songPlayer.Stop();
            game1.songPlayer.SetPlaylist(new Playlist(new Song[] { WallpaperSong }));
            game1.songPlayer.PlayAll();
            Game1.SetAllGamerPresences(GamerPresenceMode.MainMenu);
        }
        /// <summary>
        /// Opens the marketplace for the controlling pad. When this came from the Exit prompt, the
        /// game is flagged to quit once it resumes.
        /// </summary>
        public void Yes(object sender)
        {
            try
            {
                Guide.ShowMarketplace((PlayerIndex)game1.ControllingPlayer);
                if (state == MenuStates.Exit)
                    Game1.ShouldExitOnResume = true;
            }
            catch (GamerPrivilegeException e)
            {
                // A privilege failure opens the sign-in guide with one pane, online profiles only,
                // unless a guide is already on screen. The lines after the catches run in every
                // case.
                if(!Guide.IsVisible)
                Guide.ShowSignIn(1, true);
            }
            catch (GuideAlreadyVisibleException e)
            {
            }
            // Disregard makes the next A press on the BuyGame or Exit entry do nothing, so the
            // release that closed the dialog does not reopen it straight away.
            Disregard = true;
            // Assigns the field directly, so the title fade is not reset.
            state = MenuStates.MainMenu;
        }
        public void No(object sender)
        {
            // Declining the purchase prompt shown on Exit quits the game. Declining the one from
            // Buy Game returns to the menu.
            if (state == MenuStates.Exit)
            {
                game1.Exit();
            }
            else
            {
                Disregard = true;
                state = MenuStates.MainMenu;
            }
        }
        /// <summary>
        /// This method is called when A on controller is down
        /// </summary>
        public void AButtonDown()
        {
            // Update calls this on the release of A, not the press. In MainMenu it opens the
            // highlighted entry. In a sub-screen it forwards the press and returns to MainMenu
            // when the sub-screen's AButtonDown reports true.
            switch (this.state)
            {
                case MenuStates.MainMenu:
                    switch (stateSelected)
                    {
                        // Each entry plays a click, goes through State so the board fades in, and
                        // then shows its sub-screen.
                        case MenuStates.Play: game1.soundEffectPlayer.PlaySound("click"); State = MenuStates.Play; playMenu.Show(); break;
                        case MenuStates.Options: game1.soundEffectPlayer.PlaySound("click"); State = MenuStates.Options; optionsMenu.Show(); break;
                        case MenuStates.Help: game1.soundEffectPlayer.PlaySound("click"); State = MenuStates.Help; helpMenu.Show(); break;
                        case MenuStates.Credits: game1.soundEffectPlayer.PlaySound("click"); State = MenuStates.Credits; credits.Show(); break;
                        // In trial mode Exit shows the purchase prompt instead of quitting. The
                        // Exit state tells No to quit if the player declines.
                        case MenuStates.Exit:
                            if (Disregard)
                            {
                                Disregard = false;
                                break;
                            }
                            game1.soundEffectPlayer.PlaySound("click");
                            // The dialog is built before state changes, so Update and Draw find
                            // buyGameMenu ready in the Exit and BuyGame states.
                            if (Guide.IsTrialMode)
                            {
                                    buyGameMenu = new BuyGameMenu(this);
                                    state = MenuStates.Exit;
                                    break;
                            }
                            game1.Exit();break;
                        // Buy Game does nothing outside trial mode. Update also moves the
                        // highlight off this entry once the game is no longer a trial.
                        case MenuStates.BuyGame:
                            if (Disregard)
                                Disregard = false;
                            else if (Guide.IsTrialMode)
                            {
                                    game1.soundEffectPlayer.PlaySound("click");
                                    buyGameMenu = new BuyGameMenu(this);
                                    state = MenuStates.BuyGame;
                            }
                                break;
                    }
                    break;
                // Settings are saved before leaving Options here. Back saves them after leaving.
                case MenuStates.Options: game1.soundEffectPlayer.PlaySound("click"); if (optionsMenu.AButtonDown()) { game1.SaveSettings(); State = MenuStates.MainMenu; } break;
                // No click here for the multiplayer screen: MultiplayerMenu plays its own clicks.
                case MenuStates.Play: if (playMenu.State != PlayMenu.MenuState.Multiplayer) game1.soundEffectPlayer.PlaySound("click"); if (playMenu.AButtonDown()) State = MenuStates.MainMenu; break;
                case MenuStates.Help: game1.soundEffectPlayer.PlaySound("click"); if (this.helpMenu.AButtonDown()) this.State = MenuStates.MainMenu; break;
                // A is ignored on the credits screen, so only B leaves it.
                case MenuStates.Credits:  break;
            }
        }
        public void BButtonDown()
        {
            Back();
        }
        /// <summary>
        /// Returns true only in states it does not handle (PressStart, Exit and BuyGame), so a
        /// caller can treat the press itself. Otherwise it returns false, including when a
        /// sub-screen keeps the press. From MainMenu, back goes to the press-Start screen.
        /// </summary>
        public bool Back()
        {
            if (this.state == MenuStates.Play)
            { if (playMenu.Back()) State = MenuStates.MainMenu; }
            else if (this.state == MenuStates.Options)
            { this.State = MenuStates.MainMenu; game1.SaveSettings(); }
            else if (this.state == MenuStates.Credits)
            { this.State = MenuStates.MainMenu; }
            else if (this.state == MenuStates.Help)
            { if (helpMenu.Back()) this.State = MenuStates.MainMenu; }
            else if (this.state == MenuStates.MainMenu)
            { this.State = MenuStates.PressStart; }
            else
            {
                return true;
            }
            return false;
        }
        public void DPad(Game1.DPad dPad)
        {
            // Turns a D-pad direction into a full-tilt left stick. Any other value leaves both
            // sticks at zero, so Selecting does nothing.
            GamePadThumbSticks g = new GamePadThumbSticks();
            switch (dPad)
            {
                case Game1.DPad.Down:
                    g = new GamePadThumbSticks(new Vector2(0, -1), Vector2.Zero);
                    break;
                case Game1.DPad.Left:
                    g = new GamePadThumbSticks(new Vector2(-1, 0), Vector2.Zero);
                    break;
                case Game1.DPad.Right:
                    g = new GamePadThumbSticks(new Vector2(1, 0), Vector2.Zero);
                    break;
                case Game1.DPad.Up:
                    g = new GamePadThumbSticks(new Vector2(0, 1), Vector2.Zero);
                    break;
            }
            // In MainMenu the 200 ms repeat delay still applies, so a D-pad press right after a
            // stick move is ignored. PressStart, Exit and BuyGame ignore the D-pad.
            switch(this.state)
            {
                case MenuStates.MainMenu:
            Selecting(g);break;
                case MenuStates.Play:
            { playMenu.Selecting(g);break; }
                case MenuStates.Options:
            optionsMenu.Selecting(g); break;
                case MenuStates.Help:
            helpMenu.Selecting(g); break;
                case MenuStates.Credits:
            break;
            }
        }
        /// <summary>
        /// Changes only on connect and disconnect transitions of the controlling pad. Draw uses it
        /// to show the reconnect overlay.
        /// </summary>
        bool IsControllerDisconnected;
        /// <summary>
        /// Milliseconds left before Selecting accepts another move in MainMenu.
        /// </summary>
        float delay = 0f;
        bool goUp=false;
        Vector2 controllerConnectTextPos;
        public void Update(GameTime gameTime)
        {
            // After a purchase the Buy Game entry is no longer drawn, so a highlight left on it
            // jumps back to Play.
            if (!Guide.IsTrialMode)
                if (stateSelected == MenuStates.BuyGame)
                    stateSelected = MenuStates.Play;
            // (byte)(-3) is 253, and subtracting 253 wraps around to adding 3. So the alpha falls
            // by 3 each frame from 255 and rises by 3 when goUp is set.
            pressStartColor.A -= (byte)(goUp ? -3 : 3);
            pressStartColor.B = pressStartColor.G = pressStartColor.R = pressStartColor.A;
            // The equality checks work because 255 − 30 = 225 is a multiple of 3, so the pulse
            // hits 30 exactly after 75 frames and then climbs back to 255.
            if(pressStartColor.A==30)
                goUp=true;
            else if(pressStartColor.A==255)
                goUp=false;
            // Waits for a release of Start on any of the four pads. The first pad in index order
            // wins and becomes the controlling player for every later check.
            if (state == MenuStates.PressStart)
            {
                for (int i = 0; i < 4; i++)
                    if (Game1.oldGamePadState[i].Buttons.Start == ButtonState.Pressed)
                        if (Game1.newGamePadState[i].Buttons.Start == ButtonState.Released)
                        {
                            game1.ControllingPlayer = i;
                            State = MenuStates.MainMenu;
                            break;
                        }
            }
            // The black start overlay fades out over 17 frames (255 / 15).
            if (this.startColor.A != 0)
                this.startColor.A -= 15;
            switch (state)
            {
                case MenuStates.PressStart:
                // The title also fades in on the press-Start screen, because it shares AlphaColor
                // with the main entries.
                case MenuStates.MainMenu:
                    if (AlphaColor.A != 255)
                        if (AlphaColor.A + 17 > 255)
                            AlphaColor.R = AlphaColor.G = AlphaColor.B = AlphaColor.A = 255;
                        else
                            AlphaColor.R = AlphaColor.G = AlphaColor.B = AlphaColor.A += 17;
                    break;
                case MenuStates.Play:
                    if (AlphaColor2.A != 255)
                        if (AlphaColor2.A + 17 > 255)
                            AlphaColor2.R = AlphaColor2.G = AlphaColor2.B = AlphaColor2.A = 255;
                        else
                            AlphaColor2.R = AlphaColor2.G = AlphaColor2.B = AlphaColor2.A += 17;
                    playMenu.Update(gameTime); break;
                case MenuStates.Options:
                    if (AlphaColor2.A != 255)
                        if (AlphaColor2.A + 17 > 255)
                            AlphaColor2.R = AlphaColor2.G = AlphaColor2.B = AlphaColor2.A = 255;
                        else
                            AlphaColor2.R = AlphaColor2.G = AlphaColor2.B = AlphaColor2.A += 17;
                    optionsMenu.Update(gameTime); break;
                case MenuStates.Credits: credits.Update(); break;
                case MenuStates.Help:
                    if (AlphaColor2.A != 255)
                        if (AlphaColor2.A + 17 > 255)
                            AlphaColor2.R = AlphaColor2.G = AlphaColor2.B = AlphaColor2.A = 255;
                        else
                            AlphaColor2.R = AlphaColor2.G = AlphaColor2.B = AlphaColor2.A += 17;
                    helpMenu.Update(gameTime); break;
                // Both prompt states share one dialog, created by AButtonDown before it switched
                // state.
                case MenuStates.Exit: case MenuStates.BuyGame: buyGameMenu.Update(gameTime, game1.ControllingPlayer); break;
            }
            // Once the delay runs out, the controlling stick is polled every frame. Each accepted
            // move sets delay to 200, so holding the stick repeats roughly every 200 ms.
            if (delay > 0)
            {
                delay -= gameTime.ElapsedGameTime.Milliseconds;
            }
            else if (delay <= 0)
            {
                Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);
            }
            // The connection state is not tracked while waiting for Start.
            if (State != MenuStates.PressStart)
            {
                if (Game1.oldGamePadState[game1.ControllingPlayer].IsConnected && !Game1.newGamePadState[game1.ControllingPlayer].IsConnected)
                {
                    IsControllerDisconnected = true;
                }
                else if (!Game1.oldGamePadState[game1.ControllingPlayer].IsConnected && Game1.newGamePadState[game1.ControllingPlayer].IsConnected)
                {
                    IsControllerDisconnected = false;
                }
            }
            // Release edges of A and B are handled after the sub-screen updates above, in the same
            // frame.
            if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.A == ButtonState.Pressed)
            {
                if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.A == ButtonState.Released)
                {
                    AButtonDown();
                }
            }
            if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.B == ButtonState.Pressed)
            {
                if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.B == ButtonState.Released)
                {
                    BButtonDown();
                }
            }
        }
        /// <summary>
        /// Treats the entries as a grid: Play, Help, Options and Exit on top, with Buy Game under
        /// the left pair (trial only) and Credits under the right pair. Moves beyond the row ends
        /// do nothing.
        /// </summary>
        public void Selecting(GamePadThumbSticks ts)
        {
            if (this.State == MenuStates.MainMenu && this.delay<=0)
            {
                // Horizontal moves count only while the vertical tilt is under 0.5. For example, a
                // stick at (0.8, 0.6) is read as up, not right.
                if(Math.Abs(ts.Left.Y)<0.5f)
                {
                if (ts.Left.X > 0.5f)
                    switch (this.stateSelected)
                    {
                        case MenuStates.Play: this.stateSelected = MenuStates.Help; this.delay = 200; break;
                        case MenuStates.Help: this.stateSelected = MenuStates.Options; this.delay = 200; break;
                        case MenuStates.Options: this.stateSelected = MenuStates.Exit; this.delay = 200; break;
                    }
                else if (ts.Left.X < -.5f)
                    switch (this.stateSelected)
                    {
                        case MenuStates.Help: this.stateSelected = MenuStates.Play; this.delay = 200; break;
                        case MenuStates.Options: this.stateSelected = MenuStates.Help; this.delay = 200; break;
                        case MenuStates.Exit: this.stateSelected = MenuStates.Options; this.delay = 200; break;
                    }
                // Bottom-row moves. Right always lands on Credits, and left reaches Buy Game only
                // in trial mode.
                if (this.stateSelected == MenuStates.BuyGame || this.stateSelected == MenuStates.Credits)
                {
                    if (ts.Left.X > 0.5f)
                    {
                        this.stateSelected=MenuStates.Credits; this.delay = 200;
                    }
                    else if (ts.Left.X < -0.5f && Guide.IsTrialMode)
                    {
                        this.delay = 200; this.stateSelected = MenuStates.BuyGame;
                    }
                }
                }
                else if (ts.Left.Y < -0.5f)
                {
                    // Down from Play or Help goes to Buy Game only in trial mode, so outside a
                    // trial the highlight stays put.
                    if (stateSelected == MenuStates.Play || stateSelected == MenuStates.Help)
                    {
                        if (Guide.IsTrialMode)
                        {
                            this.stateSelected = MenuStates.BuyGame;
                            this.delay = 200;
                        }
                    }
                    else if(stateSelected== MenuStates.Exit || stateSelected==MenuStates.Options)
                    {
                        this.stateSelected = MenuStates.Credits;
                        this.delay = 200;
                    }
                }
                else if (ts.Left.Y > .5f)
                {
                    // Up returns from the bottom row: Buy Game goes to Play and Credits goes to
                    // Exit.
                    if (this.stateSelected == MenuStates.BuyGame)
                    {
                        stateSelected = MenuStates.Play;
                        this.delay = 200;
                    }
                    else if (this.stateSelected == MenuStates.Credits)
                    {
                        this.delay = 200;
                        stateSelected=MenuStates.Exit;
                    }
                }
            }
        }
        /// <summary>
        /// Layers the background and title, then the screen for the current state, then the fading
        /// black overlay, and finally the reconnect notice. The credits screen replaces the
        /// background entirely.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            if (state != MenuStates.Credits)
            {
                sb.Draw(MainMenuBackGround, new Vector2(-80, -48), Color.White);
                sb.DrawString(OTDFont, "Orb Tower Defense", otdTextPosition, AlphaColor);
                switch (this.state)
                {
                    case MenuStates.PressStart:
                        sb.DrawString(Font, "Press (Start) to Begin", pressStartTextPosition, pressStartColor);
                        break;
                    case MenuStates.MainMenu:
                    case MenuStates.Exit:
                    case MenuStates.BuyGame:
                        // The highlight multiplies the colours component by component. At full
                        // fade, white × green gives (0, 167, 0, 255).
                        if (stateSelected == MenuStates.Play)
                            sb.DrawString(Font, "Play", this.playTextPosition, new Color(AlphaColor.ToVector4() * green.ToVector4()));
                        else
                            sb.DrawString(Font, "Play", this.playTextPosition, AlphaColor);
                        if (stateSelected == MenuStates.Help)
                            sb.DrawString(Font, "Help", this.helpTextPosition, new Color(AlphaColor.ToVector4() * green.ToVector4()));
                        else
                            sb.DrawString(Font, "Help", this.helpTextPosition, AlphaColor);
                        if (stateSelected == MenuStates.Options)
                            sb.DrawString(Font, "Options", this.optionsTextPosition, new Color(AlphaColor.ToVector4() * green.ToVector4()));
                        else
                            sb.DrawString(Font, "Options", this.optionsTextPosition, AlphaColor);
                        if (stateSelected == MenuStates.Exit)
                            sb.DrawString(Font, "Exit", this.exitTextPosition, new Color(AlphaColor.ToVector4() * green.ToVector4()));
                        else
                            sb.DrawString(Font, "Exit", this.exitTextPosition, AlphaColor);
                        if (stateSelected == MenuStates.Credits)
                            sb.DrawString(SmallerFont, "Credits", creditsTextPosition, new Color(AlphaColor.ToVector4() * green.ToVector4()));
                        else
                            sb.DrawString(SmallerFont, "Credits", creditsTextPosition, AlphaColor);
                        // Buy Game is drawn only in trial mode, matching the Selecting rule that
                        // only a trial can reach it.
                        if (Guide.IsTrialMode)
                            if (stateSelected == MenuStates.BuyGame)
                                sb.DrawString(SmallerFont, "Buy Game", buyTextPosition, new Color(AlphaColor.ToVector4() * green.ToVector4()));
                            else
                                sb.DrawString(SmallerFont, "Buy Game", buyTextPosition, AlphaColor);
                        // The purchase prompt is drawn over a dimmed main menu, so the entries
                        // stay visible behind it.
                        if (state == MenuStates.Exit || state == MenuStates.BuyGame)
                        {
                            sb.Draw(DarkScreen, -game1.offset, Color.White);
                            buyGameMenu.Draw(sb);
                        }
                        break;
                    // Sub-screens draw over a dimmed background on a board that fades in with
                    // AlphaColor2.
                    case MenuStates.Play:
                        sb.Draw(DarkScreen, -game1.offset, Color.White);
                        sb.Draw(MenuBoardTexture, Vector2.Zero, AlphaColor2);
                        if (playMenu != null)
                        playMenu.Draw(sb);
                        break;
                    case MenuStates.Options:
                        sb.Draw(DarkScreen, -game1.offset, Color.White);
                        sb.Draw(MenuBoardTexture, Vector2.Zero, AlphaColor2);
                        optionsMenu.Draw(sb);
                        break;
                    case MenuStates.Help:
                        sb.Draw(DarkScreen, -game1.offset, Color.White);
                        sb.Draw(MenuBoardTexture, Vector2.Zero, AlphaColor2);
                        helpMenu.Draw(sb);
                        break;
                }
            }
            else
                if (state == MenuStates.Credits)
                    credits.Draw(sb);
            // Drawn after everything else, so the start fade darkens the whole screen, credits
            // included.
            if (startColor.A != 0)
                sb.Draw(Game.BlackScreen, -game1.offset, this.startColor);
            // Drawn last, so it covers any screen. The player number is shown from 1, so
            // ControllingPlayer 0 reads "Reconnect Controller 1".
            if (this.IsControllerDisconnected)
            {
                sb.Draw(DarkScreen, -game1.offset, Color.White);
                sb.DrawString(Font, "Reconnect Controller " + (game1.ControllingPlayer + 1), controllerConnectTextPos, Color.LightGray);
            }
        }
    }
}
