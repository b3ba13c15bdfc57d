/*
 * Runs the single-player setup menu from a gamepad and starts the chosen game. The constructor
 * precomputes every label and marker position once. Update fades the tint in, counts down the
 * input delay and then passes the controlling player's thumbsticks to Selecting. Selecting moves
 * the highlighted selectedState or changes rounds and difficulty for the current screen.
 * AButtonDown commits the highlight and moves between screens, Back steps one screen back, and
 * Play builds a SinglePlayerGame into Game1.game. All of these share state/State, selectedState,
 * delay, rounds, difficulty, cmmb and multiplayerMenu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Orb_Tower_Defense
{
    public partial class MainMenu : IYesNo
    {
        public partial class PlayMenu
        {
            /// <summary>
            /// Drawing tint for the menu. It starts opaque white, and Update raises its alpha and
            /// colour channels together back toward 255 whenever something else lowers them.
            /// </summary>
            private Color color = Color.White;

            /// <summary>
            /// Starts on the Main screen with Singleplayer highlighted, Ten rounds and Easy
            /// difficulty, and computes every position once here. Font and GameModeFont must
            /// therefore be usable when a PlayMenu is constructed. Content is laid out against a
            /// width of 800 with a 60-pixel margin, so it runs from x 60 to x 740.
            /// </summary>
            public PlayMenu()
            {
                state = MenuState.Main;
                selectedState = SelectedState.SinglePlayer;

                multiplayerMenu = new MultiplayerMenu();

                // The classic map bar is created and SetLeader is called at once; SetGameModeText
                // and the Classic-to-map step in AButtonDown call SetLeader again later.
                cmmb = new ClassicMenuMapBar();
                cmmb.SetLeader();

                #region Choose a game mode
                // Centres the heading horizontally with x = (800 - width) / 2, so a 300-pixel-wide
                // string starts at x 250, on a fixed y of 100.
                ChooseAModeTextPosition = new Vector2((800 - Font.MeasureString("Choose a Game Mode").X) / 2, 100);
                #endregion

                #region Player Selection Vectors
                // Places the right-hand label where it would fall if both labels were one centred
                // line with five spaces between them: the centred start of that combined string
                // plus the width of the first label and its gap.
                MultiPlayerTextPos = new Vector2((800 - GameModeFont.MeasureString("Singleplayer     Multi-Player").X) / 2 + GameModeFont.MeasureString("Singleplayer     ").X, 190);

                // Marker position: x is the label's horizontal centre minus 10 pixels, and y is
                // the label's top plus its height minus 5, so the marker sits just above the
                // label's bottom edge.
                DotM = new Vector2(MultiPlayerTextPos.X + GameModeFont.MeasureString("Multiplayer").X / 2 - 10, MultiPlayerTextPos.Y + GameModeFont.MeasureString("Multiplayer").Y - 5);

                // The left-hand label starts where the combined two-label line starts when
                // centred, on the same y of 190 as the right-hand label.
                SinglePlayerTextPos = new Vector2((800 - GameModeFont.MeasureString("Singleplayer     Multiplayer").X) / 2, 190);

                DotS = new Vector2(SinglePlayerTextPos.X + GameModeFont.MeasureString("Singleplayer").X / 2 - 10, SinglePlayerTextPos.Y + GameModeFont.MeasureString("SinglePlayer").Y - 5);

                // Centres the three mode labels in the band from 45 to 755 rather than across the
                // full 800, using x = (710 - width) / 2 + 45. For example, a 310-pixel line starts
                // at 200 + 45 = 245.
                float gameModeX = GameModeFont.MeasureString("Random  Classic  Freestyle").X;
                    gameModeX = 710 - gameModeX;
                    gameModeX /= 2;

                    gameModeX += 45;

                // Standalone label centred at y 250, so it sits below the row used by the
                // single-player options.
                MultiplayerTextPosition = new Vector2((800 - GameModeFont.MeasureString("Multiplayer").X) / 2, 240 + 10);

                multiplayerDot = new Vector2(MultiplayerTextPosition.X + GameModeFont.MeasureString("Multiplayer").X / 2 - 10, 240 + (GameModeFont.MeasureString("Multiplayer").Y));

                RandomTextPosition = new Vector2(gameModeX, 220);

                // Mode markers use a base of 210 plus the text height rather than the label's y of
                // 220, so they sit 10 pixels above the label's bottom edge. classicDot and
                // freestyleDot reuse the Random height so all three markers share one row.
                randomDot = new Vector2(RandomTextPosition.X + (GameModeFont.MeasureString("Random").X / 2 - 10), 210 + GameModeFont.MeasureString("Random").Y);

                // Each following mode label starts after the previous label plus two spaces,
                // measured in the same font, so the spacing matches the width that was used for
                // centring.
                ClassicTextPosition = new Vector2(RandomTextPosition.X + GameModeFont.MeasureString("Random  ").X, 220);

                classicDot = new Vector2(ClassicTextPosition.X + (GameModeFont.MeasureString("Classic").X / 2 - 10), 210 + GameModeFont.MeasureString("Random").Y);

                FreestyleTextPosition = new Vector2(ClassicTextPosition.X + GameModeFont.MeasureString("Classic  ").X, 220);

                freestyleDot = new Vector2(FreestyleTextPosition.X + (GameModeFont.MeasureString("Freestyle").X / 2 - 10), 210 + GameModeFont.MeasureString("Random").Y);


                #endregion

                // Uses the same top-left anchor as roundsTextPosition.
                selectAMapTitlePosition = new Vector2(60, 60);

                #region Rounds vectors
                roundsTextPosition = new Vector2(60, 60);

                // Applies the same band-centring formula as the mode row to the rounds options.
                // The four option labels are then placed one after another starting from this x.
                float x = GameModeFont.MeasureString("         10 15 30 endless").X;
                    x = 710 - x;
                    x /= 2;

                    x += 45;

                // The option row sits one Font line below the Rounds heading, which is at y 60.
                tenRoundsTextPosition = new Vector2(x, 60 + Font.MeasureString("Rounds").Y);

                // Each option's x adds the width of the previous option plus its padding in
                // GameModeFont, chaining the four labels into a single row.
                twentyRoundsTextPosition = new Vector2(x + GameModeFont.MeasureString("   10 ").X, 60 + Font.MeasureString("Rounds").Y);

                thirtyRoundsTextPosition = new Vector2(twentyRoundsTextPosition.X + GameModeFont.MeasureString("   20 ").X, 60 + Font.MeasureString("Rounds").Y);

                endlessRoundsTextPosition = new Vector2(thirtyRoundsTextPosition.X + GameModeFont.MeasureString("   30 ").X, 60 + Font.MeasureString("Rounds").Y);
                #endregion

                #region Difficultys vectors
                // The Difficulty heading sits two Rounds-heights below y 60, which leaves one line
                // for the rounds options between the two headings.
                difficultyTextPosition = new Vector2(60, 60 + Font.MeasureString("Rounds").Y * 2);

                x = GameModeFont.MeasureString("easy medium hard sandbox").X;
                    x = 710 - x;
                    x /= 2;

                    x += 45;

                // Difficulty options sit one Font line below the Difficulty heading and are
                // chained left to right in the same way as the rounds row.
                easyTextPosition = new Vector2(x, difficultyTextPosition.Y + Font.MeasureString("Difficulty").Y);

                mediumTextPosition = new Vector2(easyTextPosition.X + GameModeFont.MeasureString("easy ").X, difficultyTextPosition.Y + Font.MeasureString("Difficulty").Y);

                hardTextPosition = new Vector2(mediumTextPosition.X + GameModeFont.MeasureString("medium ").X, difficultyTextPosition.Y + Font.MeasureString("Difficulty").Y);

                impossibleTextPosition = new Vector2(hardTextPosition.X + GameModeFont.MeasureString("hard ").X, difficultyTextPosition.Y + Font.MeasureString("Difficulty").Y);
                #endregion

                // Play and Select a Map are right-aligned to x 740 with their bottom edges on y
                // 420, so both occupy the same bottom-right spot; Back mirrors them at the left
                // margin.
                playTextPosition = new Vector2(740 - Font.MeasureString("Play").X, 420 - Font.MeasureString("Play").Y);

                selectMapTextPosition = new Vector2(740 - Font.MeasureString("Select a Map").X, 420 - Font.MeasureString("Select a Map").Y);

                backTextPosition = new Vector2(60, 420 - Font.MeasureString("Back").Y);

                // Defaults shown when the menu opens. Selecting moves rounds within Ten, Twenty,
                // Thirty and Endless, and difficulty within Easy, Medium, Hard and Impossible.
                rounds = Rounds.Ten;
                difficulty = GameDifficulty.Easy;

                // Must run after cmmb is assigned, because SetGameModeText calls cmmb.SetLeader.
                SetGameModeText();
            }

            /// <summary>
            /// Right-aligns the mode title to x 740 at y 60 for the current state. SelectAMap
            /// shares the Classic title because map selection is entered only from Classic. In any
            /// other state, gameModeText keeps its previous value. The map bar's SetLeader is
            /// called in every case.
            /// </summary>
            private void SetGameModeText()
            {
                switch (state)
                {
                    case MenuState.SelectAMap:
                    case MenuState.Classic:
                        gameModeText = new Vector2(740 - Font.MeasureString("Classic Mode").X, 60);
                        break;
                    case MenuState.Freestyle:
                        gameModeText = new Vector2(740 - Font.MeasureString("Freestyle Mode").X, 60);
                        break;
                    case MenuState.Random:
                        gameModeText = new Vector2(740 - Font.MeasureString("Random Mode").X, 60);
                        break;
                }
                cmmb.SetLeader();
            }

            /// <summary>
            /// Resets the menu to its Main screen. selectedState is left as it was.
            /// </summary>
            public void Show()
            {
                State = MenuState.Main;
            }

            /// <summary>
            /// Applies the A press to the highlighted item on the current screen. It returns true
            /// when the menu should be left: from Main with Back highlighted, or whatever Back()
            /// reports when Back is chosen on the mode screen. Every other path returns false.
            /// </summary>
            public bool AButtonDown()
            {
                switch (State)
                {
                    case MenuState.Main:
                        {
                            // Multiplayer hands control to the nested multiplayer menu; from then
                            // on, input for that screen is forwarded to multiplayerMenu.
                            if (selectedState == SelectedState.Multiplayer)
                            {
                                State = MenuState.Multiplayer;
                                multiplayerMenu.Show();
                            }
                            else if (selectedState == SelectedState.SinglePlayer)
                            {
                                State = MenuState.SelectGameMode;
                                // Entering mode selection highlights Random, the leftmost option.
                                selectedState = SelectedState.Random;
                            }
                            else if (selectedState == SelectedState.Back)
                                return true;
                            break;
                        }
                    case MenuState.SelectGameMode:
                        {
                            switch (selectedState)
                            {
                                // Each mode screen opens with its top row, Rounds, highlighted.
                                case SelectedState.Classic:
                                    State = MenuState.Classic;
                                    selectedState = SelectedState.Rounds;
                                    break;
                                case SelectedState.Freestyle:
                                    State = MenuState.Freestyle;
                                    selectedState = SelectedState.Rounds;
                                    break;
                                case SelectedState.Random:
                                    State = MenuState.Random;
                                    selectedState = SelectedState.Rounds;
                                    break;
                                case SelectedState.Back:
                                    // Back on the mode screen delegates to Back(), and its result
                                    // is returned directly instead of falling through to the final
                                    // false.
                                    return Back();
                            }
                            break;
                        }
                    case MenuState.Freestyle:
                        {
                            // Returning to mode selection highlights the mode just left, so
                            // pressing A again re-enters it.
                            if (selectedState == SelectedState.Back)
                            {
                                State = MenuState.SelectGameMode;
                                selectedState = SelectedState.Freestyle;
                            }
                            else if (selectedState == SelectedState.Play)
                                Play();
                            break;
                        }
                    case MenuState.Random:
                        {
                            if (selectedState == SelectedState.Back)
                            {
                                State = MenuState.SelectGameMode;
                                selectedState = SelectedState.Random;
                            }
                            else if (selectedState == SelectedState.Play)
                                Play();
                            break;
                        }
                    case MenuState.Classic:
                        {
                            if (selectedState == SelectedState.Back)
                            {
                                State = MenuState.SelectGameMode;
                                selectedState = SelectedState.Classic;
                            }
                            else if (selectedState == SelectedState.Play)
                            {
                                // In Classic, Play does not start a game yet; it opens map
                                // selection with the map bar highlighted.
                                State = MenuState.SelectAMap;
                                selectedState = SelectedState.CMMB;

                                // The bar's leader is set to 3 before SetLeader runs, so map
                                // selection always opens from that value.
                                cmmb.leader = 3;
                                cmmb.SetLeader();
                            }
                            break;
                        }
                    case MenuState.SelectAMap:
                        {
                            if (selectedState == SelectedState.Back)
                            {
                                // Going back from the map screen lands on Classic with Play
                                // highlighted, which is the item that opened the map screen.
                                State = MenuState.Classic;
                                selectedState = SelectedState.Play;
                            }
                            else if (selectedState == SelectedState.CMMB)
                            {
                                // In SelectAMap the state is neither Random nor Freestyle, so Play
                                // takes the map from cmmb.GetMap().
                                Play();
                            }
                            break;
                        }
                    case MenuState.Multiplayer:
                        {
                            // The multiplayer menu handles A itself; when it reports true, this
                            // menu returns to Main.
                            if (multiplayerMenu.AButtonDown())
                                State = MenuState.Main;
                            break;
                        }
                }
                return false;
            }

            public void Update(GameTime gameTime)
            {
                #region Color
                // Fade-in: while alpha is below 255, all four channels rise together by 20 per
                // update. From 0 the values go 20, 40, … 240, and the next step would give 260, so
                // they are clamped to 255 on the thirteenth update.
                if (color.A != 255)
                {
                    // The sum is computed as an int, so the test sees 260 rather than a wrapped
                    // byte value, and the clamp prevents overflow.
                    if (color.A + 20 > 255)
                    {
                        color.A = color.G = color.R = color.B = 255;
                    }
                    else
                        color.B = color.G = color.R = color.A += 20;
                }
                #endregion

                // The nested multiplayer menu only receives updates while its screen is showing.
                if (state == MenuState.Multiplayer)
                    multiplayerMenu.Update(gameTime);

                #region Delay
                // delay is the repeat guard set to 200 by each accepted move. It is reduced by the
                // frame's elapsed milliseconds, so with 16 ms frames the next move is accepted
                // about 13 updates later.
                if (delay > 0)
                    delay -= gameTime.ElapsedGameTime.Milliseconds;

                // Input is read from the shared gamepad state of the controlling player and is
                // polled only once the delay has run out.
                if (delay <= 0)
                    Selecting(Game1.newGamePadState[game1.ControllingPlayer].ThumbSticks);
                #endregion

                // The map bar is updated on every screen, not just SelectAMap.
                cmmb.Update(gameTime);
            }

            /// <summary>
            /// Reads only the left stick, with a 0.5 threshold on each axis. Vertical input is
            /// checked first and horizontal input only in the else branches, so a push past 0.5 on
            /// Y ignores X. Each accepted move sets delay to 200; pushes that change nothing leave
            /// it untouched, so the next frame polls again.
            /// </summary>
            public void Selecting(GamePadThumbSticks ts)
            {
                if (delay <= 0)
                {
                    switch (state)
                    {
                        case MenuState.Main:
                            {
                                #region Up & Down
                                // Vertical movement on Main switches only between Singleplayer and
                                // Back.
                                if (Math.Abs(ts.Left.Y) > 0.5f)
                                {
                                    if (ts.Left.Y > 0.5f)
                                    {
                                        if (selectedState == SelectedState.Back)
                                        {
                                            selectedState = SelectedState.SinglePlayer;
                                            this.delay = 200;
                                        }
                                    }
                                    else if (ts.Left.Y < -0.5f && selectedState == SelectedState.SinglePlayer)
                                    {
                                        // Down leaves only from Singleplayer; with Multiplayer
                                        // highlighted, a downward push does nothing.
                                        selectedState = SelectedState.Back;
                                        this.delay = 200;
                                    }
                                }
                                #endregion
                                #region Left & Right
                                else if (ts.Left.X > 0.5f)
                                {
                                    // Left and right toggle between the two player options and are
                                    // ignored while Back is highlighted.
                                    if (selectedState != SelectedState.Back)
                                    {
                                        selectedState = SelectedState.Multiplayer;
                                        this.delay = 200;
                                    }
                                }
                                else if (ts.Left.X < -0.5f)
                                {
                                    if (selectedState != SelectedState.Back)
                                    {
                                        selectedState = SelectedState.SinglePlayer;
                                        this.delay = 200;
                                    }
                                }
                                #endregion
                                break;
                            }
                        case MenuState.SelectGameMode:
                            {
                                // Any downward push selects Back. An upward push from Back returns
                                // to Random, whichever mode was highlighted before.
                                if (Math.Abs(ts.Left.Y) > 0.5f)
                                {
                                    if (ts.Left.Y > 0.5f)
                                    {
                                        if (selectedState == SelectedState.Back)
                                        {
                                            selectedState = SelectedState.Random;
                                            this.delay = 200;
                                        }
                                    }
                                    else if (ts.Left.Y < -0.5f)
                                    {
                                        selectedState = SelectedState.Back;
                                        this.delay = 200;
                                    }
                                }
                                else if (ts.Left.X > 0.5f)
                                {
                                    // Right walks Random, then Classic, then Freestyle, and stops
                                    // at Freestyle; left walks the same chain in reverse and stops
                                    // at Random.
                                    if (selectedState == SelectedState.Random)
                                    {
                                        selectedState = SelectedState.Classic;
                                        this.delay = 200;
                                    }
                                    else if (selectedState == SelectedState.Classic)
                                    {
                                        selectedState = SelectedState.Freestyle;
                                        this.delay = 200;
                                    }
                                }
                                else if (ts.Left.X < -0.5f)
                                {
                                    if (selectedState == SelectedState.Classic)
                                    {
                                        selectedState = SelectedState.Random;
                                        this.delay = 200;
                                    }
                                    else if (selectedState == SelectedState.Freestyle)
                                    {
                                        selectedState = SelectedState.Classic;
                                        this.delay = 200;
                                    }
                                }
                                break;
                            }
                        case MenuState.Random:
                        case MenuState.Freestyle:
                        case MenuState.Classic:
                            {
                                #region Up & Down
                                // Mode screens have three rows: Rounds at the top, Difficulty in
                                // the middle, and Play and Back sharing the bottom row.
                                if (Math.Abs(ts.Left.Y) > 0.5f)
                                {
                                    if (ts.Left.Y > 0.5f)
                                    {
                                        // Up from either bottom item goes to Difficulty, and a
                                        // second push goes on to Rounds.
                                        if (selectedState == SelectedState.Back || selectedState == SelectedState.Play)
                                        {
                                            selectedState = SelectedState.Difficulty;
                                            delay = 200;
                                        }
                                        else if (selectedState == SelectedState.Difficulty)
                                        {
                                            selectedState = SelectedState.Rounds;
                                            delay = 200;
                                        }
                                    }
                                    else if (ts.Left.Y < -0.5f)
                                    {
                                        // Down from Difficulty lands on Play, not Back.
                                        if (selectedState == SelectedState.Difficulty)
                                        {
                                            selectedState = SelectedState.Play;
                                            delay = 200;
                                        }
                                        else if (selectedState == SelectedState.Rounds)
                                        {
                                            selectedState = SelectedState.Difficulty;
                                            delay = 200;
                                        }
                                    }
                                }
                                #endregion
                                #region Left & Right
                                else if (ts.Left.X > 0.5f)
                                {
                                    // On the Rounds row, each push moves one step because the
                                    // tests form an else-if chain. For example, Twenty becomes
                                    // Thirty, not Endless. At Endless nothing changes and delay is
                                    // not set.
                                    if (selectedState == SelectedState.Rounds)
                                    {
                                        if (rounds == Rounds.Thirty)
                                        {
                                            delay = 200;
                                            rounds = Rounds.Endless;
                                        }
                                        else if (rounds == Rounds.Twenty)
                                        {
                                            delay = 200;
                                            rounds = Rounds.Thirty;
                                        }
                                        else if (rounds == Rounds.Ten)
                                        {
                                            delay = 200;
                                            rounds = Rounds.Twenty;
                                        }
                                    }
                                    else if (selectedState == SelectedState.Difficulty)
                                    {
                                        // Difficulty rises one step per push through Easy, Medium
                                        // and Hard.
                                        if (difficulty == GameDifficulty.Easy)
                                        {
                                            delay = 200;
                                            difficulty = GameDifficulty.Medium;
                                        }
                                        else if (difficulty == GameDifficulty.Medium)
                                        {
                                            delay = 200;
                                            difficulty = GameDifficulty.Hard;
                                        }
                                        else if (difficulty == GameDifficulty.Hard && !Guide.IsTrialMode)
                                        {
                                            delay = 200;
                                            difficulty = GameDifficulty.Impossible;
                                        }
                                    }
                                    else if (selectedState == SelectedState.Back)
                                    {
                                        selectedState = SelectedState.Play;
                                        delay = 200;
                                    }
                                }
                                else if (ts.Left.X < -0.5f)
                                {
                                    // Left mirrors the rightward steps and stops at Ten for rounds
                                    // and at Easy for difficulty.
                                    if (selectedState == SelectedState.Rounds)
                                    {
                                        if (rounds == Rounds.Endless)
                                        {
                                            delay = 200;
                                            rounds = Rounds.Thirty;
                                        }
                                        else if (rounds == Rounds.Thirty)
                                        {
                                            delay = 200;
                                            rounds = Rounds.Twenty;
                                        }
                                        else if (rounds == Rounds.Twenty)
                                        {
                                            delay = 200;
                                            rounds = Rounds.Ten;
                                        }
                                    }
                                    else if (selectedState == SelectedState.Difficulty)
                                    {
                                        if (difficulty == GameDifficulty.Medium)
                                        {
                                            delay = 200;
                                            difficulty = GameDifficulty.Easy;
                                        }
                                        else if (difficulty == GameDifficulty.Hard)
                                        {
                                            delay = 200;
                                            difficulty = GameDifficulty.Medium;
                                        }
                                        else if (difficulty == GameDifficulty.Impossible)
                                        {
                                            delay = 200;
                                            difficulty = GameDifficulty.Hard;
                                        }
                                    }
                                    else if (selectedState == SelectedState.Play)
                                    {
                                        // Left moves from Play to Back on the bottom row.
                                        selectedState = SelectedState.Back;
                                    }
                                }
                                #endregion
                                break;
                            }
                        case MenuState.SelectAMap:
                            {
                                    // The map bar receives stick input whenever it is highlighted,
                                    // in the same call as the vertical check below. A downward
                                    // push therefore reaches cmmb.Selecting and also moves the
                                    // highlight to Back.
                                    if (selectedState == SelectedState.CMMB)
                                    {
                                        cmmb.Selecting(ts);
                                    }

                                    // Up from Back returns to the map bar; the map screen has no
                                    // other items.
                                    if (ts.Left.Y > 0.5f)
                                    {
                                        if (selectedState == SelectedState.Back)
                                        {
                                            delay = 200;
                                            selectedState = SelectedState.CMMB;
                                        }
                                    }
                                    else if (ts.Left.Y < -0.5f)
                                    {
                                        if (selectedState == SelectedState.CMMB)
                                        {
                                            delay = 200;
                                            selectedState = SelectedState.Back;
                                        }
                                    }

                                break;
                            }
                        case MenuState.Multiplayer:
                            {
                                // The multiplayer screen handles its own navigation.
                                multiplayerMenu.Selecting(ts);

                                break;
                            }
                    }
                }
            }

            /// <summary>
            /// Builds the game from the current state. Random and Freestyle pass their GameMode,
            /// and any other state, such as SelectAMap after the Classic path, passes the map from
            /// cmmb.GetMap(). Impossible is never passed on: it becomes Hard with the last argument
            /// true, while every other difficulty passes false.
            /// </summary>
            private void Play()
            {
                if (difficulty != GameDifficulty.Impossible)
                {
                    if (state == MenuState.Random)
                    {
                        Game1.game = new SinglePlayerGame(game1, rounds, difficulty, GameMode.Random, false);
                    }
                    else if (state == MenuState.Freestyle)
                        Game1.game = new SinglePlayerGame(game1, rounds, difficulty, GameMode.Freestyle, false);
                    else
                        Game1.game = new SinglePlayerGame(game1, rounds, difficulty, cmmb.GetMap(), false);
                }
                else
                {
                    if (state == MenuState.Random)
                    {
                        Game1.game = new SinglePlayerGame(game1, rounds, GameDifficulty.Hard, GameMode.Random, true);
                    }
                    else if (state == MenuState.Freestyle)
                        Game1.game = new SinglePlayerGame(game1, rounds, GameDifficulty.Hard, GameMode.Freestyle, true);
                    else
                        Game1.game = new SinglePlayerGame(game1, rounds, GameDifficulty.Hard, cmmb.GetMap(), true);
                }
            }

            /// <summary>
            /// Returns true if the game has been canceled
            /// </summary>
            public bool Back()
            {
                // On Main there is no further screen to go back to, so true tells the caller the
                // menu has been left.
                if (State == MenuState.Main)
                    return true;
                else
                {
                    if (State == MenuState.Multiplayer)
                    {
                        // The multiplayer menu decides whether going back leaves it; this menu
                        // returns to Main only when it reports true.
                        if (multiplayerMenu.Back())
                            State = MenuState.Main;
                    }
                    else if (State == MenuState.SelectAMap)
                    {
                        // The map screen goes back to Classic with Play highlighted, matching
                        // AButtonDown's Back on the map screen.
                        selectedState = SelectedState.Play;
                        State = MenuState.Classic;
                    }
                    else if (state != MenuState.SelectGameMode)
                    {
                        // Random, Freestyle and Classic go back to mode selection with Random
                        // highlighted, unlike AButtonDown, which highlights the mode just left.
                        selectedState = SelectedState.Random;
                        State = MenuState.SelectGameMode;
                    }
                    else if (state == MenuState.SelectGameMode)
                    {
                        // Leaving mode selection returns to Main with Singleplayer highlighted.
                        State = MenuState.Main;
                        selectedState = SelectedState.SinglePlayer;
                    }
                }
                // Every branch except Main reports that the menu is still open.
                return false;
            }
        }
    }
}
