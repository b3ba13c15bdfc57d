/*
 * Runs the options screen inside the main menu. It has two pages that share one bottom row of Back
 * and a page-switch button. The volume page has Sound and Game Music sliders, and the video page
 * has Width Zoom and Height Zoom sliders. The constructor and FixSpots load the current volumes
 * and screen size from Game1 into the sliders, and Show restarts the fade and returns to the
 * volume page. Each frame, an Update overload counts down the move cooldown, brightens the fade
 * colour and then moves either the selection or the selected slider from the left stick, writing
 * the volume or screen scale straight back to Game1. AButtonDown handles the confirm press, and
 * Draw renders whichever page VolumeState names, using the shared state, delay, colour and text
 * positions.
 */
#region using statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Orb_Tower_Defense
{
    public partial class MainMenu : IYesNo
    {
        public partial class OptionsMenu
        {
            /// <summary>
            /// The two volume sliders and the two zoom sliders sit at the same screen spots, y 180
            /// and y 300, so Draw only ever draws the pair for the page that VolumeState names.
            /// </summary>
            Slider soundSlider, musicSlider,widthSlider,heightSlider;
            /// <summary>
            /// The highlighted item. Selecting and the three-argument Update move it between rows,
            /// AButtonDown acts on it, and Draw turns the matching text green.
            /// </summary>
            SelectedState state;
            /// <summary>
            /// True while the volume page is shown and false for the video page. AButtonDown flips
            /// it on Change, and Show sets it back to true.
            /// </summary>
            private bool VolumeState;
            /// <summary>
            /// Text positions. The S and M percent and muted positions sit beside the upper and
            /// lower sliders at y 180 and y 300. The percent positions are re-measured whenever a
            /// slider moves so the label stays centred, and the video page writes into the same two
            /// percent fields for its width and height labels.
            /// </summary>
            Vector2 optionsTextPos,
                    soundTextPos,
                    musicTextPos,
                    backText,
                    videoOptions,
                    volumeOptions,
                    SmutedTextPos,SpercentTextPos,
                    MmutedTextPos, MpercentTextPos;
            /// <summary>
            /// Every text position is measured here, so MainMenu.Font and MainMenu.GameModeFont
            /// must already be set. The sliders start from whatever game1 holds at this moment, and
            /// FixSpots repeats that loading later.
            /// </summary>
            public OptionsMenu(Game1 game1)
            {
                // Kept for reading and writing the volumes, the screen scale, settingsInfo and
                // ControllingPlayer.
                this.game1 = game1;
                // A new screen opens on the volume page with Sound highlighted.
                VolumeState = true;
                state = SelectedState.Sound;
                Mmuted = false;
                // Centres a string in the 475-wide band that starts at x 165: half of the spare
                // width, plus 165. For example, text 75 wide gives (475 - 75) / 2 + 165 = 365.
                MmutedTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("muted").X) / 2+165, 300);
                // Percent labels are first measured as "100", and Selecting re-measures them once
                // a slider moves.
                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("100").X) / 2+165, 300);
                Smuted = false;
                SmutedTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("muted").X) / 2 + 165, 180);
                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("100").X) / 2+165, 180);
                optionsTextPos = new Vector2(60, 60);
                soundTextPos = new Vector2(110, 125);
                musicTextPos = new Vector2(110, 245);
                // The text is raised by its own height so that its bottom edge sits at y 420.
                backText = new Vector2(60, 420 - MainMenu.Font.MeasureString("Back").Y);
                // Right-aligned so each page-switch label ends at x 740. Both labels use the
                // height of "Back", so they share a baseline with Back.
                videoOptions = new Vector2(740 - MainMenu.Font.MeasureString("Video Options").X, 420 - MainMenu.Font.MeasureString("Back").Y);
                volumeOptions = new Vector2(740 - MainMenu.Font.MeasureString("Volume Options").X, 420 - MainMenu.Font.MeasureString("Back").Y);
                // x 165 matches the left edge of the 475-wide band that the percent and muted
                // labels are centred in.
                soundSlider = new Slider(new Vector2(165, 180), 100, 100);
                musicSlider = new Slider(new Vector2(165, 300), 100, 100);
                // A volume at or below 0.05 opens as muted. The sliders hold 0 to 100, so 0.37
                // becomes 37, with the fraction truncated.
                if (game1.SoundVolume <= 0.05)
                    Smuted = true;
                // The cast truncates, so a stored 0.999f becomes 99.
                soundSlider.SetValue((int)(game1.SoundVolume * 100));
                 if (game1.MusicVolume <= 0.05)
                    Mmuted = true;
                musicSlider.SetValue((int)(game1.MusicVolume * 100));
                // Screen-size sliders run from 30 to 60 and store a fraction times 300, so a width
                // of 0.15 reads 45.
                widthSlider = new Slider(new Vector2(165, 180), 30, 60);
                // Reading this back in Selecting undoes it: 0.5 gives 150, then 150 / 3 = 50 and
                // 50 / 100f = 0.5. An untouched slider therefore passes its old scale on to
                // SetScreenScale.
                widthSlider.SetValue((int)(game1.settingsInfo.Width * 100*3));
                heightSlider = new Slider(new Vector2(165, 300), 30, 60);
                heightSlider.SetValue((int)(game1.settingsInfo.Height * 100*3));
            }
            /// <summary>
            /// Fade colour used for every item. It starts dim, Update raises it to 255, and Show
            /// resets it.
            /// </summary>
            Color color = new Color(80, 80, 80, 80);
            /// <summary>
            /// While set, Draw shows "muted" in place of the percent text for that channel.
            /// Selecting sets or clears it on every move of the slider.
            /// </summary>
            private bool Smuted=false;
            private bool Mmuted=false;
            Game1 game1;
            /// <summary>
            /// Milliseconds left before another vertical move is accepted. Only the two Update
            /// overloads count it down, so once it is set, Selecting called on its own never sees
            /// it run out.
            /// </summary>
            int delay = 0;
            /// <summary>
            /// Re-reads stored settings into the sliders so the screen shows current values when
            /// reopened. The muted flags are only ever set here, never cleared.
            /// </summary>
            public void FixSpots()
            {
                // The same 0.05 cut-off as the constructor, so a volume of 0 reopens as muted.
                if (game1.SoundVolume <= 0.05)
                    Smuted = true;
                soundSlider.SetValue((int)(game1.SoundVolume * 100));
                if (game1.MusicVolume <= 0.05)
                    Mmuted = true;
                musicSlider.SetValue((int)(game1.MusicVolume * 100));
                // Re-applies the ×300 scale, so the zoom sliders match any screen size set since
                // this screen was built.
                widthSlider.SetValue((int)(game1.settingsInfo.Width * 100 * 3));
                heightSlider.SetValue((int)(game1.settingsInfo.Height * 100 * 3));
            }

            /// <summary>
            /// Sound and Music appear only on the volume page, and Width and Height only on the
            /// video page. Back and Change form the bottom row on both pages.
            /// </summary>
            private enum SelectedState
            {
                Sound,
                Music,
                Back,
                Width,
                Height,
                Change,
            }

            /// <summary>
            /// Resets the fade to a dim grey at alpha 80 so the screen fades in again, and always
            /// opens on the volume page.
            /// </summary>
            public void Show()
            {
                // A new colour restarts the fade that Update raises by 20 per frame.
                color = new Color(80, 80, 80, 80);
                // The page is forced back to volume, so a video-page selection is mapped below to
                // its volume-page counterpart: upper slider to upper and lower to lower. Back and
                // Change are kept as they are.
                VolumeState = true;
                //if you were showing the height scale screen before
                if (state == SelectedState.Height)
                {
                    state = SelectedState.Music;
                }
                //if you were showing the width scale screen before
                else if (state == SelectedState.Width)
                {
                    state = SelectedState.Sound;
                }
            }
            /// <summary>
            /// Returns true only when Back is selected, so the caller can close this screen. On
            /// Change it flips between the volume and video pages and returns false.
            /// </summary>
            public bool AButtonDown()
            {
                //show the other options menu
                if (state == SelectedState.Change)
                {
                    // The selection stays on Change, so the button now carries the other page's
                    // label, and Up from it lands on that page's lower slider.
                    VolumeState = !VolumeState;
                }
                // Checked after the flip. Change always returns false because state is not changed
                // here.
                return state == SelectedState.Back;

            }
            /// <summary>
            /// Per-frame update driven by the controlling player's left stick. This mirrors the
            /// three-argument overload, which takes the player and stick from the caller.
            /// </summary>
            public void Update(GameTime gameTime)
            {
                // delay is a cooldown in milliseconds that blocks repeated vertical moves while
                // the stick is held. ElapsedGameTime.Milliseconds is only the millisecond part of
                // the frame time, so this assumes frames shorter than a second.
                if (delay > 0)
                {
                    // At about 16 ms per frame, the 200 ms cooldown lasts roughly 13 frames. The
                    // value can drop below zero, which every <= 0 test accepts.
                    delay -= gameTime.ElapsedGameTime.Milliseconds;
                }
                // Fade-in: RGB and alpha rise together by 20 per frame. Starting from 80 the steps
                // are 100, 120 … 240; the next step would be 260, so the value is clamped to 255
                // after nine frames.
                if (color.A != 255)
                {
                    // The check is done in int before the byte cast, because casting 260 to byte
                    // would wrap to 4 and the fade would restart.
                    if (color.A + 20 > 255)
                    {
                        color.R = color.G = color.B = color.A = 255;
                    }
                    else
                    {
                        color.R = color.G = color.B = color.A = (byte)(color.A + 20);
                    }
                }
                // Uses the controlling player's current sticks. The other overload takes the
                // player and sticks from its caller.
                Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);

            }
            /// <summary>
            /// Horizontal stick input beyond 0.45 always wins over vertical navigation, so a
            /// diagonal push moves the slider instead of the selection. Vertical moves need more
            /// than 0.5 and an expired delay.
            /// </summary>
            public void Selecting(GamePadThumbSticks ts)
            {
                // Each case handles one selected row. Going down, the volume page runs Sound,
                // Music, Back and the video page runs Width, Height, Back. Only Update counts down
                // delay, so this method depends on Update running every frame.
                switch (state)
                {
                    case SelectedState.Width:
                        // The width and height sliders are stored at three times the percent.
                        // Integer division gives the shown percent, e.g. Value 300 / 3 = 100 and
                        // Value 29 / 3 = 9.
                        if (Math.Abs(ts.Left.X) > .45f)
                        {
                            // The slider is given the player and sticks, and Value is read back
                            // right after, so the label and the scale follow this frame's change.
                            widthSlider.Update(game1.ControllingPlayer, ts);
                            // Centres the percent text in a 475-wide band starting at x 165. Text
                            // under 10 is measured as "0%" and anything larger as "10%". The video
                            // page reuses the sound/music text positions at y 180 and 300.
                            if (widthSlider.Value/3 < 10)
                            {
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("0%").X) / 2 + 165, 180);
                            }
                            else
                            {
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("10%").X) / 2 + 165, 180);
                            }
                            // Both scales are sent on every change so the untouched axis keeps its
                            // value. The division is integer first, then /100f, e.g. Value 250 →
                            // 83 → 0.83.
                            game1.SetScreenScale((widthSlider.Value/3) / 100f, (heightSlider.Value/3) / 100f);
                        }
                        else if (ts.Left.Y < -.5f && delay <= 0)
                        {
                            // Width is the top row of the video page, so only Down leaves it and
                            // there is no Up branch.
                            state = SelectedState.Height;
                            // 200 ms cooldown before the next vertical move is accepted.
                            delay = 200;
                        }
                        break;
                    case SelectedState.Height:
                        if (Math.Abs(ts.Left.X) > .45f)
                        {
                            // Works the same way as Width, but the label goes to MpercentTextPos
                            // beside the lower slider at y 300.
                            heightSlider.Update(game1.ControllingPlayer, ts);
                            if (heightSlider.Value/3 < 10)
                            {
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("0%").X) / 2 + 165, 300);
                            }
                            else
                            {
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("10%").X) / 2 + 165, 300);
                            }
                            // The width value is passed as its slider stands, so only the height
                            // part of the scale changes.
                            game1.SetScreenScale((widthSlider.Value/3) / 100f, (heightSlider.Value/3) / 100f);
                        }
                        else if (ts.Left.Y < -.5f)
                        {
                            if (delay <= 0)
                            {
                                state = SelectedState.Back;
                                delay = 200;
                            }
                        }
                        else if (ts.Left.Y > .5f && delay <= 0)
                        {
                            state = SelectedState.Width;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Sound:
                        if (Math.Abs(ts.Left.X) > .45f)
                        {
                            // The new Value is written to game1 at once, and Draw later prints the
                            // percent from game1.SoundVolume rather than from the slider.
                            soundSlider.Update(game1.ControllingPlayer, ts);
                            // Slider values from 6 to 94 map straight to volume, e.g. 50 → 0.5,
                            // drawn as "50%". Above 94 it snaps to full volume and is drawn as
                            // 100. Below 6 it is treated as mute.
                            if (soundSlider.Value >= 6 && soundSlider.Value <= 94)
                            {
                                // Dividing by 100.0f keeps the fraction, so 37 gives 0.37.
                                game1.SoundVolume = soundSlider.Value / 100.0f;
                                // The text is measured as a two-digit string here and as "100"
                                // when the volume is full, so the label stays centred.
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("00").X) / 2 + 165, 180);
                                Smuted = false;
                            }
                            else if (soundSlider.Value >= 94)
                            {
                                game1.SoundVolume = 1.0f;
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("100").X) / 2 + 165, 180);
                                Smuted = false;
                            }
                            else
                            {
                                // Values below 6 land here. SpercentTextPos is left as it was,
                                // because Draw shows "muted" at SmutedTextPos instead.
                                game1.SoundVolume = 0.0f;
                                Smuted = true;
                            }
                        }
                        else if (ts.Left.Y < -.5f && delay <= 0)
                        {
                            // Sound is the top row of the volume page, so, as with Width, only
                            // Down leaves it.
                            state = SelectedState.Music;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Music:
                        if (Math.Abs(ts.Left.X) > .45f)
                        {
                            musicSlider.Update(game1.ControllingPlayer, ts);
                            // Music uses the same bands and label rules as Sound, but writes to
                            // MusicVolume, Mmuted and the lower label at y 300.
                            if (musicSlider.Value >= 6 && musicSlider.Value <= 94)
                            {
                                game1.MusicVolume = musicSlider.Value / 100.0f;
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("00").X) / 2 + 165, 300);
                                Mmuted = false;
                            }
                            else if (musicSlider.Value >= 94)
                            {
                                game1.MusicVolume = 1.0f;
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("100").X) / 2 + 165, 300);
                                Mmuted = false;
                            }
                            else
                            {
                                game1.MusicVolume = 0.0f;
                                Mmuted = true;
                            }
                        }
                        else if (ts.Left.Y < -.5f)
                        {
                            if (delay <= 0)
                            {
                                // Down from the lower slider always lands on Back, not on Change.
                                state = SelectedState.Back;
                                delay = 200;
                            }
                        }
                        else if (ts.Left.Y > .5f && delay <= 0)
                        {
                            state = SelectedState.Sound;
                            delay = 200;
                        }
                        break;
                    // Back and Change share one row. Up returns to the lower slider of the page
                    // that is showing, Music or Height. Left and right switch between the two
                    // without waiting for delay, but still reset it.
                    case SelectedState.Back:
                        if (ts.Left.Y > .5f)
                        {
                            if (delay <= 0)
                            {
                                if (VolumeState)
                                {
                                    state = SelectedState.Music;
                                }
                                else
                                {
                                    state = SelectedState.Height;
                                }
                                delay = 200;
                            }
                        }
                        else if (ts.Left.X > .5f)
                        {
                            // Only Right is tested here, so Left on Back does nothing. The
                            // sideways move checks only that X passes 0.5, not delay, though it
                            // still sets delay.
                            state = SelectedState.Change;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Change:
                        if (ts.Left.Y > .5f)
                        {
                            if (delay <= 0)
                            {
                                if (VolumeState)
                                {
                                    state = SelectedState.Music;
                                }
                                else
                                {
                                    state = SelectedState.Height;
                                }
                                delay = 200;
                            }
                        }
                        else if (ts.Left.X < -.5f)
                        {
                            // Left is the only sideways move out of Change, mirroring Right on
                            // Back.
                            state = SelectedState.Back;
                            delay = 200;
                        }
                        break;
                }
            }
            /// <summary>
            /// Same as Update(GameTime), but for a given player. The thresholds read that player's
            /// stick from Game1.newGamePadState, while the sliders are moved using the ts passed
            /// in.
            /// </summary>
            public void Update(GameTime gameTime, int PlayingPlayer, GamePadThumbSticks ts)
            {
                // Same countdown and fade as the one-argument overload. Calling both overloads in
                // one frame would count down delay and raise the fade twice.
                if (delay > 0)
                {
                    delay -= gameTime.ElapsedGameTime.Milliseconds;
                }
                if (color.A != 255)
                {
                    if (color.A + 20 > 255)
                    {
                        color.R = color.G = color.B = color.A = 255;
                    }
                    else
                    {
                        color.R = color.G = color.B = color.A = (byte)(color.A + 20);
                    }
                }
                // Same moves as Selecting, but every threshold reads Game1.newGamePadState for
                // PlayingPlayer rather than ts.
                switch (state)
                {
                    case SelectedState.Width:
                        // The threshold test and the slider update can see different stick states
                        // if ts is not that player's current left stick.
                        if (Math.Abs(Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.X) > .45f)
                        {
                            
                            // The slider is given PlayingPlayer rather than
                            // game1.ControllingPlayer.
                            widthSlider.Update(PlayingPlayer, ts);
                            if (widthSlider.Value / 3 < 10)
                            {
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("0%").X) / 2 + 165, 180);
                            }
                            else
                            {
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("10%").X) / 2 + 165, 180);
                            }
                            // For example, a width Value of 150 and a height Value of 200 send 0.5
                            // and 0.66, because 200 / 3 is 66 in integer division.
                            game1.SetScreenScale((widthSlider.Value / 3) / 100f, (heightSlider.Value / 3) / 100f);
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y < -.5f && delay <= 0)
                        {
                            state = SelectedState.Height;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Height:
                        if (Math.Abs(Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.X) > .45f)
                        {
                            heightSlider.Update(PlayingPlayer, ts);
                            if (heightSlider.Value / 3 < 10)
                            {
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("0%").X) / 2 + 165, 300);
                            }
                            else
                            {
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("10%").X) / 2 + 165, 300);
                            }
                            game1.SetScreenScale((widthSlider.Value / 3) / 100f, (heightSlider.Value / 3) / 100f);
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y < -.5f)
                        {
                            if (delay <= 0)
                            {
                                state = SelectedState.Back;
                                delay = 200;
                            }
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y > .5f && delay <= 0)
                        {
                            state = SelectedState.Width;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Sound:
                        if (Math.Abs(Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.X) > .45f)
                        {
                            soundSlider.Update(PlayingPlayer, ts);
                            if (soundSlider.Value >= 6 && soundSlider.Value <= 94)
                            {
                                // Same mapping as in Selecting: a Value of 94 falls in this branch
                                // as 0.94, and only 95 and above reach the full-volume branch.
                                game1.SoundVolume = soundSlider.Value / 100.0f;
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("00").X) / 2 + 165, 180);
                                Smuted = false;
                            }
                            else if (soundSlider.Value >= 94)
                            {
                                game1.SoundVolume = 1.0f;
                                SpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("100").X) / 2 + 165, 180);
                                Smuted = false;
                            }
                            else
                            {
                                game1.SoundVolume = 0.0f;
                                Smuted = true;
                            }
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y < -.5f && delay <= 0)
                        {
                            state = SelectedState.Music;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Music:
                        if (Math.Abs(Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.X) > .45f)
                        {
                            musicSlider.Update(PlayingPlayer, ts);
                            if (musicSlider.Value >= 6 && musicSlider.Value <= 94)
                            {
                                game1.MusicVolume = musicSlider.Value / 100.0f;
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("00").X) / 2 + 165, 300);
                                Mmuted = false;
                            }
                            else if (musicSlider.Value >= 94)
                            {
                                game1.MusicVolume = 1.0f;
                                MpercentTextPos = new Vector2((475 - MainMenu.GameModeFont.MeasureString("100").X) / 2 + 165, 300);
                                Mmuted = false;
                            }
                            else
                            {
                                game1.MusicVolume = 0.0f;
                                Mmuted = true;
                            }
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y < -.5f)
                        {
                            if (delay <= 0)
                            {
                                state = SelectedState.Back;
                                delay = 200;
                            }
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y > .5f && delay <= 0)
                        {
                            state = SelectedState.Sound;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Back:
                        // Up from the bottom row returns to the current page's lower slider, as in
                        // Selecting.
                        if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y > .5f)
                        {
                            if (delay <= 0)
                            {
                                if (VolumeState)
                                {
                                    state = SelectedState.Music;
                                }
                                else
                                {
                                    state = SelectedState.Height;
                                }
                                delay = 200;
                            }
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.X > .5f)
                        {
                            state = SelectedState.Change;
                            delay = 200;
                        }
                        break;
                    case SelectedState.Change:
                        if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.Y > .5f)
                        {
                            if (delay <= 0)
                            {
                                if (VolumeState)
                                {
                                    state = SelectedState.Music;
                                }
                                else
                                {
                                    state = SelectedState.Height;
                                }
                                delay = 200;
                            }
                        }
                        else if (Game1.newGamePadState[PlayingPlayer].ThumbSticks.Left.X < -.5f)
                        {
                            state = SelectedState.Back;
                            delay = 200;
                        }
                        break;
                }
            }

            /// <summary>
            /// Highlighting multiplies the faded colour by MainMenu.green, so the selected item
            /// fades in along with everything else. The Options title and Back are drawn on both
            /// pages.
            /// </summary>
            public void Draw(SpriteBatch sb)
            {
                // The title uses only the fade colour and is never highlighted.
                sb.DrawString(MainMenu.Font, "Options", optionsTextPos, color);
                if (state == SelectedState.Back)
                {
                    // Multiplying by the fade keeps the highlight fading too. While color is at
                    // 80, each channel of green is scaled by 80 / 255, about 0.31.
                    sb.DrawString(MainMenu.Font, "Back", backText, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                }
                else
                {
                    sb.DrawString(MainMenu.Font, "Back", backText, color);
                }

                // The button on the Change row is labelled with the page it switches to: "Video
                // Options" while the volume page is showing.
                if (VolumeState)
                {
                    // Volume page: the page-switch button, the two labels, both sliders and their
                    // percent or muted text.
                    if (state == SelectedState.Change)
                    {
                        sb.DrawString(MainMenu.Font, "Video Options", videoOptions, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.Font, "Video Options", videoOptions, color);
                    }
                    if (state == SelectedState.Sound)
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Sound", soundTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Sound", soundTextPos, color);
                    }
                    if (state == SelectedState.Music)
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Game Music", musicTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Game Music", musicTextPos, color);
                    }

                    // Sliders get the fade colour but are never highlighted. Only their labels and
                    // values turn green.
                    soundSlider.Draw(sb, color);
                    musicSlider.Draw(sb, color);

                    // When a channel is muted, its percent text is replaced by "muted".
                    if (Smuted)
                    {
                        if (state == SelectedState.Sound)
                        {
                            // The "muted" text is highlighted together with its row, just like the
                            // percent text it replaces.
                            sb.DrawString(MainMenu.GameModeFont, "muted", SmutedTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.GameModeFont, "muted", SmutedTextPos, color);
                        }
                    }
                    else 
                    {
                        if (state == SelectedState.Sound)
                        {
                            // The percent is worked out from the stored volume, truncated, e.g.
                            // 0.57 → 57.
                            sb.DrawString(MainMenu.GameModeFont, ((int)(game1.SoundVolume * 100)).ToString() + "%", SpercentTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.GameModeFont, ((int)(game1.SoundVolume * 100)).ToString() + "%", SpercentTextPos, color);

                        }
                    }

                    // Music follows the same pattern as Sound, using the lower positions at y 300.
                    if (Mmuted)
                    {
                        if (state == SelectedState.Music)
                        {
                            sb.DrawString(MainMenu.GameModeFont, "muted", MmutedTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.GameModeFont, "muted", MmutedTextPos, color);
                        }
                    }
                    else
                    {
                        if (state == SelectedState.Music)
                        {
                            sb.DrawString(MainMenu.GameModeFont, ((int)(game1.MusicVolume * 100)).ToString() + "%", MpercentTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.GameModeFont, ((int)(game1.MusicVolume * 100)).ToString() + "%", MpercentTextPos, color);
                        }
                    }
                }
                else
                {
                    // Video page: the button now reads "Volume Options", and the zoom labels reuse
                    // the Sound and Game Music text positions.
                    if (state == SelectedState.Change)
                    {
                        sb.DrawString(MainMenu.Font, "Volume Options", volumeOptions, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.Font, "Volume Options", volumeOptions, color);
                    }
                    if (state == SelectedState.Width)
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Width Zoom", soundTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Width Zoom", soundTextPos, color);
                    }
                    if (state == SelectedState.Height)
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Height Zoom", musicTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.GameModeFont, "Height Zoom", musicTextPos, color);
                    }

                    // Drawn at the same spots as the volume sliders, which is why the two pages
                    // are never drawn together.
                    widthSlider.Draw(sb, color);
                    heightSlider.Draw(sb,color);

                    // Shows the slider value / 3, the same percent that is passed to
                    // SetScreenScale.
                    if (state == SelectedState.Width)
                    {
                        // For example, a Value of 100 shows "33%", because 100 / 3 is 33 in
                        // integer division.
                        sb.DrawString(MainMenu.GameModeFont, (widthSlider.Value/3).ToString() + "%", SpercentTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.GameModeFont, (widthSlider.Value/3).ToString() + "%", SpercentTextPos, color);
                    }
                    if (state == SelectedState.Height)
                    {
                        // The height percent uses MpercentTextPos, the same field that holds the
                        // music percent position on the volume page.
                        sb.DrawString(MainMenu.GameModeFont, (heightSlider.Value/3).ToString() + "%", MpercentTextPos, new Color(color.ToVector4() * MainMenu.green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(MainMenu.GameModeFont, (heightSlider.Value/3).ToString() + "%", MpercentTextPos, color);
                    }
                }
            }
        }
    }
}
