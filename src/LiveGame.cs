using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Multiplayer game run in turns: each action is sent stamped with the turn it takes effect on,
    /// stored on arrival, and applied by every client, sender included, when that turn comes. Until
    /// the setup packet arrives, only a waiting screen runs.
    /// </summary>
    public class LiveGame : Game, IMultiplayerGame
    {
        /// <summary>
        /// Each value is the type byte that follows the turn stamp, so every client has to use the
        /// same numbers.
        /// </summary>
        private const byte PlaceTowerPacket = 2;
        private const byte SetupPacket = 3;
        private const byte PrepareTimePacket = 4;
        private const byte SellTowerPacket = 5;
        private const byte UpgradeTowerPacket = 6;
        private const byte UpgradeAttackPacket = 7;
        private const byte PlayerReadyToStartPacket = 8;
        private const byte SpeedUpPacket = 9;
        private const byte NormalSpeedPacket = 10;
        private const byte PlaceSpecialPacket = 13;
        private const byte RoundTripPacket = 14;
        private const byte VoicePacket = 15;

        /// <summary>
        /// Starts fully transparent, so DrawGamerLeft draws nothing until a gamer has left.
        /// </summary>
        private string leftGamerGamerTag = "";
        private Color colorGamerTagLeft = new Color(0, 0, 0, 0);

        public NetworkSession session { get; private set; } //getter and hidden setter

        PlayerScreen playerScreen;
        
        /// <summary>
        /// Packets waiting for their turn, kept in arrival order.
        /// </summary>
        List<StoredPacket> storedPackets = new List<StoredPacket>();

        public int Seed;
        public int Map { get; set; }
        
        /// <summary>
        /// Initilize a LiveGame object
        /// </summary>
        /// <param name="game1">The Game1 object that LiveGame should use</param>
        /// <param name="networkSession">The NetworkSession that LiveGame should use</param>
        public LiveGame(Game1 game1, NetworkSession networkSession)
        {
            session = networkSession;

            // Counted once here, and lowered in session_GamerLeft as gamers leave.
            MaxVotes = session.AllGamers.Count;
            playerScreen = new PlayerScreen(networkSession);

            this.game1 = game1;
        }

        /// <summary>
        /// Sets up the game by reading a packet
        /// </summary>
        private void SetUpGame()
        {
            List<Vector2> playerList = new List<Vector2>();

            // Layout after the type byte: Int32 seed, byte map, Int16 round-trip time, then byte
            // pairs up to the end. Unlike later packets it carries no turn stamp.
            Seed = Packet.packetReader.ReadInt32();

            int whatMap = Packet.packetReader.ReadByte();
            highestRoundtrip = Packet.packetReader.ReadInt16();

            // Each pair is a slot index followed by the third Player constructor argument. The
            // indices have to cover 0 to count - 1 once each, or a slot stays null or the index
            // runs past the array.
            while (Packet.packetReader.Position < Packet.packetReader.Length)
                playerList.Add(new Vector2(Packet.packetReader.ReadByte(), Packet.packetReader.ReadByte()));

            players = new Player[playerList.Count];

            for (int i = 0; i < players.Length; i++)
                players[(int)playerList[i].X] = new Player(400, 725, (int)playerList[i].Y);

            //If a gamer leaves the game, this will remove that gamer from the game. Causing them to be "disconnected"
            session.GamerLeft += new EventHandler<GamerLeftEventArgs>(session_GamerLeft);

            // Every client seeds from the same value, so each draws the same sequence from random.
            random = new Random(Seed);

            // If no entry matches the local gamer's Id, PlayingPlayer keeps whatever value it
            // already had.
            for (int i = 0; i < players.Length; i++)
                if (players[i].ID == session.LocalGamers[0].Id) { PlayingPlayer = i; break; }

            gameMode = GameMode.Multiplayer;
            playList = new Playlist(new Song[] { CoolRock, DeadDrop, DelayRock, PulseRock });

            pauseMenu = new PauseMenu(this);
            numberOfRounds = 30;
            difficulty = GameDifficulty.Hard;

            elementRounds = new ElementRounds(this, numberOfRounds);

            ui = new UI(this);

            ssm = new SpecialStructureManager(this);

            // A map value of 1 picks map 1, and any other value picks map 2.
            if (whatMap == 1)
            {
                map = new MultiplayerMap1(this);
                towerManager = new Map1TowerManager(this);
                this.Map = 1;
            }
            else
            {
                map = new MultiplayerMap2(this);
                towerManager = new Map2TowerManager(this); 
                this.Map = 2;
            }
            
            if (this.Map == 1)
                currentRound = new Map1Round(this, numberOfRounds);
            else
                currentRound = new Map2Round(this, numberOfRounds);

            // RoundOver builds the first round and, on the host, sets the countdown to 90.
            RoundOver();

            // This has to come after RoundOver, or the 90 set there would stand. 120 fits the
            // sbyte range of -128 to 127.
            if (session.IsHost)
                SecondsTillGameStarts = 120;

            GameSetUp = true;
        }
        
        /// <summary>
        /// This will mark the player who left the game as "disconnected" (not removing them from the game)
        /// </summary>
        /// <param name="sender">who sent the packet</param>
        /// <param name="e">event data for player leaving game</param>
        void session_GamerLeft(object sender, GamerLeftEventArgs e)
        {
            // Find the leaving gamer in the players array, and set their IsPlaying to false
            for (int i = 0; i < players.Length; i++)
                if (players[i].ID == e.Gamer.Id)
                    players[i].IsPlaying = false;

            // The player stays in the array, so player indices carried by packets keep pointing at
            // the same slots.
            GamerLeft(e.Gamer.Gamertag);

            playerScreen.GamerLeft(e.Gamer);
            MaxVotes--;
        }

        /// <summary>
        /// Start the next round.
        /// </summary>
        public override void RoundOver()
        {
            // Once victory or defeat has played, the round number stops advancing.
            if (!hasPlayedSound) currentRoundNumber++;
            if (currentRoundNumber > numberOfRounds)
            {
                if (!hasPlayedSound)
                {
                    game1.soundEffectPlayer.PlaySound("victory");
                    // Steps back from numberOfRounds + 1 so the shown round stays at the last one,
                    // for example 31 back to 30.
                    currentRoundNumber--;

                    wasVic = true;
                    done = true;
                    playerScreen.Show();
                    playerScreen.UpdateList();

                    // Only the host ends the session; other clients just show the end screen.
                    if (session.IsHost)
                        session.EndGame();

                    hasPlayedSound = true;
                }
            }
            else
            {
                // The previous-round index is clamped to 1, so round 1 passes rounds 1 and 1, and
                // round 5 passes 5 and 4.
                currentRound.MakeNextRound(elementRounds[currentRoundNumber],
                    elementRounds[currentRoundNumber - 1 == 0 ? 1 : currentRoundNumber - 1], currentRoundNumber);
                if (session.IsHost) SecondsTillGameStarts = 90;
            }
        }

        /// <summary>
        /// Pause the game.
        /// </summary>
        /// <param name="Player">The player to pause the game.</param>
        /// <param name="overridePause">Whether or not to always pause the game instead of toggling.</param>
        public override void Pause(int Player, bool overridePause = false)
        {
            // If paused unpause and the other way around.
            paused = !paused;
            // Applied after the toggle, so overridePause leaves an already paused game paused.
            if (overridePause) paused = true;
            pauseMenu.state = PauseMenu.States.PauseMenu;
        }
        
        /// <summary>
        /// Time until game starts
        /// </summary>
        public sbyte SecondsTillGameStarts { get; set; }

        /// <summary>
        /// Indicates if the game has been set up yet, which is determined when the host send the seed and other info
        /// </summary>
        private bool GameSetUp;
        
        private bool hasPlayedSound;

        /// <summary>
        /// Used for determining when to send prepareTime packets
        /// </summary>
        private float roundTime;
        
        /// <summary>
        /// The highest lag of any gamer
        /// </summary>
        private short HighestRoundtrip
        {
            get
            {
                // Starts at 0, so with no gamers this returns 0.
                short highest = 0;

                for (int i = 0; i < this.session.AllGamers.Count; i++)
                {
                    // Only the Seconds and Milliseconds components are added, so whole minutes are
                    // dropped. For example 1.25 s with no simulated latency gives 1000 + 250 =
                    // 1250.
                    if (this.session.AllGamers[i].RoundtripTime.Milliseconds + this.session.AllGamers[i].RoundtripTime.Seconds * 1000 +
                        this.session.AllGamers[i].Session.SimulatedLatency.Milliseconds > highest)
                    {
                        highest = (short)(this.session.AllGamers[i].RoundtripTime.Milliseconds + this.session.AllGamers[i].RoundtripTime.Seconds * 1000 +
                            this.session.AllGamers[i].Session.SimulatedLatency.Milliseconds);
                    }
                }
                return highest;
            }
        }

        /// <summary>
        /// Sends the highest roundtrip time of all gamers to all other clients
        /// </summary>
        private void SendRoundTrip()
        {

            // turn is a uint, so turn + 1 stays a uint and is written as the four bytes
            // ReadPackets reads back with ReadUInt32. Stamping it one turn ahead lets every client
            // switch to the new turn length on the same turn.
            Packet.packetWriter.Write(turn + 1);
            Packet.packetWriter.Write(RoundTripPacket);

            Packet.packetWriter.Write(HighestRoundtrip);

            // The host's own copy also comes back through ReadPackets, so it changes its turn
            // length on the same turn as the others.
            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// Read the contents of a packet for the roundtrip time
        /// </summary>
        private void ReadRoundTrip()
        {
            highestRoundtrip = Packet.packetReader.ReadInt16();
        }

        /// <summary>
        /// Indicates the game is sped up
        /// </summary>
        private bool SpeedUpGame;
        
        /// <summary>
        /// Update the game
        /// </summary>
        /// <param name="gameTime">Current game time</param>
        public override void Update(GameTime gameTime)
        {
            if (!GameSetUp)
            {
                dotDelay += gameTime.ElapsedGameTime.Milliseconds;

                // Adds a dot every 500 ms, cycling 0 to 3.
                if (dotDelay > 500)
                {
                    dotDelay = 0;
                    dotCount++;
                    if (dotCount > 3)
                        dotCount = 0;
                }
                //Wait for the setup packet to create the game
                session.Update();

                NetworkGamer sender;
                // Only one packet is read per frame while waiting, and any packet whose first byte
                // isn't SetupPacket is read and dropped.
                if (session.LocalGamers[0].IsDataAvailable)
                {
                    session.LocalGamers[0].ReceiveData(Packet.packetReader, out sender);
                    if (Packet.packetReader.ReadByte() == SetupPacket)
                    {
                        SetUpGame();
                    }
                }
            }
            else
            {
                //Increments a frame variable until it has reached a specified length of time or frames (converted to maxFrame below), then it wraps back around to 0.
                if (frame > maxFrame)
                {
                    //maxFrame is the highestRoundtrip converted to use a as a frame count.
                    maxFrame = highestRoundtrip / 9;
                    // A turn lasts maxFrame + 1 updates: with a round trip of 180 ms, maxFrame is
                    // 20 and the turn is 21 updates long.
                    frame = 1;
                    turn++;
                    // Only the host measures and sends the round trip; other clients just follow
                    // the packets.
                    if (session.IsHost)
                        SendRoundTrip();
                }
                else
                    frame++;

                // Packets are processed only on the first frame of each turn, so everything
                // stamped for a turn takes effect at the same point on every client.
                if (frame == 1)
                    ProcessPackets(); // process the turn.

                //if the host (is started game) then they can send packets every so often
                if (session.IsHost && !ui.HasStarted)
                {
                    roundTime += gameTime.ElapsedGameTime.Milliseconds;
                    // Subtracting 1000 keeps the remainder, so there stays one tick per second
                    // even when frame times don't add up to whole seconds.
                    if (roundTime >= 1000)
                    {
                        roundTime -= 1000;
                        // The host's own SecondsTillGameStarts doesn't change here. It only drops
                        // when the packet comes back through ProcessPackets, so each tick counts
                        // down by one.
                        SendSecondsTillGameStarts();
                    }
                }

                #region Update Music

                if (!IsFadedOut)
                {
                    IsFadedOut = game1.songPlayer.FadeOut(0.03f);
                    if (IsFadedOut) // When you're music has faded out...
                    {
                        game1.songPlayer.SetPlaylist(playList); // Set a new playlist...
                        game1.songPlayer.PlayAll(); // Play all of that playlist...
                        game1.MusicVolume = game1.MusicVolume; // Reset the volume...
                    }
                }

                #endregion

                #region Darkness Fade (Fade in)

                // The check stops only at exactly 0, so the starting alpha has to be a multiple of
                // 15. For example 255 takes 17 frames.
                if (startColor.A != 0)
                    startColor.A -= 15;

                #endregion

                //Speed us the game up
                if (Game1.oldGamePadState[game1.ControllingPlayer].Triggers.Right < 0.5f &&
                    Game1.newGamePadState[game1.ControllingPlayer].Triggers.Right > 0.5f)
                    SendSpeedUp(true);
                else if (Game1.oldGamePadState[game1.ControllingPlayer].Triggers.Right > 0.5f &&
                    Game1.newGamePadState[game1.ControllingPlayer].Triggers.Right < 0.5f)
                    SendSpeedUp(false);

                //Show/Hide the "scoreboard"
                if (!done)
                {
                    // Both branches fire on the Back release, so each press toggles the
                    // scoreboard.
                    if (!playerScreen.IsShown && Game1.oldGamePadState[game1.ControllingPlayer].Buttons.Back == ButtonState.Pressed && Game1.newGamePadState[game1.ControllingPlayer].Buttons.Back == ButtonState.Released)
                        playerScreen.Show();
                    else if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.Back == ButtonState.Pressed && Game1.newGamePadState[game1.ControllingPlayer].Buttons.Back == ButtonState.Released)
                        playerScreen.Hide();
                }

                UpdateGamerLeft(gameTime);

                playerScreen.Update(gameTime);

                //Updates the amount of time the player has been playing
                if (!done)
                {
                    // Real elapsed time is added before the speed-up replaces gameTime, so sped-up
                    // play doesn't inflate TimePlayed.
                    players[PlayingPlayer].TimePlayed = players[PlayingPlayer].TimePlayed.Add(gameTime.ElapsedGameTime);

                    // While every playing player holds speed-up, the simulation steps a fixed 48
                    // ms per frame instead of the measured time.
                    if (SpeedUpGame)
                        gameTime = new GameTime(gameTime.TotalGameTime, new TimeSpan(0, 0, 0, 0, 48));

                    // The simulation runs whether or not the game is paused, since it has to keep
                    // in step with the other clients. Pausing only limits which UI parts update.
                    ssm.Update(gameTime);

                    // Update the current round.
                    if (currentRound != null) currentRound.Update(gameTime);

                    //update all the towers and things just interact with the thing that make them interact.
                    towerManager.Update(gameTime);

                    ((IFrameUpdatePath)map).FrameUpdatePath();

                    // Make the UI update things. But only update some parts.
                    if (!paused)
                    {
                        if (!playerScreen.IsShown)
                            ui.Update(gameTime);
                        else
                            ui.UiUpdateRound();
                    }
                    else
                        ui.UiUpdateRound();
                }

                //Pause the game
                if (Game1.oldGamePadState[game1.ControllingPlayer].Buttons.Start == ButtonState.Pressed && Game1.newGamePadState[game1.ControllingPlayer].Buttons.Start == ButtonState.Released)
                    Pause(game1.ControllingPlayer);

                // Disconnected.
                if (Game1.oldGamePadState[game1.ControllingPlayer].IsConnected && !Game1.newGamePadState[game1.ControllingPlayer].IsConnected)
                {
                    // Pause
                    if (!paused)
                        Pause(game1.ControllingPlayer);

                    ControllerDisconnected(game1.ControllingPlayer);
                }
                // Reconnecting clears the flag; the pause set on disconnect is left for the player
                // to undo.
                if (!Game1.oldGamePadState[game1.ControllingPlayer].IsConnected && Game1.newGamePadState[game1.ControllingPlayer].IsConnected)
                        IsPlayerDisconnected = false;

                // Packets received now are only stored. They take effect on a later first frame,
                // once their turn comes.
                session.Update();
                ReadPackets();

            }
            if (paused) //we do this outside the update loop in case the game is NOT setup yet
                pauseMenu.Update(new GameTime(gameTime.TotalGameTime, new TimeSpan(0, 0, 0, 0, 18)), game1.ControllingPlayer);
        }

        /// <summary>
        /// Stores the incoming packets so each can be processed on its turn
        /// </summary>
        private void ReadPackets()
        {
            // Drains every waiting packet, and gives each its own reader so several can wait for
            // different turns.
            while (session.LocalGamers[0].IsDataAvailable)
            {
                StoredPacket packet = new StoredPacket();
                storedPackets.Add(packet);

                NetworkGamer sender;
                session.LocalGamers[0].ReceiveData(packet.PacketReader, out sender);

                // Every packet read here starts with its turn stamp.
                packet.turn = packet.PacketReader.ReadUInt32();
                packet.Sender = sender.Gamertag;
                packet.PacketSenderID = sender.Id;
            }
        }

        /// <summary>
        /// Processes every stored packet whose turn has come
        /// </summary>
        private void ProcessPackets()
        {
            for (int i = 0; i < storedPackets.Count; i++)
            {
                StoredPacket packet = storedPackets[i];

                if (packet.Read)
                    continue;

                packet.Update(turn);

                if (!packet.TimeToProcess)
                    continue;

                // All the Read methods read from the shared Packet.packetReader, so it is pointed
                // at this packet's reader before dispatching.
                Packet.packetReader = packet.PacketReader;
                // Compares gamertags to pick out our own packets; only those notify the UI.
                bool fromLocalGamer = packet.Sender == session.LocalGamers[0].Gamertag;

                // A type byte that matches no case is still marked read and dropped.
                switch (Packet.packetReader.ReadByte())
                {
                    case RoundTripPacket:
                        ReadRoundTrip();
                        break;
                    case PlaceTowerPacket:
                        // The sender lookup returns null once that gamer has left; ReadPlaceTower
                        // checks for this.
                        ReadPlaceTower(session.FindGamerById(packet.PacketSenderID));
                        if (fromLocalGamer)
                            ui.PacketReceived();
                        break;
                    case SellTowerPacket:
                        ReadSellTower();
                        if (fromLocalGamer)
                            ui.PacketReceived();
                        break;
                    case UpgradeTowerPacket:
                        ReadUpgradeTower();
                        if (fromLocalGamer)
                            ui.PacketReceived();
                        break;
                    case UpgradeAttackPacket:
                        ReadUpgradeAttack();
                        if (fromLocalGamer)
                            ui.PacketReceived();
                        break;
                    case PlayerReadyToStartPacket:
                        ReadVoteStartRound();
                        break;
                    case NormalSpeedPacket:
                        ReadSpeedUp(false);
                        break;
                    case SpeedUpPacket:
                        ReadSpeedUp(true);
                        break;
                    case PrepareTimePacket:
                        ReadSecondsTillGameStarts();
                        break;
                    case PlaceSpecialPacket:
                        ReadPlaceSpecial();
                        break;
                    case VoicePacket:
                        // The payload is one bool that turns sending our voice to that gamer on or
                        // off.
                        session.LocalGamers[0].EnableSendVoice(session.FindGamerById(packet.PacketSenderID), Packet.packetReader.ReadBoolean());
                        break;
                }

                // Removal is left until after the loop so the indices stay valid while iterating.
                packet.Read = true;
            }

            // Remove the packets that have been processed.
            storedPackets.RemoveAll(p => p.Read);
        }

        /// <summary>
        /// Draw the game, or a waiting text while the game is not set up yet
        /// </summary>
        /// <param name="sb">The SpriteBatch to draw with</param>
        public override void Draw(SpriteBatch sb)
        {
            // Drawn back to front: map, spots, burn effects, special structures, the round, then
            // towers and their effects, with overlays last.
            if (GameSetUp)
            {
                sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);

                map.Draw(sb);
                currentRound.DrawSpots(sb);
                towerManager.DrawBurn(sb);
                ssm.Draw(sb);
                currentRound.Draw(sb);
                towerManager.Draw(sb);
                towerManager.DrawEffects(sb);

                if (!done)
                    ui.Draw(sb);

                DrawGamerLeft(sb);

                if (done)
                {
                    sb.Draw(MainMenu.DarkScreen, -game1.offset, Color.White);
                    playerScreen.DrawNoSelect(sb);

                    if (!wasVic)
                        sb.DrawString(MainMenu.Font, "Game Over - Defeat", new Vector2((800 - MainMenu.Font.MeasureString("Game Over - Defeat").X) / 2, 25), Color.Red);
                    else
                        sb.DrawString(MainMenu.Font, "Game Over - Victory", new Vector2((800 - MainMenu.Font.MeasureString("Game Over - Victory").X) / 2, 25), Color.LightGreen);
                }
                else
                {
                    if (playerScreen.IsShown)
                        sb.Draw(MainMenu.DarkScreen, -game1.offset, Color.White);

                    playerScreen.Draw(sb);
                }

                if (!done && paused)
                    pauseMenu.Draw(sb);

                if (startColor.A != 0)
                    sb.Draw(BlackScreen, -game1.offset, startColor);

                if (IsPlayerDisconnected)
                    DrawDisconnect(sb);

                sb.End();
                return;
            }

            // Still waiting for the host to set up the game.
            sb.Begin(SpriteSortMode.Deferred, null, null, null, null, Game1.effect);
            // Centered on the width of the three-dot string, so the text doesn't shift as the dots
            // change.
            sb.DrawString(MainMenu.Font, "waiting" + new string('.', dotCount), new Vector2((800 - MainMenu.Font.MeasureString("waiting...").X) / 2, 210), Color.White);
            sb.End();
        }

        /// <summary>
        /// How many players want to start
        /// </summary>
        public int VotesToStart { get; set; }

        /// <summary>
        /// How many players can vote to start
        /// </summary>
        public int MaxVotes { get; set; }

        /// <summary>
        /// Vote to start the round early: may not do anything if you don't have enough players voting
        /// </summary>
        public void VoteToStartRound()
        {
            SendVoteStartRound();
        }

        /// <summary>
        /// Sends one vote to start the round early
        /// </summary>
        public void SendVoteStartRound()
        {

            // Actions are stamped two turns ahead, which gives the packet a turn to reach every
            // client before any of them, sender included, applies it.
            Packet.packetWriter.Write(turn + 2);
            Packet.packetWriter.Write(PlayerReadyToStartPacket);
            // The index goes out as one byte to match ReadByte in ReadVoteStartRound.
            Packet.packetWriter.Write((byte)PlayingPlayer);

            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// Reads the player ready packet, and determines if enough players are ready to start early first wave
        /// </summary>
        public void ReadVoteStartRound()
        {
            int player = Packet.packetReader.ReadByte();

            // A player index outside the array is ignored.
            if (player >= players.Length)
                return;

            // A repeat vote from the same player isn't counted twice.
            if (!players[player].IsReadyToStartRound)
                VotesToStart++;

            players[player].IsReadyToStartRound = true;
            bool shouldStart = true;

            // Players who left, with IsPlaying false, don't hold up the start. If none are still
            // playing, the round starts.
            for (int i = 0; i < players.Length; i++)
                if (players[i].IsPlaying && !players[i].IsReadyToStartRound)
                    shouldStart = false;

            if (shouldStart)
            {
                ui.StartRound();

                // Remove the ready for the next round.
                for (int i = 0; i < players.Length; i++)
                    players[i].IsReadyToStartRound = false;

                VotesToStart = 0;
            }
        }
        
        /// <summary>
        /// Send all players either a speed up packet or a normal speed packet
        /// </summary>
        /// <param name="speedUp">should we speed up the game</param>
        public void SendSpeedUp(bool speedUp)
        {
            Packet.packetWriter.Write(turn + 2);
            Packet.packetWriter.Write(speedUp ? SpeedUpPacket : NormalSpeedPacket);
            Packet.packetWriter.Write((byte)PlayingPlayer);

            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// Using a packet, determine if all players are ready to speed up the game
        /// </summary>
        /// <param name="speedUp">should we speed up the game</param>
        private void ReadSpeedUp(bool speedUp)
        {
            int player = Packet.packetReader.ReadByte();
            // A player index outside the array is ignored.
            if (player >= players.Length)
                return;
            players[player].SpeedUp = speedUp;
            bool everyoneSpeedsUp = true;

            // Recomputed on every speed packet: one playing player at normal speed keeps everyone
            // at normal speed.
            for (int i = 0; i < players.Length; i++)
                if (players[i].IsPlaying && !players[i].SpeedUp)
                    everyoneSpeedsUp = false;

            SpeedUpGame = everyoneSpeedsUp; // Set speedup to be what we want.
        }        
        
        /// <summary>
        /// Send countdown till game starts
        /// </summary>
        public void SendSecondsTillGameStarts()
        {
            Packet.packetWriter.Write(turn + 2);
            Packet.packetWriter.Write(PrepareTimePacket);
            Packet.packetWriter.Write(SecondsTillGameStarts - 1);

            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// Read the secondsTillGameStarts packet
        /// </summary>
        public void ReadSecondsTillGameStarts()
        {
            SecondsTillGameStarts = Packet.packetReader.ReadSByte();
            // -1 is what is sent when the count shows 0, so the round starts one tick after zero.
            // Starting from 90, that is 91 ticks.
            if (SecondsTillGameStarts == -1)
            {
                ui.StartRound();

                // Remove the ready for the next round.
                for (int i = 0; i < players.Length; i++)
                    players[i].IsReadyToStartRound = false;

                VotesToStart = 0;
            }
        }

        /// <summary>
        /// Shows a message that a gamer has left the game.
        /// </summary>
        public void GamerLeft(string gamerTag)
        {
            leftGamerGamerTag = gamerTag;
            colorGamerTagLeft = Color.White;
        }

        private void UpdateGamerLeft(GameTime gameTime)
        {
            // Alpha falls by 1 per frame, so a message at 255 fades out in about 255 frames.
            if (colorGamerTagLeft.A > 1) colorGamerTagLeft.A -= 1;
            else colorGamerTagLeft.A = 0;
            // RGB follows alpha so the white text fades out under the premultiplied alpha blending
            // used by the default SpriteBatch blend state, instead of going grey.
            colorGamerTagLeft.R = colorGamerTagLeft.B = colorGamerTagLeft.G = colorGamerTagLeft.A;
        }

        public void DrawGamerLeft(SpriteBatch sb)
        {
            sb.DrawString(MainMenu.GameModeFont, leftGamerGamerTag + " left", new Vector2(10, 400), colorGamerTagLeft);
        }


        #region Tower Work
        //Anything from here and below is click the towers related.

        /// <summary>
        /// Sends the tower place packet form the Client 
        /// </summary>
        /// <param name="type">The type of Element of the tower.</param>
        /// <param name="pos">The position of the tower</param>
        public void SendPlaceTower(ElementType type, Vector2 pos, byte owner)
        {
            // Turn.
            Packet.packetWriter.Write(turn + 2);

            // Packet Type.
            Packet.packetWriter.Write(PlaceTowerPacket);

            // Tower Type.
            Packet.packetWriter.Write((byte)type);

            // Position.
            Packet.packetWriter.Write(pos);

            // Owner.
            Packet.packetWriter.Write(owner);

            //send message to all players
            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// read place tower packet and create tower.
        /// </summary>
        private void ReadPlaceTower(NetworkGamer sender)
        {
            // Read Type.
            ElementType type = (ElementType)Packet.packetReader.ReadByte();

            // Read Position.
            Vector2 pos = Packet.packetReader.ReadVector2();

            // Read Owner.
            int owner = Packet.packetReader.ReadByte();

            // The sender is null once they have left the session.
            if (sender != null && sender.IsLocal)// If the packet is from our self we want to subtract cash.
            {
                // Every client runs this for every placement, so cash comes off only on the client
                // that sent it, and only for its own player.
                if (type == ElementType.Electric)
                    players[PlayingPlayer].Cash -= ElectricTowerBase.Price;
                else
                    players[PlayingPlayer].Cash -= WaterTowerBase.Price;
            }

            // Switch to create tower.
            switch (type)
            {
                case ElementType.Electric:
                    towerManager.PlaceTower(new ElectricTowerBase(pos, this, owner), (int)pos.X, (int)pos.Y, true);
                    break;
                case ElementType.Fire:
                    towerManager.PlaceTower(new FireTowerBase(pos, this, owner), (int)pos.X, (int)pos.Y, true);
                    break;
                case ElementType.Plant:
                    towerManager.PlaceTower(new PlantTowerBase(pos, this, owner), (int)pos.X, (int)pos.Y, true);
                    break;
                case ElementType.Water:
                    towerManager.PlaceTower(new WaterTowerBase(pos, this, owner), (int)pos.X, (int)pos.Y, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The client tells the host it has placed a specional structure.
        /// </summary>
        /// <param name="type">One of the elements.</param>
        public void SendPlaceSpecial(SpecialStructureManager.SpecialStructType type, Vector2 pos)
        {
            // Turn.
            Packet.packetWriter.Write(turn + 2);

            // Packet Type.
            Packet.packetWriter.Write(PlaceSpecialPacket);

            // Tower Type.
            Packet.packetWriter.Write((byte)type);

            // Position.
            Packet.packetWriter.Write(pos);

            //send message to all players
            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }
        
        /// <summary>
        /// Places a special structure.
        /// </summary>
        private void ReadPlaceSpecial()
        {
            // Read Type.
            SpecialStructureManager.SpecialStructType type = (SpecialStructureManager.SpecialStructType)Packet.packetReader.ReadByte();

            // Read Position.
            Vector2 pos = Packet.packetReader.ReadVector2();

            // Special structures cost nothing here, and no sender check is made.
            ssm.Add(type, pos);
        }

        /// <summary>
        /// Alert all clients to sell a tower
        /// </summary>
        /// <param name="posOfTower">position of the tower we want to sell</param>
        public void SendSellTower(Vector2 posOfTower)
        {
            // Turn.
            Packet.packetWriter.Write(turn + 2);

            // Packet Type.
            Packet.packetWriter.Write(SellTowerPacket);

            // Position.
            Packet.packetWriter.Write(posOfTower);

            //send message to all players
            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// read sell tower packet and sell tower.
        /// </summary>
        private void ReadSellTower()
        {
            // Read Position.
            Vector2 pos = Packet.packetReader.ReadVector2();

            // The tower is looked up by its position, so every client has to have the same tower
            // there on this turn.
            towerManager.SellTower(towerManager.GetTower((int)pos.X, (int)pos.Y));
        }

        /// <summary>
        /// Alert all clients to upgrade towers.
        /// </summary>
        /// <param name="element">element of the tower</param>
        /// <param name="tier">upgrade level of the tower</param>
        /// <param name="position">position of the tower we want to upgrade</param>
        public void SendUpgradeTower(ElementType element, Tower.TowerTier tier, Vector2 position, byte owner)
        {
            // Turn.
            Packet.packetWriter.Write(turn + 2);

            // Packet Type.
            Packet.packetWriter.Write(UpgradeTowerPacket);
            
            // Element Type.
            Packet.packetWriter.Write((byte)element);
            
            // Upgrade Tier.
            Packet.packetWriter.Write((byte)tier);

            // Position.
            Packet.packetWriter.Write(position);

            // Owner.
            Packet.packetWriter.Write(owner);

            //send message to all players
            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// read upgrade tower packet and upgrade tower.
        /// </summary>
        private void ReadUpgradeTower()
        {
            // Read Element.
            ElementType type = (ElementType)Packet.packetReader.ReadByte();

            // Read Tier.
            Tower.TowerTier tier = (Tower.TowerTier)Packet.packetReader.ReadByte();

            // Read Position.
            Vector2 pos = Packet.packetReader.ReadVector2();

            // Read Owner.
            int owner = Packet.packetReader.ReadByte();

            // A tier with no case below, on any element, upgrades nothing.
            switch (type)
            {
                case ElementType.Electric:
                    switch (tier)
                    {
                        case Tower.TowerTier.FourM:
                            towerManager.UpgradeTower(new ElectricTowerMelee2(pos, this, owner));
                            break;
                        case Tower.TowerTier.FourR:
                            towerManager.UpgradeTower(new ElectricTowerRange2(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeM:
                            towerManager.UpgradeTower(new ElectricTowerMelee1(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeR:
                            towerManager.UpgradeTower(new ElectricTowerRange1(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoM:
                            towerManager.UpgradeTower(new ElectricTowerMelee(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoR:
                            towerManager.UpgradeTower(new ElectricTowerRange(pos, this, owner));
                            break;
                    }
                    break;
                
                case ElementType.Fire:
                    switch (tier)
                    {
                        case Tower.TowerTier.FourM:
                            towerManager.UpgradeTower(new FireTowerMelee2(pos, this, owner));
                            break;
                        case Tower.TowerTier.FourR:
                            towerManager.UpgradeTower(new FireTowerRange2(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeM:
                            towerManager.UpgradeTower(new FireTowerMelee1(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeR:
                            towerManager.UpgradeTower(new FireTowerRange1(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoM:
                            towerManager.UpgradeTower(new FireTowerMelee(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoR:
                            towerManager.UpgradeTower(new FireTowerRange(pos, this, owner));
                            break;
                    }
                    break;
                
                case ElementType.Plant:
                    switch (tier)
                    {
                        case Tower.TowerTier.FourM:
                            towerManager.UpgradeTower(new PlantTowerMelee2(pos, this, owner));
                            break;
                        case Tower.TowerTier.FourR:
                            towerManager.UpgradeTower(new PlantTowerRange2(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeM:
                            towerManager.UpgradeTower(new PlantTowerMelee1(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeR:
                            towerManager.UpgradeTower(new PlantTowerRange1(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoM:
                            towerManager.UpgradeTower(new PlantTowerMelee(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoR:
                            towerManager.UpgradeTower(new PlantTowerRange(pos, this, owner));
                            break;
                    }
                    break;
                case ElementType.Water:
                    switch (tier)
                    {
                        case Tower.TowerTier.FourM:
                            towerManager.UpgradeTower(new WaterTowerMelee2(pos, this, owner));
                            break;
                        case Tower.TowerTier.FourR:
                            towerManager.UpgradeTower(new WaterTowerRange2(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeM:
                            towerManager.UpgradeTower(new WaterTowerMelee1(pos, this, owner));
                            break;
                        case Tower.TowerTier.ThreeR:
                            towerManager.UpgradeTower(new WaterTowerRange1(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoM:
                            towerManager.UpgradeTower(new WaterTowerMelee(pos, this, owner));
                            break;
                        case Tower.TowerTier.TwoR:
                            towerManager.UpgradeTower(new WaterTowerRange(pos, this, owner));
                            break;
                    }
                    break;                
            }

            // Runs even when no case above matched.
            ui.SelectTower(pos, owner);
        }
        
        /// <summary>
        /// Alert all clients to upgrade the attack of an element.
        /// </summary>
        /// <param name="type">element to upgrade</param>
        /// <param name="owner">player who upgrades</param>
        public void SendUpgradeAttack(ElementType type, byte owner)
        {
            // Turn.
            Packet.packetWriter.Write(turn + 2);

            // Packet Type.
            Packet.packetWriter.Write(UpgradeAttackPacket);

            // Element Type.
            Packet.packetWriter.Write((byte)type);

            // Owner.
            Packet.packetWriter.Write(owner);

            //send message to all players
            session.LocalGamers[0].SendData(Packet.packetWriter, SendDataOptions.InOrder);
        }

        /// <summary>
        /// Read upgrade attack packet and upgrade attack
        /// </summary>
        private void ReadUpgradeAttack()
        {
            // Read Element.
            ElementType type = (ElementType)Packet.packetReader.ReadByte();

            // Read Owner.
            int owner = Packet.packetReader.ReadByte();

            // An owner index outside the array is ignored.
            if (owner >= players.Length)
                return;

            switch (type)
            {
                case ElementType.Electric:
                    players[owner].ElectricUpgrades++;
                    break;
                case ElementType.Fire:
                    players[owner].FireUpgrades++;
                    break;
                case ElementType.Plant:
                    players[owner].PlantUpgrades++;
                    break;
                case ElementType.Water:
                    players[owner].WaterUpgrades++;
                    break;
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Notifies all clients the game is over.
        /// </summary>
        public void EndGame()
        {
            // Guarded by done, so a repeat call doesn't replay the sound or show the screen again.
            if (!done)
            {
                players[PlayingPlayer].Health = 0;

                game1.soundEffectPlayer.PlaySound("defeat");
                playerScreen.Show();
                playerScreen.UpdateList();
                done = true;
                wasVic = false;

                // Removing a new delegate works because delegates compare equal by target and
                // method. After defeat this stops leave messages and MaxVotes changes.
                session.GamerLeft -= new EventHandler<GamerLeftEventArgs>(session_GamerLeft);
            }
        }

        /// <summary>
        /// A creep escaped: lose one health, and lose the game when no health is left.
        /// </summary>
        public override void CreepEscaped()
        {
            players[PlayingPlayer].Health--;

            // hasPlayedSound keeps defeat from firing again on later escapes, and Health is set
            // back to 0 after it went negative.
            if (!hasPlayedSound && players[PlayingPlayer].Health <= 0)
            {
                players[PlayingPlayer].Health = 0;

                game1.soundEffectPlayer.PlaySound("defeat");
                playerScreen.Show();
                playerScreen.UpdateList();
                wasVic = false;
                
                // Only the host ends the session for everyone.
                if (session.IsHost) 
                    session.EndGame();
                
                hasPlayedSound = true;
                done = true;
            }
        }

        /// <summary>
        /// Chooses the victory or defeat title on the end screen.
        /// </summary>
        private bool wasVic;
        /// <summary>
        /// Once set, simulation, scoreboard toggling and TimePlayed stop updating, and the end
        /// screen is drawn.
        /// </summary>
        private bool done;

        /// <summary>
        /// Counts the amount of turns.
        /// </summary>
        private uint turn;

        /// <summary>
        /// The current frame within the turn.
        /// </summary>
        private int frame;

        /// <summary>
        /// The number of frames there are in one turn.
        /// </summary>
        private int maxFrame;

        /// <summary>
        /// Counter used for the dots when you are waiting for it to load and what not.
        /// </summary>
        private int dotDelay;

        /// <summary>
        /// How many dots are shown when loading.
        /// </summary>
        private int dotCount;

        /// <summary>
        /// Remembers the highest round-trip packet time of all gamers
        /// </summary>
        private int highestRoundtrip;
    }
}
