/*
 * Renders the play menu. `state` chooses one of five screens: a shared settings screen for Random,
 * Freestyle and Classic; a Classic map picker; the game mode choice; the main
 * Singleplayer/Multiplayer choice; and the multiplayer menu, which draws itself. Within a screen,
 * the highlighted row is tinted by `green` times `color`, and the chosen rounds and difficulty
 * values by LightGreen times `color`. Changing the screen through `State` dims `color` and calls
 * `SetGameModeText`, so the screen and its tint change together.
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
        public partial class PlayMenu
        {
            #region member variables

            /// <summary>
            /// Dot marker shared by every PlayMenu, the message boxes and the help menu; loaded in
            /// Game1.LoadContent.
            /// </summary>
            public static Texture2D DotTexture;

            /// <summary>
            /// Current choices on the settings screen; the matching value is drawn in LightGreen.
            /// </summary>
            GameDifficulty difficulty;
            Rounds rounds;
            /// <summary>
            /// Receives the whole draw call while `state` is `Multiplayer`.
            /// </summary>
            MultiplayerMenu multiplayerMenu;
            /// <summary>
            /// Map bar shown on the map picker; it is drawn with this menu's `color` so it dims
            /// with the rest.
            /// </summary>
            ClassicMenuMapBar cmmb;

            //Game Mode
            Vector2 SinglePlayerTextPos;
            Vector2 MultiPlayerTextPos;
            /// <summary>
            /// Marker positions beside Singleplayer and Multiplayer on the main screen, drawn with
            /// `DotTexture`.
            /// </summary>
            Vector2 DotS;
            Vector2 DotM;

            //difficulty
            Vector2 ChooseAModeTextPosition;
            Vector2 RandomTextPosition;
            Vector2 FreestyleTextPosition;
            Vector2 ClassicTextPosition;
            /// <summary>
            /// Marker positions beside the mode names on the game mode screen.
            /// </summary>
            Vector2 randomDot;
            Vector2 classicDot;
            Vector2 freestyleDot;
            Vector2 multiplayerDot;

            //multiplayer
            Vector2 MultiplayerTextPosition;
            Vector2 selectAMapTitlePosition;

            //playing Game
            Vector2 gameModeText;
            /// <summary>
            /// Settings screen layout; for Classic, `selectMapTextPosition` takes the place of
            /// `playTextPosition`.
            /// </summary>
            Vector2 roundsTextPosition;
            Vector2 tenRoundsTextPosition;
            Vector2 twentyRoundsTextPosition;
            Vector2 thirtyRoundsTextPosition;
            Vector2 endlessRoundsTextPosition;
            Vector2 difficultyTextPosition;
            Vector2 easyTextPosition;
            Vector2 mediumTextPosition;
            Vector2 hardTextPosition;
            Vector2 impossibleTextPosition;
            Vector2 playTextPosition;
            Vector2 selectMapTextPosition;
            Vector2 backTextPosition;

            /// <summary>
            /// `state` picks which `Draw` branch runs; `selectedState` picks the green row inside
            /// it.
            /// </summary>
            MenuState state;
            SelectedState selectedState;

            int delay;

            #endregion

            /// <summary>
            /// The setter resets `color` to (80, 80, 80, 80) and refreshes the mode title; writing
            /// the `state` field directly skips both.
            /// </summary>
            public MenuState State
            {
                get { return state; }
                set
                {
                    state = value;
                    color = new Color(80, 80, 80, 80);
                    SetGameModeText();
                }
            }

            /// <summary>
            /// Random, Freestyle and Classic share one settings screen in `Draw`; only the title
            /// and the Play/Select a Map label differ.
            /// </summary>
            public enum MenuState
            {
                Main,
                SelectGameMode,
                Random,
                Freestyle,
                SelectAMap,
                Classic,
                Multiplayer
            }

            /// <summary>
            /// Rounds and Difficulty are highlighted rows whose values come from `rounds` and
            /// `difficulty`. Play also highlights Classic's Select a Map label.
            /// </summary>
            public enum SelectedState
            {
                SinglePlayer,
                Random,
                Freestyle,
                Multiplayer,
                Classic,
                Back,
                Play,
                Rounds,
                Difficulty,
                CMMB
            }

            #region Draw
            
            /// <summary>
            /// Each branch draws its screen and returns. Tints multiply RGBA component-wise: with
            /// `color` white, `green` is drawn unchanged; with `color` at (80, 80, 80, 80), every
            /// channel of `green` is scaled by 80/255, about 0.31.
            /// </summary>
            public void Draw(SpriteBatch sb)
            {
                if (state == MenuState.Random || state == MenuState.Freestyle || state == MenuState.Classic)
                {
                    #region Clssic and Random and Freestyle
                    // Title is the state's name plus " Mode", e.g. "Freestyle Mode".
                    sb.DrawString(Font, (state == MenuState.Random ? "Random" :
                        (state == MenuState.Freestyle ? "Freestyle" : "Classic")) + " Mode", gameModeText, color);
                    #region Rounds
                    if (selectedState == SelectedState.Rounds)
                        sb.DrawString(Font, "Rounds", roundsTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(Font, "Rounds", roundsTextPosition, color);

                    // Only the value equal to `rounds` is drawn in LightGreen; the others use
                    // plain `color`.
                    if (rounds == Rounds.Ten)
                        sb.DrawString(GameModeFont, "10", tenRoundsTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "10", tenRoundsTextPosition, color);

                    if (rounds == Rounds.Twenty)
                        sb.DrawString(GameModeFont, "20", twentyRoundsTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "20", twentyRoundsTextPosition, color);

                    if (rounds == Rounds.Thirty)
                        sb.DrawString(GameModeFont, "30", thirtyRoundsTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "30", thirtyRoundsTextPosition, color);

                    if (rounds == Rounds.Endless)
                        sb.DrawString(GameModeFont, "endless", endlessRoundsTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "endless", endlessRoundsTextPosition, color);
                    #endregion
                    #region Diffcult
                    if (selectedState == SelectedState.Difficulty)
                        sb.DrawString(Font, "Diffculty", difficultyTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(Font, "Diffculty", difficultyTextPosition, color);

                    // Difficulty values follow the same rule as rounds, with
                    // `GameDifficulty.Impossible` shown as "sandbox".
                    if (difficulty == GameDifficulty.Easy)
                        sb.DrawString(GameModeFont, "easy", easyTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "easy", easyTextPosition, color);

                    if (difficulty == GameDifficulty.Medium)
                        sb.DrawString(GameModeFont, "medium", mediumTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "medium", mediumTextPosition, color);

                    if (difficulty == GameDifficulty.Hard)
                        sb.DrawString(GameModeFont, "hard", hardTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "hard", hardTextPosition, color);
                    
                    // In trial mode, sandbox is grayed out whatever `difficulty` holds. The
                    // leading newline drops "(full game)" one line below it, shifted 25 pixels
                    // left.
                    if (Guide.IsTrialMode)
                    {
                        sb.DrawString(GameModeFont, "sandbox", impossibleTextPosition,
                            new Color((Color.LightGray.ToVector4()) * (color.ToVector4())));
                        sb.DrawString(GameModeFont, "\n(full game)", impossibleTextPosition-new Vector2(25,0),
                            new Color((Color.LightGray.ToVector4()) * (color.ToVector4())));
                    }
                    else if (difficulty == GameDifficulty.Impossible)
                        sb.DrawString(GameModeFont, "sandbox", impossibleTextPosition,
                            new Color((Color.LightGreen.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(GameModeFont, "sandbox", impossibleTextPosition, color);
                    #endregion
                    #region Back
                    if (selectedState == SelectedState.Back)
                        sb.DrawString(Font, "Back", backTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(Font, "Back", backTextPosition, color);
                    #endregion
                    // For Classic the Play slot reads "Select a Map" and uses its own position,
                    // but it is still highlighted by SelectedState.Play.
                    if (state == MenuState.Classic)
                    {
                        if (selectedState == SelectedState.Play)
                            sb.DrawString(Font, "Select a Map", selectMapTextPosition,
                                new Color((green.ToVector4()) * (color.ToVector4())));
                        else
                            sb.DrawString(Font, "Select a Map", selectMapTextPosition, color);
                    }
                    else
                    {
                        if (selectedState == SelectedState.Play)
                            sb.DrawString(Font, "Play", playTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                        else
                            sb.DrawString(Font, "Play", playTextPosition, color);
                    }
                    return;
                    #endregion
                }
                else if (state == MenuState.SelectAMap)
                {
                    // Map picker: fixed Classic title, a centered hint, and a Back option, with
                    // `cmmb` drawing the maps.
                    sb.DrawString(Font, "Classic Mode", gameModeText, color);
                    sb.DrawString(Font, "Select a Map", selectAMapTitlePosition, color);

                    cmmb.Draw(sb, color);

                    #region Back
                    if (selectedState == SelectedState.Back)
                        sb.DrawString(Font, "Back", backTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(Font, "Back", backTextPosition, color);
                    #endregion

                    // Hint centered on the 800-pixel width, with its bottom at y 340, using the
                    // height of "A" as the line height.
                    sb.DrawString(GameModeFont, "Press (A) to Select",
                        new Vector2((800 - GameModeFont.MeasureString("Press (A) to Select").X) / 2, 340 - GameModeFont.MeasureString("A").Y), color);

                    return;
                }
                else if (state == MenuState.SelectGameMode)
                {
                    // Caption right-aligned to x 740 with its bottom at y 420, using the height of
                    // "Y" as the line height.
                    sb.DrawString(Font, "Singleplayer", new Vector2(740 - Font.MeasureString("Singleplayer").X, 420 - Font.MeasureString("Y").Y), color);
                    sb.DrawString(Font, "Choose a Game Mode", ChooseAModeTextPosition, color);

                    // Each mode's label and marker share a tint, green when selected and `color`
                    // otherwise.
                    if (selectedState == SelectedState.Random)
                    {
                        sb.DrawString(GameModeFont, "Random", RandomTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                        // Each mode's dot is tinted with its label.
                        sb.Draw(DotTexture, randomDot, new Color((green.ToVector4()) * (color.ToVector4())));
                    }
                    else
                    {
                        sb.DrawString(GameModeFont, "Random", RandomTextPosition, color);
                        sb.Draw(DotTexture, randomDot, color);
                    }
                    if (selectedState == SelectedState.Freestyle)
                    {
                        sb.DrawString(GameModeFont, "Freestyle", FreestyleTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                        sb.Draw(DotTexture, freestyleDot, new Color((green.ToVector4()) * (color.ToVector4())));
                    }

                    else
                    {
                        sb.DrawString(GameModeFont, "Freestyle", FreestyleTextPosition, color);
                        sb.Draw(DotTexture, freestyleDot, color);
                    }
                    if (selectedState == SelectedState.Classic)
                    {
                        sb.DrawString(GameModeFont, "Classic", ClassicTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                        sb.Draw(DotTexture, classicDot, new Color((green.ToVector4()) * (color.ToVector4())));
                    }
                    else
                    {
                        sb.DrawString(GameModeFont, "Classic", ClassicTextPosition, color);
                        sb.Draw(DotTexture, classicDot, color);
                    }

                    #region Back
                    if (selectedState == SelectedState.Back)
                        sb.DrawString(Font, "Back", backTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(Font, "Back", backTextPosition, color);
                    #endregion

                    return;
                }
                else if (state == MenuState.Main)
                {
                    // Main screen caption in the same lower-right corner as the game mode
                    // screen's.
                    sb.DrawString(Font, "Play Menu", new Vector2(740 - Font.MeasureString("Play Menu").X, 420 - Font.MeasureString("Y").Y), color);
                    // Singleplayer and Multiplayer each tint their label and marker together.
                    if (selectedState == SelectedState.SinglePlayer)
                    {
                        sb.DrawString(GameModeFont, "Singleplayer", SinglePlayerTextPos, new Color((green.ToVector4()) * (color.ToVector4())));
                        sb.Draw(DotTexture, DotS, new Color((green.ToVector4()) * (color.ToVector4())));
                    }
                    else
                    {
                        sb.DrawString(GameModeFont, "Singleplayer", SinglePlayerTextPos, color);
                        sb.Draw(DotTexture, DotS, color);
                    }
                    if (selectedState == SelectedState.Multiplayer)
                    {
                        sb.DrawString(GameModeFont, "Multiplayer", MultiPlayerTextPos, new Color((green.ToVector4()) * (color.ToVector4())));
                        sb.Draw(DotTexture, DotM, new Color((green.ToVector4()) * (color.ToVector4())));
                    }
                    else
                    {
                        sb.DrawString(GameModeFont, "Multiplayer", MultiPlayerTextPos, color);
                        sb.Draw(DotTexture, DotM, color);
                    }

                    #region Back
                    if (selectedState == SelectedState.Back)
                        sb.DrawString(Font, "Back", backTextPosition, new Color((green.ToVector4()) * (color.ToVector4())));
                    else
                        sb.DrawString(Font, "Back", backTextPosition, color);
                    #endregion

                    return;
                }
                else if (state == MenuState.Multiplayer)
                {
                    // The multiplayer menu draws with its own color and positions; this menu's
                    // `color` is not passed on.
                    multiplayerMenu.Draw(sb);
                    return;
                }
                return;
            }
            #endregion
        
        }

    }
}
