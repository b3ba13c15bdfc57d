/*
 * Shows an in-game list of the session's gamers with their kill counts and voice icons, and lets
 * the controlling gamepad move a highlight over the rows and toggle mute on the highlighted remote
 * gamer. The list is a snapshot of session.AllGamers that Update or UpdateList rebuild, sorted by
 * the integer in each gamer's Tag from highest to lowest, while GamerLeft drops a gamer by Id
 * between rebuilds. Update only reads input while IsShown is true and Draw only draws while it is
 * true, whereas DrawNoSelect always draws the list without a highlight. The selection is an index
 * into that same sorted list, so the row drawn in green is the gamer that a mute press acts on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
    public class PlayerScreen
    {
        #region Fields
        /// <summary>
        /// Session whose gamers are listed, and whose first local gamer sends the mute packets.
        /// </summary>
        NetworkSession session = null;
        /// <summary>
        /// Row order shared by drawing and selection; rebuilt from the session, so it can briefly
        /// disagree with the session's current gamers.
        /// </summary>
        List<NetworkGamer> gamers;
        /// <summary>
        /// Index into gamers of the highlighted row.
        /// </summary>
        int selectedPlayer = 0;
        /// <summary>
        /// Milliseconds left before the stick may move the highlight again; it can go below zero,
        /// which Selecting treats the same as zero.
        /// </summary>
        int delay = 0;
        #endregion

        /// <summary>
        /// The first list is in session order and is only sorted once Update or UpdateList runs.
        /// </summary>
        public PlayerScreen(NetworkSession session)
        {
            this.session = session; // sets the session
            selectedPlayer = 0; // sets the first one
            IsShown = false;
            gamers = session.AllGamers.ToList<NetworkGamer>(); // sets gamers

        }

        /// <summary>
        /// Removes the first gamer whose Id matches and stops, since removing shifts the later
        /// indices; an unknown gamer leaves the list as it is. The selection is not adjusted here,
        /// only by the clamp in Update.
        /// </summary>
        public void GamerLeft(NetworkGamer gamer)
        {
            for (int i = 0; i < gamers.Count; i++)
            {
                if (gamers[i].Id == gamer.Id)
                {
                    gamers.RemoveAt(i);
                    break;
                }
            }
        }
        #region Properties

        /// <summary>
        /// Only Show, Hide and the constructor change this.
        /// </summary>
        public bool IsShown
        {
            get;
            private set;
        }
        #endregion

        public void Show()
        {
            IsShown = true;
        }
        public void Hide()
        {
            IsShown = false;
        }
        
        /// <summary>
        /// Counts the step delay down, and while shown reads the pad, handles a mute press, then
        /// rebuilds and re-sorts the list and pulls the selection back inside it.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Subtracts the Milliseconds part of the elapsed time, e.g. about 16 per frame at 60
            // fps, so a 200 ms delay lasts around 13 frames.
            if (delay > 0)
                delay -= gameTime.ElapsedGameTime.Milliseconds;

            // The list is rebuilt and the selection clamped only in this branch, so a hidden
            // screen keeps its old snapshot unless UpdateList is called.
            if (IsShown)
            {
                // Moves your way through the playerscreen on the left stick
                Selecting(Game1.newGamePadState[Game1.game.game1.ControllingPlayer].ThumbSticks);
                // Only one D-pad direction counts per frame, checked in the order Down, Up, Left,
                // Right; if the stick already moved the highlight this frame, the delay it set
                // blocks this second move.
                if (Game1.newGamePadState[Game1.game.game1.ControllingPlayer].DPad.Down == ButtonState.Pressed)
                    Selecting(Game.DPad(Game1.DPad.Down));
                else if (Game1.newGamePadState[Game1.game.game1.ControllingPlayer].DPad.Up == ButtonState.Pressed)
                    Selecting(Game.DPad(Game1.DPad.Up));
                else if (Game1.newGamePadState[Game1.game.game1.ControllingPlayer].DPad.Left == ButtonState.Pressed)
                    Selecting(Game.DPad(Game1.DPad.Left));
                else if (Game1.newGamePadState[Game1.game.game1.ControllingPlayer].DPad.Right == ButtonState.Pressed)
                    Selecting(Game.DPad(Game1.DPad.Right));

                // Fires once per press, on the frame A goes from pressed to released, and never
                // for the first local gamer.
                if (Game1.oldGamePadState[Game1.game.game1.ControllingPlayer].Buttons.A == ButtonState.Pressed && Game1.newGamePadState[Game1.game.game1.ControllingPlayer].Buttons.A == ButtonState.Released)
                    if (gamers[selectedPlayer] != session.LocalGamers[0]) // mute the player
                    {
                        // The mute flag lives on the lobby's player entry found by Id, which is
                        // also what Draw reads for the muted icon.
                        Game1.lobby.players[Game1.lobby.FindPlayerByID(gamers[selectedPlayer].Id)].IsMuted = !Game1.lobby.players[Game1.lobby.FindPlayerByID(gamers[selectedPlayer].Id)].IsMuted;
                        // Packet body: a leading 0, the voice packet id, then the inverse of the
                        // flag just set.
                        Packet.packetWriter.Write(0);
                        Packet.packetWriter.Write(Packet.PACKETID_VOICE);
                        Packet.packetWriter.Write(!Game1.lobby.players[Game1.lobby.FindPlayerByID(gamers[selectedPlayer].Id)].IsMuted);
                        // Sent reliably and only to the highlighted gamer, not to the whole
                        // session.
                        session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.Reliable, gamers[selectedPlayer]); // sends te player that the should be muted
                    }

                // update the gamers ^^
                gamers = session.AllGamers.ToList<NetworkGamer>().OrderByDescending(gamer => (int)gamer.Tag).ToList();
                // A gamer who left may have taken the last row.
                if (selectedPlayer >= gamers.Count)
                    selectedPlayer = gamers.Count - 1;
            }
        }

        /// <summary>
        /// Same rebuild and sort as Update, but it does not clamp selectedPlayer.
        /// </summary>
        public void UpdateList()
        {
            // update the gamers ^^
            gamers = session.AllGamers.ToList<NetworkGamer>().OrderByDescending(gamer => (int)gamer.Tag).ToList(); 
        }

        /// <summary>
        /// Moves the highlight one row per call at most, then waits 200 ms before moving again, so
        /// holding the stick steps through the list.
        /// </summary>
        public void Selecting(GamePadThumbSticks ts)
        {
            // While the delay is still running, stick input is ignored.
            if (delay <= 0)
            {
                // Y above 0.5 is the stick pushed up; between -0.5 and 0.5 nothing happens and the
                // delay is left alone.
                if (ts.Left.Y > 0.5f)
                {
                    // Moves up if it is able to
                    if (--selectedPlayer < 0)
                    {
                        // From row 0, pushing up gives -1, which is set back to 0, and the delay
                        // is still set.
                        selectedPlayer = 0;
                    }
                    // The cursor waits 200 ms before it moves again, so a held stick steps.
                    delay = 200;
                }
                else if (ts.Left.Y < -0.5f)
                {
                    // Moves down if it is able to
                    if (++selectedPlayer >= session.AllGamers.Count)
                    {
                        // Clamped against the session's gamer count rather than the list, e.g.
                        // with 3 gamers, row 2 steps to 3 and comes back to 2.
                        selectedPlayer = session.AllGamers.Count - 1;
                    }
                    delay = 200;
                }
            }
        }

        /// <summary>
        /// Draws nothing while hidden; otherwise it draws the headings and one row per gamer, with
        /// the selected row in LimeGreen.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            if (IsShown)
            {
                // title & tags
                sb.DrawString(MainMenu.Font, "Player", new Vector2(60f, 75f), Color.White);
                // Both headings sit at fixed x positions, and the rows below are indented slightly
                // from them.
                sb.DrawString(MainMenu.Font, "Kills", new Vector2(665f, 75f), Color.White);
                // Rows are 40 pixels apart from y 125, so row 2 sits at y 205; the voice icon sits
                // 3.5 pixels lower at x 33.
                for (int i = 0; i < gamers.Count; i++)
                {
                    // Apart from the text colour, both branches draw the same thing.
                    if (selectedPlayer != i)
                    {
                        sb.DrawString(MainMenu.GameModeFont, gamers[i].Gamertag, new Vector2(75f, 125 + (i * 40)), Color.White); // Gamertag
                        sb.DrawString(MainMenu.GameModeFont, ((int)gamers[i].Tag).ToString(), new Vector2(675f, 125 + (i * 40)), Color.White); // Kills

                        // One icon at most, in this priority: muted (by the lobby flag or by the
                        // local user), then talking, then able to talk; a gamer with no voice gets
                        // none.
                        if (Game1.lobby.players[Game1.lobby.FindPlayerByID(gamers[i].Id)].IsMuted || gamers[i].IsMutedByLocalUser) // Muted!
                            sb.Draw(LiveLobby.Muted, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                        else if (gamers[i].IsTalking) // Talking 
                            sb.Draw(LiveLobby.IsTalking, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                        else if (gamers[i].HasVoice && !gamers[i].IsTalking) // Can Talk
                            sb.Draw(LiveLobby.CanTalk, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                    }
                    else
                    {
                        // Highlighted row; the voice icon stays white.
                        sb.DrawString(MainMenu.GameModeFont, gamers[i].Gamertag, new Vector2(75f, 125 + (i * 40)), Color.LimeGreen); // Gamertag
                        sb.DrawString(MainMenu.GameModeFont, ((int)gamers[i].Tag).ToString(), new Vector2(675f, 125 + (i * 40)), Color.LimeGreen); // Kills

                        if (Game1.lobby.players[Game1.lobby.FindPlayerByID(gamers[i].Id)].IsMuted || gamers[i].IsMutedByLocalUser) // Muted!
                            sb.Draw(LiveLobby.Muted, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                        else if (gamers[i].IsTalking) // Talking 
                            sb.Draw(LiveLobby.IsTalking, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                        else if (gamers[i].HasVoice && !gamers[i].IsTalking) // Can Talk
                            sb.Draw(LiveLobby.CanTalk, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                    }
                }
            }
        }
        /// <summary>
        /// Draws the same rows without a highlight and without checking IsShown, so a caller can
        /// show the list outside the interactive screen.
        /// </summary>
        public void DrawNoSelect(SpriteBatch sb)
        {
            // title and tages
            sb.DrawString(MainMenu.Font, "Player", new Vector2(60f, 75f), Color.White);
            sb.DrawString(MainMenu.Font, "Kills", new Vector2(665f, 75f), Color.White);
            for (int i = 0; i < gamers.Count; i++)
            {
                // Same layout as Draw: 40 pixels per row from y 125.
                sb.DrawString(MainMenu.GameModeFont, gamers[i].Gamertag, new Vector2(75f, 125 + (i * 40)), Color.White); // Gamertag
                sb.DrawString(MainMenu.GameModeFont, ((int)gamers[i].Tag).ToString(), new Vector2(675f, 125 + (i * 40)), Color.White); // Kills

                // Same icon priority as Draw: muted, then talking, then able to talk.
                if (Game1.lobby.players[Game1.lobby.FindPlayerByID(gamers[i].Id)].IsMuted || gamers[i].IsMutedByLocalUser) // Muted!
                    sb.Draw(LiveLobby.Muted, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                else if (gamers[i].IsTalking) // Talking 
                    sb.Draw(LiveLobby.IsTalking, new Vector2(33f, 128.5f + (i * 40)), Color.White);
                else if (gamers[i].HasVoice && !gamers[i].IsTalking) // Can Talk
                    sb.Draw(LiveLobby.CanTalk, new Vector2(33f, 128.5f + (i * 40)), Color.White);
            }
        }
    }
}
