/*
 * Runs the multiplayer part of the menu as a small state machine: `state` says which screen is
 * active and `selectedState` says which option on it is highlighted. `AButtonDown` acts on both.
 * Split screen goes to the local join screen. Xbox LIVE first checks trial mode and the signed-in
 * gamer's online privilege, and otherwise opens a host or join choice that starts an asynchronous
 * create or find, or opens a `MatchList`. The dialogs it opens call back through `Ok`, `Yes` and
 * `No`, which set the shared `Disregard` flag before returning to the first screen. `Back` walks
 * the screens in reverse and returns true only from the first screen, so the caller knows to
 * leave.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace Orb_Tower_Defense
{
    public partial class MainMenu : IYesNo
    {
        public partial class MultiplayerMenu : IYesNo, IOk
        {
            /// <summary>
            /// Dialogs created on demand; each is handed this menu so it can call back into `Ok`,
            /// `Yes` or `No`.
            /// </summary>
            NotAvailableBox nab;
            BuyGameMenu buyGameMenu;
            NoPermissionBox npb;
            /// <summary>
            /// When true, the next A press on the Xbox LIVE option only clears this flag and does
            /// nothing else, so one press after a dialog or guide closes is swallowed.
            /// </summary>
            bool Disregard = false;

            NetworkSession session;
            AvailableNetworkSessionCollection sessions;

            /// <summary>
            /// Created fresh each time Select Join is chosen; while `state` is `MatchList`, A
            /// presses and `Back` are forwarded to it.
            /// </summary>
            MatchList matchList;

            /// <summary>
            /// `state` picks the screen; `selectedState` picks the highlighted option within it and
            /// is reset by hand on most transitions.
            /// </summary>
            States state;
            SelectedStates selectedState;

            /// <summary>
            /// Called through `IOk`; it switches to the buy-game screen by assigning the field, so
            /// the `State` setter's color reset does not run here.
            /// </summary>
            public void Ok()
            {
                state = MultiplayerMenu.States.BuyGame;
                buyGameMenu = new BuyGameMenu(this);
            }
            /// <summary>
            /// Tells dialogs apart by sender. Any sender other than the buy-game menu must be a
            /// `MessageBoxYesNo`, because its `Parent` is read after an as-cast.
            /// </summary>
            public void Yes(Object sender)
            {
                if (sender == buyGameMenu)
                {
                    // If the profile may not use the marketplace, the guide's sign-in (one pane,
                    // online profiles only) is shown instead; an already open guide is ignored.
                    try { Guide.ShowMarketplace((PlayerIndex)game1.ControllingPlayer); }
                    catch (GamerPrivilegeException) { Guide.ShowSignIn(1, true); }
                    catch (GuideAlreadyVisibleException) { }
                    Disregard = true;
                    state = MultiplayerMenu.States.TypeOfMultiplayer;
                    return;
                }
                else if ((sender as MessageBoxYesNo).Parent == npb)
                {
                    // If the guide is already open, this returns before `Disregard` or `state`
                    // change, so the no-permission screen stays up.
                    try { Guide.ShowSignIn(1, true); }
                    catch (GuideAlreadyVisibleException) { return; }
                    Disregard = true;
                    state = MultiplayerMenu.States.TypeOfMultiplayer;
                }
            }
            /// <summary>
            /// Every refusal, from any dialog, lands back on the first screen with the next Xbox
            /// LIVE press swallowed.
            /// </summary>
            public void No(Object sender)
            {
                Disregard = true;
                state = MultiplayerMenu.States.TypeOfMultiplayer;
            }

            /// <summary>
            /// Setting through this property also resets `color` to translucent gray (80, 80, 80,
            /// 80); code that writes `state` directly keeps the current color.
            /// </summary>
            States State
            {
                set
                {
                    state = value;
                    color = new Color(80, 80, 80, 80);
                }
                get
                {
                    return state;
                }
            }
            #region vars
            //Playing or will be playing
            bool[] PlayerIsPlaying;

            /// <summary>
            /// Precomputes text positions on an 800-pixel-wide layout, centering each label as (800
            /// - width) / 2. `GameModeFont`, `SmallerFont` and `Font` must already be loaded, since
            /// they are measured here.
            /// </summary>
            public MultiplayerMenu()
            {
                PlayerIsPlaying = new bool[4];
                PlayerIsPlaying[0] = PlayerIsPlaying[1] = PlayerIsPlaying[2] = PlayerIsPlaying[3] = false;

                state = States.TypeOfMultiplayer;

                selectedState = SelectedStates.Local;

                localTextPosition = new Vector2((800 - GameModeFont.MeasureString("Split Screen Match").X) / 2, 170);
                xboxLiveTextPos = new Vector2((800 - GameModeFont.MeasureString("Xbox LIVE Match").X) / 2, 260);

                PressAToJoin = new Vector2[4];
                // The four join prompts sit in a 2x2 grid of 355x195 cells whose corners are at x
                // 45 or 400 and y 45 or 240. For example, text 155 wide lands at x (355 - 155) / 2
                // + 45 = 145 in the left cells.
                PressAToJoin[0] = new Vector2(((355 - SmallerFont.MeasureString("Press A to Join").X) / 2) + 45,
                    ((195 - SmallerFont.MeasureString("Press A to Join").Y) / 2) + 45);
                PressAToJoin[1] = new Vector2(((355 - SmallerFont.MeasureString("Press A to Join").X) / 2) + 400,
                    ((195 - SmallerFont.MeasureString("Press A to Join").Y) / 2) + 45);
                PressAToJoin[2] = new Vector2(((355 - SmallerFont.MeasureString("Press A to Join").X) / 2) + 45,
                    ((195 - SmallerFont.MeasureString("Press A to Join").Y) / 2) + 240);
                PressAToJoin[3] = new Vector2(((355 - SmallerFont.MeasureString("Press A to Join").X) / 2) + 400,
                    ((195 - SmallerFont.MeasureString("Press A to Join").Y) / 2) + 240);

                hostTextPosition = new Vector2((800 - GameModeFont.MeasureString("Host Match").X) / 2, 125);
                joinTextPosition = new Vector2((800 - GameModeFont.MeasureString("Join Match").X) / 2, 250);

                FailCreateTextPosition = new Vector2((800 - GameModeFont.MeasureString("Failed to Create a Match").X) / 2, 165);
                FailJoinTextPosition = new Vector2((800 - GameModeFont.MeasureString("Failed to Join a Match").X) / 2, 165);
                CreatingSessionTextPosition = new Vector2((800 - GameModeFont.MeasureString("Creating Session...").X) / 2, 165);
                JoiningSessionTextPosition = new Vector2((800 - GameModeFont.MeasureString("Joining Session...").X) / 2, 165);
                FindingSessionTextPosition = new Vector2((800 - GameModeFont.MeasureString("Finding Session...").X) / 2, 165);

                // Back sits at x 60 with its bottom edge at y 420.
                backTextPosition = new Vector2(60, 420 - Font.MeasureString("Back").Y);
            }
            
            /// <summary>
            /// Starts white; every assignment through `State` replaces it with the gray (80, 80,
            /// 80, 80).
            /// </summary>
            Color color = Color.White;

            #region text positions
            Vector2 localTextPosition;
            Vector2 xboxLiveTextPos;
            Vector2[] PressAToJoin;
            Vector2 hostTextPosition;
            Vector2 joinTextPosition;
            Vector2 FailCreateTextPosition;
            Vector2 FailJoinTextPosition;
            Vector2 CreatingSessionTextPosition;
            Vector2 JoiningSessionTextPosition;
            Vector2 FindingSessionTextPosition;
            Vector2 backTextPosition;
            #endregion

            /// <summary>
            /// Handle of the latest `BeginCreate` or `BeginFind`; each new call overwrites it, and
            /// nothing here waits on it.
            /// </summary>
            IAsyncResult result;

            int delay;
            /// <summary>
            /// Static, so the count is shared by every `MultiplayerMenu` instance.
            /// </summary>
            static int dotCount;
            int dotDelay;
            #endregion
            #region methods
            /// <summary>
            /// Starts a player match for one local gamer with room for four in total, passing no
            /// callback or state object, so completion can only be learned through `result`.
            /// </summary>
            void CreateSession()
            {
                result = NetworkSession.BeginCreate(NetworkSessionType.PlayerMatch, 1, 4,
                    null, null);
            }

            /// <summary>
            /// Searches for player matches joinable by one local gamer, with no search properties,
            /// again with no callback.
            /// </summary>
            void FindSession()
            {
                // Start an asynchronous find operation.
                result = NetworkSession.BeginFind(NetworkSessionType.PlayerMatch, 1, null,
                    null, null);
            }

            /// <summary>
            /// Returns true only when the Back option is chosen on the first screen, which makes
            /// `Back()` report that the menu should close; every other path returns false.
            /// </summary>
            public bool AButtonDown()
            {
                SignedInGamer sig;
            
                switch (State)
                {
                    #region JoinType State

                    case States.TypeOfMultiplayer:
                        switch (selectedState)
                        {
                            case SelectedStates.Back:
                                game1.soundEffectPlayer.PlaySound("click");
                                return Back();
                            case SelectedStates.Local:
                                game1.soundEffectPlayer.PlaySound("click");
                                State = States.LocalJoin;
                                break;
                            case SelectedStates.XboxLive:
                                // Trial copies cannot go online, so a not-available box is shown
                                // instead (screen set via the field, keeping the color).
                                if (Guide.IsTrialMode)
                                {
                                    if (!Disregard)
                                    {
                                        game1.soundEffectPlayer.PlaySound("click");
                                        nab = new NotAvailableBox(this);
                                        state = States.NotAvaible;
                                    }
                                    else
                                        Disregard = false;
                                }
                                else
                                {
                                    if (!Disregard)
                                    {
                                        game1.soundEffectPlayer.PlaySound("click");
                                        
                                        //Test for Machine Gamertag privileges
                                        sig = Gamer.SignedInGamers[(PlayerIndex)game1.ControllingPlayer];
                                        // A signed-in gamer with online permission moves on with
                                        // Host highlighted. With no gamer signed in, only the
                                        // sign-in guide opens and the screen stays put.
                                        if (sig != null && sig.Privileges.AllowOnlineSessions)
                                        {
                                            selectedState = SelectedStates.Host;
                                            State = States.HostOrJoin;
                                        }
                                        else if (sig == null)
                                        {
                                            try { Guide.ShowSignIn(1, true); }
                                            catch (GuideAlreadyVisibleException) { }
                                        }
                                        else
                                        {
                                            // `Disregard` is set before the box opens; `Yes` or
                                            // `No` set it again on close.
                                            Disregard = true;
                                            npb = new NoPermissionBox(this);
                                            state = States.NoPerm;
                                        }
                                    }
                                    else
                                        Disregard = false;
                                }
                                break;
                        }
                        break;
                    #endregion
                    #region Host Or Join State
                    case States.HostOrJoin:

                        switch (selectedState)
                        {
                            case SelectedStates.Host:
                                game1.soundEffectPlayer.PlaySound("click");
                                // The create only starts here; the screen switches to the creating
                                // view and the highlight moves to Back.
                                CreateSession();
                                State = MultiplayerMenu.States.CreatingSession;
                                selectedState = SelectedStates.Back;
                                break;
                            case SelectedStates.Join:
                                game1.soundEffectPlayer.PlaySound("click");
                                // Written to the field, so the color keeps its value, with Quick
                                // Join highlighted first.
                                state = States.HostOrJoinJoin;
                                selectedState = SelectedStates.QuickJoin;
                                break;
                            case SelectedStates.Back:
                                game1.soundEffectPlayer.PlaySound("click");
                                return Back();
                        }
                        break;
                    #endregion
                    #region Host Or Join - Join State
                    case States.HostOrJoinJoin:
                        switch (selectedState)
                        {
                            case SelectedStates.QuickJoin:
                                game1.soundEffectPlayer.PlaySound("click");
                                FindSession();
                                State = States.FindSession;
                                selectedState = SelectedStates.Back;
                                break;
                            case SelectedStates.SelectJoin:
                                game1.soundEffectPlayer.PlaySound("click");
                                state = States.MatchList;
                                // A new list replaces any previous one each time this option is
                                // picked.
                                matchList = new MatchList();
                                break;
                        }
                        break;
                    #endregion
                    case States.MatchList:
                        game1.soundEffectPlayer.PlaySound("click");
                        matchList.AButtonDown();
                        break;
                    // Both failure screens return to the host or join choice, leaving
                    // `selectedState` as it was, unlike `Back`, which restores Host or Join.
                    case States.FailCreate:
                    case States.FailJoin:
                        game1.soundEffectPlayer.PlaySound("click");
                        State = States.HostOrJoin;
                        break;
                        
                }
                return false;
            }

            /// <summary>
            /// Returns to the first screen and clears every player flag, but leaves `selectedState`
            /// unchanged.
            /// </summary>
            public void Show()
            {
                State = States.TypeOfMultiplayer;
                PlayerIsPlaying[0] = PlayerIsPlaying[1] = PlayerIsPlaying[2] = PlayerIsPlaying[3] = false;
            }

            /// <summary>
            /// Each case highlights the option that led into the screen being left; for example,
            /// leaving host or join highlights Xbox LIVE. Screens not listed, such as the creating,
            /// finding and dialog screens, change nothing and return false.
            /// </summary>
            public bool Back()
            {
                switch (state)
                {
                    case States.FailCreate:
                        State = States.HostOrJoin;
                        selectedState = SelectedStates.Host;
                        break;
                    case States.FailJoin:
                        State = States.HostOrJoin;
                        selectedState = SelectedStates.Join;
                        break;
                    case States.HostOrJoin:
                        State = States.TypeOfMultiplayer;
                        selectedState = SelectedStates.XboxLive;
                        break;
                    case States.HostOrJoinJoin:
                        state = States.HostOrJoin;
                        selectedState = SelectedStates.Join;
                        break;
                    case States.LocalJoin:
                        State = States.TypeOfMultiplayer;
                        selectedState = SelectedStates.Local;
                        break;
                    case States.MatchList:
                        // The list decides whether it closes; when it does, its session collection
                        // is disposed only if it exists and is not already disposed, so a repeated
                        // close does not dispose it twice.
                        if (matchList.Back())
                        {
                            if (matchList.sessions != null && !matchList.sessions.IsDisposed)
                                matchList.sessions.Dispose();
                            State = States.HostOrJoin;
                            selectedState = SelectedStates.Join;
                        }
                        break;
                    case States.TypeOfMultiplayer:
                        return true;
                }
                return false;
            }
            #endregion
        }
    }
}
