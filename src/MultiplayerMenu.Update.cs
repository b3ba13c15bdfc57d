/*
 * Runs the per-frame logic and drawing for the multiplayer menu, a state machine held in
 * state/State with the highlighted option in selectedState. Update advances the fade-in, the dot
 * animation counter and the input delay, and handles the four-pad local join screen. It also polls
 * the IAsyncResult of network create, find and join operations, moving to a failure screen or
 * assigning a new lobby to Game1.lobby when they finish. Selecting moves the highlight with the
 * left stick, gated by a shared 200 ms delay, and Draw picks what to show from the current state.
 * The nested MatchList screen runs its own find-and-join cycle with its own delay and scroll
 * window.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

namespace Orb_Tower_Defense
{
    public partial class MainMenu : IYesNo
    {
        public partial class MultiplayerMenu : IYesNo, IOk
        {
            /// <summary>
            /// Screens of the menu. NoPerm, NotAvaible and BuyGame are drawn as the
            /// TypeOfMultiplayer options with a message box on top. CreatingSession, FindSession
            /// and JoinSession wait on result and are resolved by Update once it completes.
            /// </summary>
            enum States
            {
                TypeOfMultiplayer,
                NoPerm,
                NotAvaible,
                BuyGame,
                WhichGameMode,
                LocalJoin,
                MatchList,
                HostOrJoin,
                HostOrJoinJoin,
                FailCreate,
                FailJoin,
                CreatingSession,
                JoinSession,
                FindSession,
                FindSessions,
            }

            /// <summary>
            /// Which option is highlighted. Local and XboxLive belong to TypeOfMultiplayer, Host
            /// and Join to HostOrJoin, and QuickJoin and SelectJoin to HostOrJoinJoin. Back is
            /// reached by stick on the first two and is set directly after a failure.
            /// </summary>
            enum SelectedStates
            {
                Back,
                Local,
                XboxLive,
                QuickJoin,
                SelectJoin,
                Host,
                Join
            }

            /// <summary>
            /// A browsable list of found player-match sessions. It searches on construction and
            /// when Y is pressed, shows six rows at a time, and joins the highlighted one on A.
            /// Input is acted on only in State.None, and a failed join shows a message box whose Ok
            /// restarts the search.
            /// </summary>
            internal class MatchList : IOk
            {
                /// <summary>
                /// X positions of the player count, host gamertag and latency columns. Rows start
                /// at y 115 and step by 40.
                /// </summary>
                int playerXPos = 100;
                int gamerTagPos = 250;
                int latencyXPos = 625;
                /// <summary>
                /// Results of the last completed search, null until the first one finishes; EndFind
                /// replaces it.
                /// </summary>
                public AvailableNetworkSessionCollection sessions;
                /// <summary>
                /// Index into sessions of the highlighted row. With an empty list a downward move
                /// leaves it at -1, which the range check in AButtonDown rejects.
                /// </summary>
                int currentSelectedMatch;
                MessageBoxOk messageBox;

                State state;

                /// <summary>
                /// Pending find or join started by FindSession or JoinSession. Update polls
                /// IsCompleted on each frame instead of using a callback.
                /// </summary>
                IAsyncResult result;

                /// <summary>
                /// Index of the first visible row. Draw shows rows offset through offset + 5, and
                /// Selecting keeps the highlight inside that window.
                /// </summary>
                int offset = 0;

                /// <summary>
                /// Milliseconds left before the stick may move the highlight again. Each move sets
                /// it to 200, and Update counts it down.
                /// </summary>
                int delay = 0;

                /// <summary>
                /// Called when the error message box is confirmed. It starts a fresh search and
                /// labels it as a refresh.
                /// </summary>
                public void Ok()
                {
                    FindSession();
                    state = State.Refresh;
                }

                /// <summary>
                /// None is the idle state in which the list is drawn and input is taken. Finding
                /// and Refresh both wait on a search and differ only in the status text Draw shows.
                /// </summary>
                enum State
                {
                    Finding,
                    Refresh,
                    Joining,
                    MessageBox,
                    None
                }

                /// <summary>
                /// Returns true only in State.None, so leaving is refused while a search or join is
                /// pending or the message box is up.
                /// </summary>
                public bool Back()
                {
                    if (state == State.None)
                    {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Starts an asynchronous join, which Update finishes with EndJoin once result
                /// completes.
                /// </summary>
                void JoinSession(AvailableNetworkSession session)
                {
                    result = NetworkSession.BeginJoin(session, null, null);
                    state = State.Joining;
                }

                /// <summary>
                /// Disposes any previous results before searching again; the selection and window
                /// also restart at the first row.
                /// </summary>
                void FindSession()
                {
                    if (sessions != null && !sessions.IsDisposed)
                    {
                        sessions.Dispose();
                    }
                    // A new list starts at its first row.
                    offset = 0;
                    currentSelectedMatch = 0;
                    // Searches for player-match sessions with room for one local gamer and no
                    // property filter. No callback is passed, since Update polls result.
                    result = NetworkSession.BeginFind(NetworkSessionType.PlayerMatch, 1, null, null, null);
                    state = State.Finding;
                }

                /// <summary>
                /// Starts searching at once, so a new list opens in State.Finding.
                /// </summary>
                public MatchList()
                {
                    FindSession();
                }

                /// <summary>
                /// Counts down the stick delay and lets the stick move the highlight every frame,
                /// whatever the state. It then acts on the current state: a Y release refreshes, a
                /// finished join or search is completed, and the message box gets its update.
                /// </summary>
                public void Update(GameTime gameTime)
                {
                    if (delay > 0)
                    {
                        delay -= gameTime.ElapsedGameTime.Milliseconds;
                    }

                    Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);

                    if (state == State.None)
                    {
                        // Pressed in the old pad state and released in the new one marks the
                        // release edge, so one press of Y triggers one refresh. FindSession sets
                        // Finding, which is then overridden to Refresh for the status text.
                        if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.Y == ButtonState.Pressed)
                        {
                            if (Game1.newGamePadState[game1.ControllingPlayer].Buttons.Y == ButtonState.Released)
                            {
                                FindSession();
                                state = State.Refresh;
                            }
                        }
                    }

                    if (state == State.Joining)
                    {
                        if (result.IsCompleted)
                        {
                            try
                            {
                                // On success the new session is handed to a LiveLobby stored in
                                // Game1.lobby.
                                Game1.lobby = new LiveLobby(game1, NetworkSession.EndJoin(result));
                            }
                            catch (NetworkSessionJoinException)
                            {
                                // Only a NetworkSessionJoinException is caught here. The message
                                // box is shown, and its Ok restarts the search.
                                state = State.MessageBox;
                                messageBox = new MessageBoxOk(this, new string[] { "The session either is full, is not", "joinable, or cannot be found." });
                            }
                        }
                    }
                    else if (state == State.Finding || state == State.Refresh)
                    {
                        if (result.IsCompleted)
                        {
                            // The new collection replaces sessions, and the list becomes
                            // interactive again.
                            sessions = NetworkSession.EndFind(result);
                            state = State.None;
                        }
                    }
                    else if (state == State.MessageBox)
                    {
                        messageBox.Update(gameTime, game1.ControllingPlayer);
                    }
                }

                /// <summary>
                /// Moves the highlight one row per 200 ms while the left stick is past ±0.5, where
                /// positive Y is up, clamped to the list ends. Example: with 8 sessions, offset 0
                /// and row 5 selected, a downward push selects 6; 6 - 0 &gt; 5, so offset becomes 1
                /// and rows 1 to 6 are shown. Pushing up from row 1 with offset 1 selects 0, and
                /// offset returns to 0.
                /// </summary>
                public void Selecting(GamePadThumbSticks ts)
                {
                    if (delay <= 0 && sessions != null)
                    {
                        if (ts.Left.Y > 0.5f)
                        {
                            if (--currentSelectedMatch < 0)
                            {
                                currentSelectedMatch = 0;
                            }
                            if (currentSelectedMatch - offset < 0)
                            {
                                offset--;
                            }
                            delay = 200;
                        }
                        else if (ts.Left.Y < -0.5f)
                        {
                            if (++currentSelectedMatch >= sessions.Count)
                            {
                                currentSelectedMatch = sessions.Count - 1;
                            }
                            if (currentSelectedMatch - offset > 5)
                            {
                                offset++;
                            }
                            delay = 200;
                        }
                    }
                }

                /// <summary>
                /// Routes A to the message box when one is up, or joins the highlighted session
                /// when idle. The range check covers an empty list.
                /// </summary>
                public void AButtonDown()
                {
                    if (state == State.MessageBox)
                    {
                        messageBox.AButtonDown();
                    }
                    else if (state == State.None)
                    {
                        if (currentSelectedMatch >= 0 && currentSelectedMatch < sessions.Count)
                        {
                            JoinSession(sessions[currentSelectedMatch]);
                        }
                    }
                }

                /// <summary>
                /// Draws the column headings and then, depending on state, the six-row window, the
                /// message box or an animated status text whose dots come from the outer dotCount.
                /// </summary>
                public void Draw(SpriteBatch sb, Color color)
                {
                    // Column Titles
                    sb.DrawString(GameModeFont, "Players   Host Name      Latency", new Vector2(60.0f, 60.0f), color);

                    if (state == State.None)
                    {
                        if (sessions.Count > 0)
                        {
                            // At most six rows are drawn from offset. Each row's y is 115 + (i -
                            // offset) * 40, so the window's first row is always at 115.
                            for (int i = offset; i < sessions.Count && i < offset + 6; i++)
                            {
                                // Draw text
                                if (currentSelectedMatch == i)
                                {
                                    // The highlighted row multiplies the fade color by green,
                                    // tinting it while keeping the fade's alpha.
                                    sb.DrawString(Tower.CostFont, sessions[i].CurrentGamerCount + " / 6", new Vector2(playerXPos, 115 + ((i - offset) * 40)), new Color(color.ToVector4() * green.ToVector4()));
                                    sb.DrawString(Tower.CostFont, sessions[i].HostGamertag, new Vector2(gamerTagPos, 115 + ((i - offset) * 40)), new Color(color.ToVector4() * green.ToVector4()));
                                    sb.DrawString(Tower.CostFont, sessions[i].QualityOfService.AverageRoundtripTime.Milliseconds.ToString(), new Vector2(latencyXPos, 115 + ((i - offset) * 40)), new Color(color.ToVector4() * green.ToVector4()));
                                }
                                else
                                {
                                    sb.DrawString(Tower.CostFont, sessions[i].CurrentGamerCount + " / 6", new Vector2(playerXPos, 115 + ((i - offset) * 40)), color);
                                    sb.DrawString(Tower.CostFont, sessions[i].HostGamertag, new Vector2(gamerTagPos, 115 + ((i - offset) * 40)), color);
                                    sb.DrawString(Tower.CostFont, sessions[i].QualityOfService.AverageRoundtripTime.Milliseconds.ToString(), new Vector2(latencyXPos, 115 + ((i - offset) * 40)), color);
                                }
                            }

                            // Arrow rotated -90 degrees about its center, shown when rows are
                            // hidden above the window.
                            if (offset > 0)
                            {
                                sb.Draw(HelpMenu.NextTexture, new Vector2(740.0f, 180.0f), null, Color.White, MathHelper.ToRadians(-90.0f), new Vector2(42.5f, 42.5f), 1.0f, SpriteEffects.None, 0.0f);
                            }

                            // Arrow rotated 90 degrees, shown when rows beyond offset + 5 exist.
                            // For example, 8 sessions with offset 1 gives 6 + 1 < 8, so the arrow
                            // stays.
                            if (6 + offset < sessions.Count)
                            {
                                sb.Draw(HelpMenu.NextTexture, new Vector2(740.0f, 300.0f), null, Color.White, MathHelper.ToRadians(90.0f), new Vector2(42.5f, 42.5f), 1.0f, SpriteEffects.None, 0.0f);
                            }

                            // The prompt's y is 420 minus the font's height for "Y", so its text
                            // ends at y 420.
                            sb.DrawString(MessageBox.AreYouSureFont, " (A) to Join  (Y) to Refresh  (B) to go Back", new Vector2(60, 420 - MessageBox.AreYouSureFont.MeasureString("Y").Y), color);
                        }
                        else
                        {
                            // An empty result still shows the prompts, but A does nothing here
                            // because of the range check in AButtonDown.
                            sb.DrawString(GameModeFont, "No matches found", new Vector2(100.0f, 100.0f), color);
                            sb.DrawString(MessageBox.AreYouSureFont, " (A) to Join  (Y) to Refresh  (B) to go Back", new Vector2(60, 420 - MessageBox.AreYouSureFont.MeasureString("Y").Y), color);
                        }
                    }
                    else if (state == State.MessageBox)
                    {
                        messageBox.Draw(sb);
                    }
                    else if (state == State.Finding)
                    {
                        // dotCount cycles 0 to 3, adding up to three dots to the status text.
                        sb.DrawString(GameModeFont, (dotCount == 0 ? "Finding Matches" : (dotCount == 1 ? "Finding Matches." : (dotCount == 2 ? "Finding Matches.." : "Finding Matches..."))), new Vector2(100.0f, 100.0f), color);
                    }
                    else if (state == State.Refresh)
                    {
                        sb.DrawString(GameModeFont, (dotCount == 0 ? "Refreshing" : (dotCount == 1 ? "Refreshing." : (dotCount == 2 ? "Refreshing.." : "Refreshing..."))), new Vector2(100.0f, 100.0f), color);
                    }
                    else if (state == State.Joining)
                    {
                        sb.DrawString(GameModeFont, (dotCount == 0 ? "Joining Match" : (dotCount == 1 ? "Joining Match." : (dotCount == 2 ? "Joining Match.." : "Joining Match..."))), new Vector2(100.0f, 100.0f), color);
                    }
                }
            }

            /// <summary>
            /// Updates the active overlay box, the shared timers and the fade, then the current
            /// screen. Overlay boxes, the local join screen and MatchList take their own input
            /// here, while the asynchronous states only poll result.
            /// </summary>
            public void Update(GameTime gameTime)
            {

                if (state == States.NoPerm)
                {
                    npb.Update(gameTime, game1.ControllingPlayer);
                }
                if (state == States.NotAvaible)
                {
                    nab.Update(gameTime, game1.ControllingPlayer);
                }
                else if (state == States.BuyGame)
                {
                    buyGameMenu.Update(gameTime, game1.ControllingPlayer);
                }

                // One dot step every 500 ms; dotCount wraps from 3 back to 0.
                dotDelay += gameTime.ElapsedGameTime.Milliseconds;
                if (dotDelay > 500)
                {
                    dotDelay = 0;
                    dotCount++;
                    if (dotCount > 3)
                    {
                        dotCount = 0;
                    }
                }

                // Fade In
                if (color.A != 255)
                {
                    // All four channels rise together by 20 per frame, so color stays a gray level
                    // with matching alpha. From 0 it reaches 240 after 12 frames and is capped at
                    // 255 on the 13th. The sum is checked as an int, so the byte never wraps past
                    // 255.
                    if (color.A + 20 > 255)
                    {
                        color.R = color.G = color.B = color.A = 255;
                    }
                    else
                    {
                        color.R = color.G = color.B = color.A += 20;
                    }
                }

                // Delay
                if (delay > 0)
                {
                    // Counts down the input delay that Selecting checks. It can drop below zero,
                    // which Selecting treats the same as zero.
                    delay -= gameTime.ElapsedGameTime.Milliseconds;
                }

                // Each of the four pads is handled independently on the A or B release edge. The
                // first A marks that pad as playing, a second A from an already playing pad starts
                // a SplitScreenLobby with the current PlayerIsPlaying flags, and B removes a
                // playing pad.
                if (State == States.LocalJoin) // Local Multiplayer Menu
                {

                    for (int i = 0; i < 4; i++)
                    {
                        if (Game1.oldGamePadState[i].Buttons.A == ButtonState.Pressed && Game1.newGamePadState[i].Buttons.A == ButtonState.Released)
                        {
                            if (!PlayerIsPlaying[i])
                            {
                                PlayerIsPlaying[i] = true;
                            }
                            else
                            {
                                Game1.lobby = new SplitScreenLobby(game1, PlayerIsPlaying);
                            }
                        }
                        else if (Game1.oldGamePadState[i].Buttons.B == ButtonState.Pressed && Game1.newGamePadState[i].Buttons.B == ButtonState.Released)
                        {
                            if (PlayerIsPlaying[i])
                            {
                                PlayerIsPlaying[i] = false;
                            }
                        }
                    }
                }
                // Selection
                Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);

                if (State == States.CreatingSession)
                {
                    // Once the create finishes, a NetworkSessionCreateException from EndCreate is
                    // swallowed. The null check on session then decides between entering the lobby
                    // and showing FailCreate.
                    if (result.IsCompleted)
                    {
                        try
                        {
                            session = NetworkSession.EndCreate(result);
                        }
                        catch (NetworkSessionCreateException)
                        {
                        }
                        if (session != null)
                        {
                            // Host migration lets the session continue under another host if the
                            // creating machine leaves.
                            session.AllowHostMigration = true;
                            Game1.lobby = new LiveLobby(game1, session);
                        }
                        else
                        {
                            State = States.FailCreate;
                            // Failure screens only offer Back, so the highlight is moved there.
                            selectedState = SelectedStates.Back;
                        }
                    }
                }
                else if (State == States.FindSession)
                {
                    if (result.IsCompleted)
                    {
                        sessions = NetworkSession.EndFind(result);
                        if (sessions.Count > 0)
                        {
                            // Picks the lowest average roundtrip among sessions with QoS data;
                            // index 0 is the starting candidate, and any session with QoS data
                            // beats one without.
                            int bestSession = 0;
                            for (int i = 0; i < sessions.Count; i++)
                            {
                                if (sessions[i].QualityOfService.IsAvailable && (!sessions[bestSession].QualityOfService.IsAvailable || sessions[i].QualityOfService.AverageRoundtripTime < sessions[bestSession].QualityOfService.AverageRoundtripTime))
                                {
                                    bestSession = i;
                                }
                            }
                            // The join is only begun here; the JoinSession branch below completes
                            // it on a later frame.
                            result = NetworkSession.BeginJoin(sessions[bestSession], null, null);
                            State = States.JoinSession;
                        }
                        else
                        {
                            // When no sessions are found, the player is sent to the same failure
                            // screen as a failed join.
                            State = States.FailJoin;
                            selectedState = SelectedStates.Back;
                        }
                    }
                }
                else if (State == States.JoinSession)
                {
                    if (result.IsCompleted)
                    {
                        try
                        {
                            // Every exception from EndJoin is swallowed here, unlike MatchList,
                            // which catches only NetworkSessionJoinException. The null check then
                            // chooses the outcome.
                            session = NetworkSession.EndJoin(result);
                        }
                        catch
                        {
                        }
                        if (session != null)
                        {
                            Game1.lobby = new LiveLobby(game1, session);
                        }
                        else
                        {
                            State = States.FailJoin;
                            selectedState = SelectedStates.Back;
                        }
                    }
                }
                else if (state == States.MatchList)
                {
                    // MatchList runs its own find, refresh and join cycle.
                    matchList.Update(gameTime);
                }
            }

            /// <summary>
            /// Moves the highlight with the left stick once delay has run out, and each move resets
            /// it to 200 ms. The vertical lists do not wrap: on TypeOfMultiplayer, up goes Back →
            /// XboxLive → Local and down reverses it, and HostOrJoin does the same with Host and
            /// Join. HostOrJoinJoin uses left for QuickJoin and right for SelectJoin.
            /// </summary>
            public void Selecting(GamePadThumbSticks ts)
            {
                if (delay <= 0)
                {
                    if (State == States.MatchList)
                    {
                        // MatchList also checks its own delay, so both timers must have run out
                        // for its highlight to move.
                        matchList.Selecting(ts);
                    }
                    else if (State == States.TypeOfMultiplayer)
                    {
                        if (ts.Left.Y > 0.5f)
                        {
                            if (selectedState == SelectedStates.Back)
                            {
                                selectedState = SelectedStates.XboxLive;
                                delay = 200;
                            }
                            else if (selectedState == SelectedStates.XboxLive)
                            {
                                selectedState = SelectedStates.Local;
                                delay = 200;
                            }
                        }
                        else if (ts.Left.Y < -0.5f)
                        {
                            if (selectedState == SelectedStates.Local)
                            {
                                selectedState = SelectedStates.XboxLive;
                                delay = 200;
                            }
                            else if (selectedState == SelectedStates.XboxLive)
                            {
                                selectedState = SelectedStates.Back;
                                delay = 200;
                            }
                        }
                    }
                    else if (State == States.HostOrJoin)
                    {
                        if (ts.Left.Y > 0.5f)
                        {
                            if (selectedState == SelectedStates.Back)
                            {
                                selectedState = SelectedStates.Join;
                                delay = 200;
                            }
                            else if (selectedState == SelectedStates.Join)
                            {
                                selectedState = SelectedStates.Host;
                                delay = 200;
                            }
                        }
                        else if (ts.Left.Y < -0.5f)
                        {
                            if (selectedState == SelectedStates.Host)
                            {
                                selectedState = SelectedStates.Join;
                                delay = 200;
                            }
                            else if (selectedState == SelectedStates.Join)
                            {
                                selectedState = SelectedStates.Back;
                                delay = 200;
                            }
                        }
                    }
                    else if (State == States.HostOrJoinJoin)
                    {
                        if (ts.Left.X < -0.5f)
                        {
                            selectedState = SelectedStates.QuickJoin;
                            delay = 200;
                        }
                        else if (ts.Left.X > 0.5f)
                        {
                            selectedState = SelectedStates.SelectJoin;
                            delay = 200;
                        }
                    }
                }
            }

            /// <summary>
            /// Draws the Back option on every menu screen except the match list, the local join
            /// screen and the three waiting screens, then draws the current state's content.
            /// </summary>
            public void Draw(SpriteBatch sb)
            {
                // Drawing the Text
                if (State != States.MatchList && State != States.LocalJoin && state != States.FindSession && state != States.JoinSession && state != States.CreatingSession)
                {
                    if (selectedState == SelectedStates.Back)
                    {
                        sb.DrawString(Font, "Back", backTextPosition, new Color(color.ToVector4() * green.ToVector4()));
                    }
                    else
                    {
                        sb.DrawString(Font, "Back", backTextPosition, color);
                    }
                }
                switch (this.State)
                {
                    // The three overlay states redraw the TypeOfMultiplayer options beneath their
                    // message box.
                    case States.TypeOfMultiplayer:
                    case States.NoPerm:
                    case States.NotAvaible:
                    case States.BuyGame:
                        if (selectedState == SelectedStates.Local)
                        {
                            sb.DrawString(GameModeFont, "Split Screen Match", localTextPosition, new Color(color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(GameModeFont, "Split Screen Match", localTextPosition, color);
                        }
                        if (selectedState == SelectedStates.XboxLive)
                        {
                            sb.DrawString(GameModeFont, "Xbox LIVE Match", xboxLiveTextPos, new Color(color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            // In trial mode the unselected Xbox LIVE option is multiplied by gray
                            // to look disabled. Once highlighted, it shows green like any other
                            // option.
                            if (Guide.IsTrialMode)
                            {
                                sb.DrawString(GameModeFont, "Xbox LIVE Match", xboxLiveTextPos, new Color(Color.Gray.ToVector4() * color.ToVector4()));
                            }
                            else
                            {
                                sb.DrawString(GameModeFont, "Xbox LIVE Match", xboxLiveTextPos, color);
                            }
                        }
                        // Title placed bottom-right, with its right edge at x 740 and its text
                        // ending at y 420.
                        sb.DrawString(Font, "Multiplayer", new Vector2(740 - Font.MeasureString("Multiplayer").X, 420 - Font.MeasureString("Y").Y), color);
                        if (state == States.NotAvaible)
                        {
                            nab.Draw(sb);
                        }
                        else if (state == States.BuyGame)
                        {
                            buyGameMenu.Draw(sb);
                        }
                        else if (state == States.NoPerm)
                        {
                            npb.Draw(sb);
                        }
                        break;
                    case States.LocalJoin:
                        // Each of the four pads gets a prompt at its own PressAToJoin position,
                        // switching to the start prompt once that pad has joined.
                        for (int i = 0; i < 4; i++)
                        {
                            if (!PlayerIsPlaying[i])
                            {
                                sb.DrawString(SmallerFont, "Press A to Join", PressAToJoin[i], color);
                            }
                            else
                            {
                                sb.DrawString(SmallerFont, "Press A to Start", PressAToJoin[i], color);
                            }
                        }
                        break;
                    case States.HostOrJoin:
                        if (selectedState == SelectedStates.Host)
                        {
                            sb.DrawString(GameModeFont, "Host Match", hostTextPosition, new Color(color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(GameModeFont, "Host Match", hostTextPosition, color);
                        }
                        if (selectedState == SelectedStates.Join)
                        {
                            sb.DrawString(GameModeFont, "Join Match", joinTextPosition, new Color(color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(GameModeFont, "Join Match", joinTextPosition, color);
                        }
                        sb.DrawString(Font, "Xbox LIVE Match", new Vector2(740 - Font.MeasureString("Xbox LIVE Match").X, 420 - Font.MeasureString("Y").Y), color);
                        break;
                    case States.HostOrJoinJoin:
                        // Join Match stays highlighted to show which branch was chosen, while the
                        // stick moves between the two options below it.
                        sb.DrawString(GameModeFont, "Host Match", hostTextPosition, color);
                        sb.DrawString(GameModeFont, "Join Match", joinTextPosition, new Color(color.ToVector4() * green.ToVector4()));
                        if (selectedState == SelectedStates.QuickJoin)
                        {
                            // Both options are laid out as one string centered on an 800-wide
                            // screen. Select a Match starts after the width of "Quick Match" plus
                            // four spaces.
                            sb.DrawString(MainMenu.GameModeFont, "Quick Match", new Vector2((800 - GameModeFont.MeasureString("Quick Match    Select a Match").X) / 2, 305), new Color(color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(MainMenu.GameModeFont, "Quick Match", new Vector2((800 - GameModeFont.MeasureString("Quick Match    Select a Match").X) / 2, 305), color);
                        }
                        if (selectedState == SelectedStates.SelectJoin)
                        {
                            sb.DrawString(GameModeFont, "Select a Match", new Vector2((800 - GameModeFont.MeasureString("Quick Match    Select a Match").X) / 2 + GameModeFont.MeasureString("Quick Match    ").X, 305), new Color(color.ToVector4() * green.ToVector4()));
                        }
                        else
                        {
                            sb.DrawString(GameModeFont, "Select a Match", new Vector2((800 - GameModeFont.MeasureString("Quick Match    Select a Match").X) / 2 + GameModeFont.MeasureString("Quick Match    ").X, 305), color);
                        }
                        sb.DrawString(Font, "Xbox LIVE Match", new Vector2(740 - Font.MeasureString("Xbox LIVE Match").X, 420 - Font.MeasureString("Y").Y), color);
                        break;
                    case States.FailCreate:
                        sb.DrawString(GameModeFont, "Failed to Create a Match", FailCreateTextPosition, color);
                        break;
                    case States.FailJoin:
                        sb.DrawString(GameModeFont, "Failed to Join a Match", FailJoinTextPosition, color);
                        break;
                    case States.CreatingSession:
                        // Status texts use the same dotCount cycle as the match list.
                        sb.DrawString(GameModeFont, (dotCount == 0 ? "Creating Session" : (dotCount == 1 ? "Creating Session." : (dotCount == 2 ? "Creating Session.." : "Creating Session..."))), CreatingSessionTextPosition, color);
                        break;
                    case States.JoinSession:
                        sb.DrawString(GameModeFont, (dotCount == 0 ? "Joining Session" : (dotCount == 1 ? "Joining Session." : (dotCount == 2 ? "Joining Session.." : "Joining Session..."))), JoiningSessionTextPosition, color);
                        break;
                    case States.FindSession:
                        sb.DrawString(GameModeFont, (dotCount == 0 ? "Finding Session" : (dotCount == 1 ? "Finding Session." : (dotCount == 2 ? "Finding Session.." : "Finding Session..."))), FindingSessionTextPosition, color);
                        break;
                    // FindSessions has only static text; Update has no branch for it.
                    case States.FindSessions:
                        sb.DrawString(GameModeFont, "Finding Sessions...", FindingSessionTextPosition, color);
                        break;
                    case States.MatchList:
                        matchList.Draw(sb, color);
                        break;
                }
            }

        }
    }
}
