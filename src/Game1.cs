/*
 * Runs the game's top-level loop. LoadContent fills static texture, font, song and sound fields on
 * the menu, tower, creep, actor and map classes, and draws a progress screen between batches of
 * loads. Each frame, Update and Draw pass control to the main menu, a lobby or a running game,
 * depending on which of the static game and lobby references are set. The states of four gamepads
 * are read at the start of Update and copied into the old-state array at the end, so "pressed last
 * frame, released now" checks work across frames. Settings live in one SettingsInfo object that is
 * saved as XML through an EasyStorage device, and the volume setters and SetScreenScale push its
 * values to the audio and to the shared BasicEffect. The activation hooks stop and resume music,
 * pause and resume multiplayer games, and can open the marketplace or exit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using System.Threading;
using System.Xml.Serialization;
using System.IO;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// The XNA Game subclass that owns the graphics device manager, the sprite batch, the settings
    /// and the audio players. Much of its state is static (game, lobby, mainMenu, effect, the pad
    /// arrays and the market flags) so that other classes can read or set it without a reference to
    /// this instance.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Assigned in LoadContent to a SharedSaveDevice. SaveSettings and LoadSettings both
        /// dereference it, so neither may run before LoadContent has reached the save device setup.
        /// </summary>
        IAsyncSaveDevice saveDevice;
        //Version number
        public static string VERSION = "v1.0";
        //The game
        public static Game game = null;
        //The lobby
        public static ILobby lobby = null;
        //For the graphics device
        GraphicsDeviceManager graphics;
        //For the drawing
        SpriteBatch spriteBatch;
        //Gamepad states of players
        public static GamePadState[] oldGamePadState = new GamePadState[4];
        /// <summary>
        /// Index 0 to 3 matches PlayerIndex.One to Four, as filled at the top of Update. Both
        /// arrays are static and public, so other classes can compare old and new states to find
        /// button edges.
        /// </summary>
        public static GamePadState[] newGamePadState = new GamePadState[4];
        //Who is controlling the main menu
        public int ControllingPlayer;
        //The main menu
        public static MainMenu mainMenu;
        //The effect for the black bars
        public static BasicEffect effect;
        //For pausing multiplayer games
        public bool wasPaused;
        //Is the game ready if it should exit
        public static bool ShouldExitOnResume = false;
        //Is it alright to skip the main update loop
        bool skipUpdate;
        //Does the gamer want to go to the market
        public static bool ShowMarket = false;
        //Who should we go to market
        public static int PlayerToDo = 0;
        //All the settings information
        public SettingsInfo settingsInfo = new SettingsInfo();
        //Position of the screen
        public Vector2 offset;
        /// <summary>
        /// Counts Draw calls within the current window of about one second, and is reset together
        /// with time in Draw.
        /// </summary>
        int frame;
        /// <summary>
        /// Milliseconds accumulated since the last reset. Draw clears it, along with frame, once it
        /// passes 1000.
        /// </summary>
        float time;
        //Dpad enumeration
        public enum DPad
        {
            /// <summary>
            /// The four directions passed to mainMenu.DPad from Update, chosen in the order Down,
            /// Up, Left, Right when more than one is held.
            /// </summary>
            Up,
            Left,
            Down,
            Right
        }
        //Creates a load screen texture
        public void LoadDraw(int percent)
        {
            // Draws and presents a full frame on the spot. BeginDraw and EndDraw are called
            // directly because this runs inside LoadContent, outside the normal Draw cycle, so
            // each call shows progress while loading goes on. It needs the effect, the three menu
            // fonts and MainMenuBackGround to be set already, which is why LoadContent sets these
            // first. Text is centred in an 800-unit-wide logical space: a string 300 wide is drawn
            // at x = (800 - 300) / 2 = 250.
            BeginDraw();
            GraphicsDevice.Clear(new Color(15, 15, 15));
            // Passing the shared effect makes the sprite batch use the scale and offset set by
            // SetScreenScale, so the loading screen lines up with the menu drawn later.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, effect);
            spriteBatch.Draw(MainMenu.MainMenuBackGround, new Vector2(-80, -48), Color.White);
            spriteBatch.DrawString(MainMenu.OTDFont, "Orb Tower Defense", new Vector2((800 - MainMenu.OTDFont.MeasureString("Orb Tower Defense").X) / 2, 80), Color.White);
            spriteBatch.DrawString(MainMenu.SmallerFont, "Made By Alex Sample", new Vector2((800 - MainMenu.SmallerFont.MeasureString("Made By Alex Sample").X) / 2, 180), Color.White);
            // The percent value goes straight into the text. Calls from LoadContent pass a base
            // value plus a random shift of -1, 0 or 1, and a final 100.
            spriteBatch.DrawString(MainMenu.Font, "loading " + percent.ToString() + "%", new Vector2((800 - MainMenu.Font.MeasureString("loading " + percent.ToString() + "%").X) / 2, 300), Color.White);
            spriteBatch.End();
            EndDraw();
        }
        //Sets the screen scale and position
        public void SetScreenScale(float widthPercent, float heightPercent)
        {
            // Stores the margins in settingsInfo first, so the next SaveSettings writes the scale
            // currently on screen.
            settingsInfo.Width = widthPercent;
            settingsInfo.Height = heightPercent;
            // The offset is half of the margin on each axis. For widthPercent and heightPercent of
            // 0.1, offset is (1280 * 0.1 / 2, 720 * 0.1 / 2) = (64, 36), leaving 64 pixels at the
            // left and right and 36 at the top and bottom.
            offset = new Vector2(1280 * widthPercent / 2, 720 * heightPercent / 2);
            // Maps the 1280 x 720 back buffer in pixels, with y growing downward because bottom is
            // 720 and top is 0, matching the back buffer size set in the constructor.
            Matrix projection = Matrix.CreateOrthographicOffCenter(0, 1280, 720, 0, 0, 1);
            Matrix translation = Matrix.CreateTranslation(offset.X, offset.Y, 0);
            // Scales the 800 x 480 logical layout into the area left inside the margins. With the
            // 0.1 example, x scale is (1280 - 128) / 800 = 1.44 and y scale is (720 - 72) / 480 =
            // 1.35, so the logical corner (800, 480) lands at (1152, 648) before translation.
            effect.World = Matrix.Identity * Matrix.CreateScale((1280 - offset.X * 2) / 800, (720 - offset.Y * 2) / 480, 1);
            effect.View = Matrix.Identity;
            // In XNA's row-vector order the translation applies before the projection. This shifts
            // the scaled image by the offset, so the logical corner from the 0.1 example ends at
            // pixel (1216, 684) and the image is centred with equal margins.
            effect.Projection = translation * projection;
            // Both flags are needed for sprite textures and the tint colours passed to
            // SpriteBatch.Draw to reach the screen through this effect.
            effect.TextureEnabled = true;
            effect.VertexColorEnabled = true;
        }
        //Loads textures that arn't in the content folder
        public Texture2D LoadTextureFromStream(string name)
        {
            // This reads a file straight from the title folder, not through the content pipeline,
            // so the path is relative to the title location and the file must ship as a plain
            // file. The file is closed once read.
            using (System.IO.Stream stream = TitleContainer.OpenStream(name))
                return Texture2D.FromStream(GraphicsDevice, stream);
        }

        //Sets the songvolume which is used
        public float MusicVolume
        {
            get
            {
                // Reads the stored setting rather than asking the song player, so the value
                // matches what SaveSettings will write.
                return settingsInfo.MusicVolume;
            }
            set
            {
                // The setter stores the value and applies it at once, so options sliders and
                // loaded settings take effect without a restart.
                settingsInfo.MusicVolume = value;
                songPlayer.SetVolume(value);
            }
        }

        //Sets the soundvolume which is used
        public float SoundVolume
        {
            get
            {
                return settingsInfo.SoundVolume;
            }
            set
            {
                // Kept in settingsInfo so the value is saved with the other settings.
                settingsInfo.SoundVolume = value;
                // MasterVolume scales every XNA sound effect played in the process, not only those
                // started through soundEffectPlayer.
                SoundEffect.MasterVolume = value;
            }
        }
        //Controls the game when the player is not present
        protected override void OnActivated(object sender, EventArgs args)
        {
            // Three paths. When ShowMarket is set, only the marketplace is opened. When
            // ShouldExitOnResume is set, the resume steps and base.OnActivated are skipped.
            // Otherwise the menu, the music and a paused multiplayer game are restored. The exit
            // check after both branches runs on every path, so a pending exit fires even right
            // after the marketplace is opened.
            if (!ShowMarket)
            {
                //Makes sure that the buttons are in the correct spot
                if (!ShouldExitOnResume)
                {
                    //Making sure that the optionsmenu is in the correct spot after a reset
                    //(MonoGame activates the game once before LoadContent has made the menu)
                    if (mainMenu != null)
                        mainMenu.optionsMenu.FixSpots();
                    //Resume the song
                    if (MediaPlayer.GameHasControl)
                    {
                        // GameHasControl is false while the user plays their own music, so the
                        // game's song resumes only when it is allowed to.
                        MediaPlayer.Resume();
                    }
                    //Resume the game
                    if (wasPaused && Game1.game != null && Game1.game.gameMode == GameMode.Multiplayer)
                    {
                        // Clearing the flag first means a later activation without a new
                        // deactivation does not unpause again.
                        wasPaused = false;
                        Game1.game.Pause(ControllingPlayer, false);
                    }
                    base.OnActivated(sender, args);
                }
            }
            else
            {
                // The flag is cleared before the marketplace opens, so the next activation takes
                // the normal resume path instead of opening the marketplace again. PlayerToDo must
                // be 0 to 3 for the PlayerIndex cast.
                ShowMarket = false;
                //Shows the market
                Guide.ShowMarketplace((PlayerIndex)PlayerToDo);
            }
            //Exiting it
            if (ShouldExitOnResume)
            {
                // Exit runs on the same activation that found the flag set, after any marketplace
                // call above.
                base.Exit();
            }
        }
        //Controls the game when the player is not present
        protected override void OnDeactivated(object sender, EventArgs args)
        {
            //Stops the music
            songPlayer.Stop();
            //Pauses the game
            if (Game1.game != null)
            {
                // Records that this hook paused the game, so OnActivated can resume a multiplayer
                // game.
                wasPaused = true;
                // Passing true pauses on behalf of ControllingPlayer. OnActivated passes false for
                // the same player.
                Game1.game.Pause(ControllingPlayer, true);
            }
            base.OnDeactivated(sender, args);
        }
        //Loading the textures for multiplayer
        public void LoadMultiplayerMap1()
        {
            // Started on its own thread from LoadContent, so MapTexture stays null until the file
            // has been read. The path is relative to the title folder, because
            // LoadTextureFromStream goes through TitleContainer rather than the content manager.
            MultiplayerMap1.MapTexture = LoadTextureFromStream("Maps\\Map1.jpg");
        }
        //Loading the textures for multiplayer
        public void LoadMultiplayerMap2()
        {
            // Same as the first map, on a second thread, so the two files load while LoadContent
            // goes on.
            MultiplayerMap2.MapTexture = LoadTextureFromStream("Maps\\Map2.jpg");
        }
        //Creator!
        public Game1()
        {
            // The manager must be created in the constructor, before the device exists.
            // Content.RootDirectory is the folder the names in LoadContent are relative to.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            //Sets the resolution
            graphics.PreferredBackBufferWidth = 1280;
            // 1280 x 720 is also the pixel space used by the projection in SetScreenScale, so the
            // two must change together.
            graphics.PreferredBackBufferHeight = 720;

            //Sets the frame time to 18 milliseconds
            this.TargetElapsedTime = TimeSpan.FromMilliseconds(18);

            //We need to have an instance of the GamerServicesComponent to
            //ensure that we can use the tile in Gamer card 
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Sets the same presence mode on every signed-in gamer. With nobody signed in the loop
        /// body never runs and nothing changes.
        /// </summary>
        public static void SetAllGamerPresences(GamerPresenceMode mode)
        {
            for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
            {
                Gamer.SignedInGamers[i].Presence.PresenceMode = mode;
            }
        }
        //The music and sound players
        public SongPlayer songPlayer = new SongPlayer();
        /// <summary>
        /// Sounds are registered under string keys in LoadContent ("click", "error", "place" and so
        /// on), and Update advances the player every frame.
        /// </summary>
        public SoundEffectPlayer soundEffectPlayer = new SoundEffectPlayer();
        //Saves the settings
        public void SaveSettings()
        {
            // Writes asynchronously. The Save callback serializes settingsInfo as it is when the
            // callback runs, not when this method is called. The container and file names must
            // match those in LoadSettings, or saved settings are never found.
            saveDevice.SaveAsync(
                "Orb Tower Defense Storage",
                "OrbTowerDefenseSettings.xml",
            Save);
        }
        //Loads the settings
        public void LoadSettings()
        {
            // If the file exists, the settings are applied later, when the async load calls Load.
            // Otherwise defaults are applied at once. Both paths set the volumes through the
            // properties, rescale the screen and call FixSpots, so mainMenu must already exist.
            if (saveDevice.FileExists("Orb Tower Defense Storage",
                "OrbTowerDefenseSettings.xml"))
            {
                saveDevice.LoadAsync(
                "Orb Tower Defense Storage",
                "OrbTowerDefenseSettings.xml",
                Load);
            }
            else
            {
                // A fresh SettingsInfo holds the default values, and those are what the following
                // lines apply.
                settingsInfo = new SettingsInfo();
                // Assigning through the properties, rather than leaving the values in
                // settingsInfo, is what pushes them to the song player and to
                // SoundEffect.MasterVolume.
                MusicVolume = settingsInfo.MusicVolume;
                SoundVolume = settingsInfo.SoundVolume;
                //Set the screen scale
                SetScreenScale(settingsInfo.Width, settingsInfo.Height);
                // Called after the scale has changed, so the options menu is refreshed against the
                // new settings.
                mainMenu.optionsMenu.FixSpots();
            }
        }
        //Loads the info into storage
        void Load(Stream stream)
        {
            //Create serializer that converts .net to xml
            XmlSerializer serializer = new XmlSerializer(typeof(SettingsInfo));
            //Deserializes and sets it
            settingsInfo = serializer.Deserialize(stream) as SettingsInfo;
            // The property setters forward the loaded volumes to the audio. Assigning settingsInfo
            // alone would leave the audio at its old levels.
            MusicVolume = settingsInfo.MusicVolume;
            SoundVolume = settingsInfo.SoundVolume;
            //Set the screen scale
            SetScreenScale(settingsInfo.Width, settingsInfo.Height);
            // Mirrors the no-file path in LoadSettings, so the loaded and the default settings
            // leave the game in the same state.
            mainMenu.optionsMenu.FixSpots();
        }
        //Serializes and sets the info into storage
        void Save(Stream stream)
        {
            //Create a serializer to convert .net to Xml
            XmlSerializer serializer = new XmlSerializer(typeof(SettingsInfo));
            //Serializes the object
            serializer.Serialize(stream, settingsInfo);
        }
        //Initilizes the game
        protected override void Initialize()
        {
            // In XNA, base.Initialize initializes the added components and then calls LoadContent,
            // so all the loading below happens inside this call.
            base.Initialize();
        }
        //Loads all the textures and sets up the services
        protected override void LoadContent()
        {
            //Creates and sets the spritebatches
            spriteBatch = new SpriteBatch(GraphicsDevice);
            //A basic effect for the black boarders
            effect = new BasicEffect(GraphicsDevice);
            //Creates the settings info
            settingsInfo = new SettingsInfo();
            //Set the screen scale
            SetScreenScale(settingsInfo.Width, settingsInfo.Height);
            //Loads some of the maps
            new Thread(LoadMultiplayerMap1).Start();
            // Both threads run at the same time as the rest of LoadContent, so the multiplayer map
            // textures may still be null while the other assets load.
            new Thread(LoadMultiplayerMap2).Start();
            //Random variables
            Random r = new Random();
            //Sets up the Fonts
            MainMenu.OTDFont = Content.Load<SpriteFont>("Fonts\\OTDFont");
            // Lowers the loaded spacing by 15, a change relative to the font file's value. The
            // other fonts get an absolute spacing instead.
            MainMenu.OTDFont.Spacing = MainMenu.OTDFont.Spacing - 15;
            MainMenu.Font = Content.Load<SpriteFont>("Fonts\\MainMenuFont");
            MainMenu.Font.Spacing = -12;
            MainMenu.SmallerFont = Content.Load<SpriteFont>("Fonts\\SmallerMainMenuFont");
            MainMenu.SmallerFont.Spacing = -7;
            MainMenu.GameModeFont = Content.Load<SpriteFont>("Fonts\\GameModeFont");
            MainMenu.GameModeFont.Spacing = -7;
            // These assignments share the same SpriteFont objects rather than copies, so a later
            // Spacing change on one name shows on all of them.
            GameOverScreen.Font = MainMenu.SmallerFont;
            MessageBox.AreYouSureFont = MainMenu.SmallerFont;
            UI.MoneyHeartFont = MainMenu.GameModeFont;
            Tower.CostFont = Content.Load<SpriteFont>("Fonts\\CostFont");
            Tower.CostFont.Spacing -= 6;

            //Loading the mainmenu stuffs
            Game.BlackScreen = Content.Load<Texture2D>("Textures\\Menu\\BlackScreen");
            MainMenu.MainMenuBackGround = Content.Load<Texture2D>("Textures\\Menu\\MainMenu");
            // r.Next(-1, 1 + 1) returns -1, 0 or 1, so this shows 2, 3 or 4 percent. Every later
            // call adds the same random shift to its own base. This is the first point where the
            // fonts and background that LoadDraw needs are all loaded.
            LoadDraw(r.Next(-1, 1 + 1) + 3);
            TowerManager.GreenTexture = Content.Load<Texture2D>("greenSpot");
            UI.UpgradeArrow = Content.Load<Texture2D>("upgradeArrow");

            MainMenu.HelpMenu.Controls1 = Content.Load<Texture2D>("c1");
            MainMenu.HelpMenu.Controls2 = Content.Load<Texture2D>("c2");
            LiveLobby.Map1Preview = Content.Load<Texture2D>("Map1Preview");
            LiveLobby.Map2Preview = Content.Load<Texture2D>("Map2Preview");
            LiveLobby.Check = Content.Load<Texture2D>("Check");
            // The border texture is loaded with the menu assets into a private field of this
            // class.
            border = Content.Load<Texture2D>("Textures\\Menu\\Border");

            LiveLobby.CanTalk = Content.Load<Texture2D>("CanTalk");
            LiveLobby.IsTalking = Content.Load<Texture2D>("IsTalking");
            LiveLobby.Muted = Content.Load<Texture2D>("IsMuted");

            //Sets the upgrade textures
            UI.WaterUpgradeTexture = Content.Load<Texture2D>("upgradeWater");
            UI.ElectricUpgradeTexture = Content.Load<Texture2D>("upgradeElectric");
            UI.FireUpgradeTexture = Content.Load<Texture2D>("upgradeFire");
            UI.PlantUpgradeTexture = Content.Load<Texture2D>("upgradePlant");
            //Sets the multiplayer grid textures
            MultiplayerMap1.MapGridTexture = Content.Load<Texture2D>("Textures\\Map\\Multiplayer\\Map1Grid");
            MultiplayerMap2.MapGridTexture = Content.Load<Texture2D>("Textures\\Map\\Multiplayer\\Map2Grid");
            //Sets the Tar texture
            SlowDownStructureActor.Texture = Content.Load<Texture2D>("Tar");
            // The structure actors are set up as still images: one frame of 75 x 75 at 1 frame per
            // second.
            SlowDownStructureActor.FPS = 1;
            SlowDownStructureActor.FrameSize = new Vector2(75, 75);
            SlowDownStructureActor.MaxFrames = 1;
            SlowDownStructureActor.NumberOfFrames = new Vector2(1, 0);
            //Sets the Tar Hit texture
            SlowDownStructureDeathActor.Texture = Content.Load<Texture2D>("Tar");
            // The death actor reuses the Tar texture and sizes of the structure actor, changing
            // only the rate to 10 frames per second.
            SlowDownStructureDeathActor.FPS = 10;
            SlowDownStructureDeathActor.FrameSize = new Vector2(75, 75);
            SlowDownStructureDeathActor.MaxFrames = 1;
            SlowDownStructureDeathActor.NumberOfFrames = new Vector2(1, 0);
            //Sets the Scrap texture
            DealDamageStructureActor.Texture = Content.Load<Texture2D>("Scrap");
            DealDamageStructureActor.FPS = 1;
            DealDamageStructureActor.FrameSize = new Vector2(75, 75);
            DealDamageStructureActor.MaxFrames = 1;
            DealDamageStructureActor.NumberOfFrames = new Vector2(1, 0);
            //Sets the Scrap Hit texture
            DealDamageStructureDeathActor.Texture = Content.Load<Texture2D>("Scrap");
            DealDamageStructureDeathActor.FPS = 10;
            DealDamageStructureDeathActor.FrameSize = new Vector2(75, 75);
            DealDamageStructureDeathActor.MaxFrames = 1;
            DealDamageStructureDeathActor.NumberOfFrames = new Vector2(1, 0);

            LoadDraw(r.Next(-1, 1 + 1) + 7);
            //Sets the selected songs
            MainMenu.WallpaperSong = Content.Load<Song>("Music\\Wallpaper");
            Game.CoolRock = Content.Load<Song>("Music\\Cool Rock");
            Game.DelayRock = Content.Load<Song>("Music\\Delay Rock");
            LoadDraw(r.Next(-1, 1 + 1) + 12);
            Game.DeadDrop = Content.Load<Song>("Music\\Dead Drop");
            Game.PulseRock = Content.Load<Song>("Music\\Pulse Rock");
            Game.Raw = Content.Load<Song>("Music\\Raw");
            //Loads the sounds into the game
            LoadDraw(r.Next(-1, 1 + 1) + 18);
            // The key strings are how other code asks soundEffectPlayer for a sound, so renaming
            // one here means changing every caller that uses it.
            soundEffectPlayer.AddSound("glassBreak", Content.Load<SoundEffect>("Sounds\\glassBreak"));
            soundEffectPlayer.AddSound("click", Content.Load<SoundEffect>("Sounds\\click"));
            soundEffectPlayer.AddSound("error", Content.Load<SoundEffect>("Sounds\\error"));
            soundEffectPlayer.AddSound("place", Content.Load<SoundEffect>("Sounds\\place"));
            soundEffectPlayer.AddSound("hit", Content.Load<SoundEffect>("Sounds\\hit"));
            soundEffectPlayer.AddSound("defeat", Content.Load<SoundEffect>("Sounds\\defeat"));
            soundEffectPlayer.AddSound("victory", Content.Load<SoundEffect>("Sounds\\victory"));
            //Loads the main menu stuff
            LoadDraw(r.Next(-1, 1 + 1) + 25);
            // Menu board, dark overlay and dot textures for the menus, loaded before mainMenu is
            // created at the end of this method.
            MainMenu.MenuBoardTexture = Content.Load<Texture2D>("Textures\\Menu\\MenuBoard");
            MainMenu.DarkScreen = Content.Load<Texture2D>("Textures\\Menu\\DarkScreen");
            MainMenu.PlayMenu.DotTexture = Content.Load<Texture2D>("Textures\\Menu\\Dot");
            LoadDraw(r.Next(-1, 1 + 1) + 27);
            //Loads the help menu stuff
            MainMenu.HelpMenu.WaterUpgradeTexture = Content.Load<Texture2D>("Textures\\Menu\\WaterUpgrades");
            MainMenu.HelpMenu.ElectricUpgradeTexture = Content.Load<Texture2D>("Textures\\Menu\\ElectricUpgrades");
            MainMenu.HelpMenu.PlantUpgradeTexture = Content.Load<Texture2D>("Textures\\Menu\\PlantUpgrades");
            MainMenu.HelpMenu.FireUpgradeTexture = Content.Load<Texture2D>("Textures\\Menu\\FireUpgrades");
            MainMenu.HelpMenu.TypeChartTexture = Content.Load<Texture2D>("Textures\\Menu\\TypeChart");
            LoadDraw(r.Next(-1, 1 + 1) + 35);
            //Loads the options menu stuff
            Slider.SliderTexture = Content.Load<Texture2D>("Textures\\Menu\\Slider");
            Slider.SliderEndTexture = Content.Load<Texture2D>("Textures\\Menu\\SliderEndBar");
            Slider.SliderBarTexture = Content.Load<Texture2D>("Textures\\Menu\\SliderBar");
            MainMenu.HelpMenu.BackTexture = Content.Load<Texture2D>("Textures\\Menu\\Back");
            MainMenu.HelpMenu.NextTexture = Content.Load<Texture2D>("Textures\\Menu\\Next");
            LoadDraw(r.Next(-1, 1 + 1) + 37);
            //Loads the map minis for the playmenu
            ClassicMenuMapBar.LargeMaps[0] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\175x125ClassicMap1");
            ClassicMenuMapBar.LargeMaps[1] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\175x125ClassicMap2");
            ClassicMenuMapBar.LargeMaps[2] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\175x125ClassicMap3");
            LoadDraw(r.Next(-1, 1 + 1) + 41);
            ClassicMenuMapBar.LargeMaps[3] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\175x125ClassicMap4");
            ClassicMenuMapBar.LargeMaps[4] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\175x125ClassicMap5");
            LoadDraw(r.Next(-1, 1 + 1) + 45);
            ClassicMenuMapBar.SmallMaps[0] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\125x71ClassicMap1");
            ClassicMenuMapBar.SmallMaps[1] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\125x71ClassicMap2");
            ClassicMenuMapBar.SmallMaps[2] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\125x71ClassicMap3");
            LoadDraw(r.Next(-1, 1 + 1) + 48);
            ClassicMenuMapBar.SmallMaps[3] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\125x71ClassicMap4");
            ClassicMenuMapBar.SmallMaps[4] = Content.Load<Texture2D>("Textures\\Map\\Classic\\Minis\\125x71ClassicMap5");
            LoadDraw(r.Next(-1, 1 + 1) + 53);
            //Loads the textures for the game
            UI.UITexture = Content.Load<Texture2D>("Textures\\UI\\UI");
            UI.PriceTagTexture = Content.Load<Texture2D>("Textures\\UI\\PriceTag");
            UI.MoneyTexture = Content.Load<Texture2D>("Textures\\UI\\money");
            UI.HeartTexture = Content.Load<Texture2D>("Textures\\UI\\heart");
            UI.ElectricSelect = Content.Load<Texture2D>("Textures\\UI\\electricselect");
            UI.WaterSelect = Content.Load<Texture2D>("Textures\\UI\\waterselect");
            UI.PlantSelect = Content.Load<Texture2D>("Textures\\UI\\plantselect");
            UI.FireSelect = Content.Load<Texture2D>("Textures\\UI\\fireselect");
            UI.CancelSelect = Content.Load<Texture2D>("Textures\\UI\\cancelselect");

            LoadDraw(r.Next(-1, 1 + 1) + 58);
            // One texture per tower type, held statically on TowerActor so every tower of that
            // type shares it.
            TowerActor.ElectricTowerActorTexture = Content.Load<Texture2D>("Textures\\Towers\\Electric\\ElectricTower");
            TowerActor.FireTowerActorTexture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\FireTower");
            TowerActor.PlantTowerActorTexture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\PlantTower");
            TowerActor.WaterTowerActorTexture = Content.Load<Texture2D>("Textures\\Towers\\Water\\WaterTower");
            LoadDraw(r.Next(-1, 1 + 1) + 63);
            // Buttons and overlays for the tower menu, with separate textures for the enabled and
            // disabled states of each upgrade button.
            Tower.SellButtonTexture = Content.Load<Texture2D>("Textures\\Towers\\UI\\SellButton");
            Tower.RangeTexture = Content.Load<Texture2D>("Textures\\Towers\\UI\\range");
            Tower.MoveButtonTexture = Content.Load<Texture2D>("Textures\\Towers\\UI\\MoveButton");
            Tower.RangeUpgradeTexture = Content.Load<Texture2D>("Textures\\Towers\\UI\\UpgradeRangeButton");
            Tower.MeleeUpgradeTexture = Content.Load<Texture2D>("Textures\\Towers\\UI\\UpgradeMeleeButton");
            Tower.DisabledRangeUpgradeTexture = Content.Load<Texture2D>("Textures\\Towers\\UI\\UpgradeRangeDisabledButton");
            Tower.DisabledMeleeUpgradeTexture = Content.Load<Texture2D>("Textures\\Towers\\UI\\UpgradeMeleeDisabledButton");
            Tower.Upgrade1Texture = Content.Load<Texture2D>("Textures\\Towers\\UI\\Upgrade1Button");
            Tower.Upgrade2Texture = Content.Load<Texture2D>("Textures\\Towers\\UI\\Upgrade2Button");
            Tower.DisabledUpgrade1Texture = Content.Load<Texture2D>("Textures\\Towers\\UI\\Upgrade1DisabledButton");
            Tower.DisabledUpgrade2Texture = Content.Load<Texture2D>("Textures\\Towers\\UI\\Upgrade2DisabledButton");
            LoadDraw(r.Next(-1, 1 + 1) + 67);
            Tower.RTexture = Content.Load<Texture2D>("Textures\\Towers\\R");
            Tower.MTexture = Content.Load<Texture2D>("Textures\\Towers\\M");
            Tower.R1Texture = Content.Load<Texture2D>("Textures\\Towers\\R1");
            Tower.M1Texture = Content.Load<Texture2D>("Textures\\Towers\\M1");
            Tower.R2Texture = Content.Load<Texture2D>("Textures\\Towers\\R2");
            Tower.M2Texture = Content.Load<Texture2D>("Textures\\Towers\\M2");

            LoadDraw(r.Next(-1, 1 + 1) + 70);
            // Pause menu and confirmation box textures.
            PauseMenu.PauseMenuUITexture = Content.Load<Texture2D>("Textures\\UI\\PauseMenu\\PauseMenu");
            MessageBox.AreYouSureUITexture = Content.Load<Texture2D>("Textures\\UI\\PauseMenu\\pausemenu");

            MainMenu.HelpMenu.TypeChartTexture = Content.Load<Texture2D>("Textures\\Menu\\TypeChart");
            MainMenu.HelpMenu.BackTexture = Content.Load<Texture2D>("Textures\\Menu\\Back");
            MainMenu.HelpMenu.NextTexture = Content.Load<Texture2D>("Textures\\Menu\\Next");

            LoadDraw(r.Next(-1, 1 + 1) + 76);
            // r.Next(0, 1 + 1) returns only 0 or 1, so this shows 80 or 81. It comes right after
            // the previous progress call, with no loading in between.
            LoadDraw(r.Next(0, 1 + 1) + 80);

            // Course textures for arrows, darkened tiles and spots, and the marker for a spot that
            // already holds a tower.
            RandomCourse.StraightArrow = Content.Load<Texture2D>("Textures\\Course\\Arrow");
            RandomCourse.DarkenTile = Content.Load<Texture2D>("Textures\\Course\\DarkenTile");
            RandomCourse.DarkenSpot = Content.Load<Texture2D>("Textures\\Course\\DarkenSpot");
            TowerThereActor.TowerThereTexture = Content.Load<Texture2D>("Textures\\Course\\TowerThere");
            LoadDraw(r.Next(-1, 1 + 1) + 82);
            // Another pair of back-to-back progress calls: 81 to 83, then 88 to 90.
            LoadDraw(r.Next(-1, 1 + 1) + 89);
            // Each creep type has a walking texture on Creep and a death animation on
            // CreepDeathActor, loaded in pairs.
            Creep.FireCreepTexture = Content.Load<Texture2D>("Textures\\Creeps\\fireCreep");
            CreepDeathActor.FireCreepDeathActor = Content.Load<Texture2D>("Textures\\Creeps\\fireDeathAnimation");
            Creep.WaterCreepTexture = Content.Load<Texture2D>("Textures\\Creeps\\waterCreep");
            CreepDeathActor.WaterCreepDeathActor = Content.Load<Texture2D>("Textures\\Creeps\\waterDeathAnimation");
            Creep.PlantCreepTexture = Content.Load<Texture2D>("Textures\\Creeps\\plantCreep");
            CreepDeathActor.PlantCreepDeathActor = Content.Load<Texture2D>("Textures\\Creeps\\plantDeathAnimation");
            Creep.ElectricCreepTexture = Content.Load<Texture2D>("Textures\\Creeps\\electricCreep");
            CreepDeathActor.ElectricCreepDeathActor = Content.Load<Texture2D>("Textures\\Creeps\\electricDeathAnimation");


            LoadDraw(r.Next(-1, 1 + 1) + 91);
            // From here on, each actor gets a texture plus FPS, FrameSize in pixels, MaxFrames and
            // a NumberOfFrames vector. Single-image projectiles use 1 frame at 1 FPS, and hit
            // animations use more frames at a higher rate.
            ElectricTowerBase.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Electric\\BaseAttack\\ElectricBase");
            ElectricTowerBase.AttackActor.NumberOfFrames = new Vector2(1, 0);
            ElectricTowerBase.AttackActor.MaxFrames = 1;
            ElectricTowerBase.AttackActor.FPS = 1;
            ElectricTowerBase.AttackActor.FrameSize = new Vector2(20, 20);
            ElectricTowerBase.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Electric\\BaseAttack\\ElectricBaseHit");
            ElectricTowerBase.AttackActorHit.NumberOfFrames = new Vector2(3, 0);
            ElectricTowerBase.AttackActorHit.MaxFrames = 3;
            ElectricTowerBase.AttackActorHit.FPS = 14;
            ElectricTowerBase.AttackActorHit.FrameSize = new Vector2(40, 40);

            // The lightning sheets use a 4 x 1 NumberOfFrames vector with 8 frames at 16 per
            // second, with 46 x 150 frames for the large bolt and 33 x 75 for the smaller one.
            ElectricTowerRange.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Electric\\Lightning");
            ElectricTowerRange.AttackActor.NumberOfFrames = new Vector2(4, 1);
            ElectricTowerRange.AttackActor.MaxFrames = 8;
            ElectricTowerRange.AttackActor.FPS = 16;
            ElectricTowerRange.AttackActor.FrameSize = new Vector2(46, 150);
            ElectricTowerRange.SmallerAttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Electric\\SmallerLightning");
            ElectricTowerRange.SmallerAttackActor.NumberOfFrames = new Vector2(4, 1);
            ElectricTowerRange.SmallerAttackActor.MaxFrames = 8;
            ElectricTowerRange.SmallerAttackActor.FPS = 16;
            ElectricTowerRange.SmallerAttackActor.FrameSize = new Vector2(33, 75);

            // The same layout and frame sizes as the range tower's lightning, with the white
            // sheets.
            ElectricTowerRange1.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Electric\\LightningWhite");
            ElectricTowerRange1.AttackActor.NumberOfFrames = new Vector2(4, 1);
            ElectricTowerRange1.AttackActor.MaxFrames = 8;
            ElectricTowerRange1.AttackActor.FPS = 16;
            ElectricTowerRange1.AttackActor.FrameSize = new Vector2(46, 150);
            ElectricTowerRange1.SmallerAttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Electric\\SmallerLightningWhite");
            ElectricTowerRange1.SmallerAttackActor.NumberOfFrames = new Vector2(4, 1);
            ElectricTowerRange1.SmallerAttackActor.MaxFrames = 8;
            ElectricTowerRange1.SmallerAttackActor.FPS = 16;
            ElectricTowerRange1.SmallerAttackActor.FrameSize = new Vector2(33, 75);
            LoadDraw(r.Next(-1, 1 + 1) + 94);
            // The plant base attack uses the same numbers as the electric base: a 20 x 20
            // single-frame shot and a 40 x 40 three-frame hit at 14 per second.
            PlantTowerBase.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\BaseAttack\\PlantBase");
            PlantTowerBase.AttackActor.NumberOfFrames = new Vector2(1, 0);
            PlantTowerBase.AttackActor.MaxFrames = 1;
            PlantTowerBase.AttackActor.FPS = 1;
            PlantTowerBase.AttackActor.FrameSize = new Vector2(20, 20);
            PlantTowerBase.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\BaseAttack\\PlantBaseHit");
            PlantTowerBase.AttackActorHit.NumberOfFrames = new Vector2(3, 0);
            PlantTowerBase.AttackActorHit.MaxFrames = 3;
            PlantTowerBase.AttackActorHit.FPS = 14;
            PlantTowerBase.AttackActorHit.FrameSize = new Vector2(40, 40);

            PlantTowerMelee.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\Thorn");
            PlantTowerMelee.AttackActor.NumberOfFrames = new Vector2(1, 0);
            PlantTowerMelee.AttackActor.MaxFrames = 1;
            PlantTowerMelee.AttackActor.FPS = 1;
            PlantTowerMelee.AttackActor.FrameSize = new Vector2(14, 29);

            PlantTowerRange.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\bomb");
            PlantTowerRange.AttackActor.NumberOfFrames = new Vector2(1, 0);
            PlantTowerRange.AttackActor.MaxFrames = 1;
            PlantTowerRange.AttackActor.FPS = 1;
            PlantTowerRange.AttackActor.FrameSize = new Vector2(30, 30);
            PlantTowerRange.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\bombHit");
            PlantTowerRange.AttackActorHit.NumberOfFrames = new Vector2(3, 0);
            PlantTowerRange.AttackActorHit.MaxFrames = 3;
            PlantTowerRange.AttackActorHit.FPS = 8;
            PlantTowerRange.AttackActorHit.FrameSize = new Vector2(30, 30);

            // This range variant has both a larger (35 x 35) and a smaller (25 x 25) bomb with
            // matching hit animations, each at 8 frames per second.
            PlantTowerRange2.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\LargerBomb");
            PlantTowerRange2.AttackActor.NumberOfFrames = new Vector2(1, 0);
            PlantTowerRange2.AttackActor.MaxFrames = 1;
            PlantTowerRange2.AttackActor.FPS = 1;
            PlantTowerRange2.AttackActor.FrameSize = new Vector2(35, 35);
            PlantTowerRange2.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\LargerBombHit");
            PlantTowerRange2.AttackActorHit.NumberOfFrames = new Vector2(3, 0);
            PlantTowerRange2.AttackActorHit.MaxFrames = 3;
            PlantTowerRange2.AttackActorHit.FPS = 8;
            PlantTowerRange2.AttackActorHit.FrameSize = new Vector2(35, 35);
            PlantTowerRange2.AttackActorSmaller.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\SmallerBomb");
            PlantTowerRange2.AttackActorSmaller.NumberOfFrames = new Vector2(1, 0);
            PlantTowerRange2.AttackActorSmaller.MaxFrames = 1;
            PlantTowerRange2.AttackActorSmaller.FPS = 1;
            PlantTowerRange2.AttackActorSmaller.FrameSize = new Vector2(25, 25);
            PlantTowerRange2.AttackActorHitSmaller.Texture = Content.Load<Texture2D>("Textures\\Towers\\Plant\\SmallerBombHit");
            PlantTowerRange2.AttackActorHitSmaller.NumberOfFrames = new Vector2(3, 0);
            PlantTowerRange2.AttackActorHitSmaller.MaxFrames = 3;
            PlantTowerRange2.AttackActorHitSmaller.FPS = 8;
            PlantTowerRange2.AttackActorHitSmaller.FrameSize = new Vector2(25, 25);
            LoadDraw(r.Next(-1, 1 + 1) + 96);
            // The water base attack repeats the base-attack numbers used by the electric and plant
            // towers.
            WaterTowerBase.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\BaseAttack\\WaterBase");
            WaterTowerBase.AttackActor.NumberOfFrames = new Vector2(1, 0);
            WaterTowerBase.AttackActor.MaxFrames = 1;
            WaterTowerBase.AttackActor.FPS = 1;
            WaterTowerBase.AttackActor.FrameSize = new Vector2(20, 20);
            WaterTowerBase.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\BaseAttack\\WaterBaseHit");
            WaterTowerBase.AttackActorHit.NumberOfFrames = new Vector2(3, 0);
            WaterTowerBase.AttackActorHit.MaxFrames = 3;
            WaterTowerBase.AttackActorHit.FPS = 14;
            WaterTowerBase.AttackActorHit.FrameSize = new Vector2(40, 40);

            WaterTowerRange.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\Range\\Squirt");
            WaterTowerRange.AttackActor.NumberOfFrames = new Vector2(1, 0);
            WaterTowerRange.AttackActor.MaxFrames = 1;
            WaterTowerRange.AttackActor.FPS = 1;
            WaterTowerRange.AttackActor.FrameSize = new Vector2(30, 30);
            WaterTowerRange.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\Range\\SquirtHit");
            WaterTowerRange.AttackActorHit.NumberOfFrames = new Vector2(2, 1);
            WaterTowerRange.AttackActorHit.MaxFrames = 4;
            WaterTowerRange.AttackActorHit.FPS = 12;
            WaterTowerRange.AttackActorHit.FrameSize = new Vector2(30, 30);

            // The blast sheets give a 5 x 1 NumberOfFrames vector but MaxFrames 1 and FPS 1.
            WaterTowerRange1.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\Blast");
            WaterTowerRange1.AttackActor.NumberOfFrames = new Vector2(5, 1);
            WaterTowerRange1.AttackActor.MaxFrames = 1;
            WaterTowerRange1.AttackActor.FPS = 1;
            WaterTowerRange1.AttackActor.FrameSize = new Vector2(44, 150);

            WaterTowerRange2.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\Blast2");
            WaterTowerRange2.AttackActor.NumberOfFrames = new Vector2(5, 1);
            WaterTowerRange2.AttackActor.MaxFrames = 1;
            WaterTowerRange2.AttackActor.FPS = 1;
            WaterTowerRange2.AttackActor.FrameSize = new Vector2(46, 150);
            //Melees
            WaterTowerMelee.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\Melee\\Splash");
            WaterTowerMelee.AttackActor.NumberOfFrames = new Vector2(3, 1);
            WaterTowerMelee.AttackActor.MaxFrames = 6;
            WaterTowerMelee.AttackActor.FPS = 14;
            WaterTowerMelee.AttackActor.FrameSize = new Vector2(75, 75);

            WaterTowerMelee1.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\Splash2");
            WaterTowerMelee1.AttackActor.NumberOfFrames = new Vector2(3, 1);
            WaterTowerMelee1.AttackActor.MaxFrames = 6;
            WaterTowerMelee1.AttackActor.FPS = 14;
            WaterTowerMelee1.AttackActor.FrameSize = new Vector2(75, 75);

            // Wave uses a larger 225 x 225 frame with a 3 x 2 vector and 8 frames.
            WaterTowerMelee2.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Water\\Wave");
            WaterTowerMelee2.AttackActor.NumberOfFrames = new Vector2(3, 2);
            WaterTowerMelee2.AttackActor.MaxFrames = 8;
            WaterTowerMelee2.AttackActor.FPS = 14;
            WaterTowerMelee2.AttackActor.FrameSize = new Vector2(225, 225);
            LoadDraw(r.Next(-1, 1 + 1) + 98);
            // The fire base attack repeats the shared base-attack numbers.
            FireTowerBase.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\BaseAttack\\FireBase");
            FireTowerBase.AttackActor.NumberOfFrames = new Vector2(1, 0);
            FireTowerBase.AttackActor.MaxFrames = 1;
            FireTowerBase.AttackActor.FPS = 1;
            FireTowerBase.AttackActor.FrameSize = new Vector2(20, 20);
            FireTowerBase.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\BaseAttack\\FireBaseHit");
            FireTowerBase.AttackActorHit.NumberOfFrames = new Vector2(3, 0);
            FireTowerBase.AttackActorHit.MaxFrames = 3;
            FireTowerBase.AttackActorHit.FPS = 14;
            FireTowerBase.AttackActorHit.FrameSize = new Vector2(40, 40);

            // The flamethrower uses 34 x 100 frames, 8 of them at 16 per second with a 4 x 1
            // vector, the same timing as the lightning.
            FireTowerMelee.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\Flamethrower");
            FireTowerMelee.AttackActor.NumberOfFrames = new Vector2(4, 1);
            FireTowerMelee.AttackActor.MaxFrames = 8;
            FireTowerMelee.AttackActor.FPS = 16;
            FireTowerMelee.AttackActor.FrameSize = new Vector2(34, 100);

            FireTowerRange.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\Bomb");
            FireTowerRange.AttackActor.NumberOfFrames = new Vector2(1, 0);
            FireTowerRange.AttackActor.MaxFrames = 1;
            FireTowerRange.AttackActor.FPS = 1;
            FireTowerRange.AttackActor.FrameSize = new Vector2(30, 30);
            FireTowerRange.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\BombHit");
            FireTowerRange.AttackActorHit.NumberOfFrames = new Vector2(4, 0);
            FireTowerRange.AttackActorHit.MaxFrames = 4;
            FireTowerRange.AttackActorHit.FPS = 13;
            FireTowerRange.AttackActorHit.FrameSize = new Vector2(30, 30);

            FireTowerRange1.AttackActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\BigBomb");
            FireTowerRange1.AttackActor.NumberOfFrames = new Vector2(1, 0);
            FireTowerRange1.AttackActor.MaxFrames = 1;
            FireTowerRange1.AttackActor.FPS = 1;
            FireTowerRange1.AttackActor.FrameSize = new Vector2(35, 35);
            FireTowerRange1.AttackActorHit.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\BigBombHit");
            FireTowerRange1.AttackActorHit.NumberOfFrames = new Vector2(4, 0);
            FireTowerRange1.AttackActorHit.MaxFrames = 4;
            FireTowerRange1.AttackActorHit.FPS = 13;
            FireTowerRange1.AttackActorHit.FrameSize = new Vector2(35, 35);

            // The embers and EmberAttack actors are set on BurnActor and BurnActorAttack rather
            // than AttackActor.
            FireTowerRange2.BurnActor.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\embers");
            FireTowerRange2.BurnActor.NumberOfFrames = new Vector2(2, 1);
            FireTowerRange2.BurnActor.MaxFrames = 4;
            FireTowerRange2.BurnActor.FPS = 6;
            FireTowerRange2.BurnActor.FrameSize = new Vector2(75, 75);
            FireTowerRange2.BurnActorAttack.Texture = Content.Load<Texture2D>("Textures\\Towers\\Fire\\EmberAttack");
            FireTowerRange2.BurnActorAttack.NumberOfFrames = new Vector2(1, 0);
            FireTowerRange2.BurnActorAttack.MaxFrames = 1;
            FireTowerRange2.BurnActorAttack.FPS = 1;
            FireTowerRange2.BurnActorAttack.FrameSize = new Vector2(25, 16);

            // The final progress frame, shown after the last attack actor is set up.
            LoadDraw(100);

            UI.Cursor = Content.Load<Texture2D>("Textures\\UI\\Cursor");
            //Sets the title to the main menu
            mainMenu = new MainMenu(this);
            // A static set-up call made once, after the content has loaded.
            PlantTowerMelee2.PlantAttack.InitializeMovements();

            //Starting the save device
            SharedSaveDevice sharedSaveDevice = new SharedSaveDevice();
            // The concrete device is kept as IAsyncSaveDevice for the save and load calls, while
            // the SharedSaveDevice reference is used for the component and event set-up below.
            saveDevice = sharedSaveDevice;
            //Adds the save device to the container
            Components.Add(sharedSaveDevice);
            //Register an event handler that will be fired when the user cancels the device selector
            sharedSaveDevice.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            //Register an event handler that will be called if the device gets disconnected
            sharedSaveDevice.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            //Loads the saved settings once the device is ready
            sharedSaveDevice.DeviceSelected += (s, e) => LoadSettings();
            //Prompts the user for a save device
            sharedSaveDevice.PromptForDevice();
        }
        //Unloads the content
        protected override void UnloadContent()
        {
            //Disposing of all the stuffs
            if (RandomMap.MapTexture != null) { if (!RandomMap.MapTexture.IsDisposed) { RandomMap.MapTexture.Dispose(); } }
            // Map textures come from TitleContainer streams, not the content manager, so they are
            // disposed here. The null check covers maps that were never loaded, and the IsDisposed
            // check avoids disposing one twice.
            if (FreestyleMap.MapTexture != null) { if (!FreestyleMap.MapTexture.IsDisposed) { FreestyleMap.MapTexture.Dispose(); } }
            if (ClassicMap1.MapTexture != null) { if (!ClassicMap1.MapTexture.IsDisposed) { ClassicMap1.MapTexture.Dispose(); } }
            if (ClassicMap2.MapTexture != null) { if (!ClassicMap2.MapTexture.IsDisposed) { ClassicMap2.MapTexture.Dispose(); } }
            if (ClassicMap3.MapTexture != null) { if (!ClassicMap3.MapTexture.IsDisposed) { ClassicMap3.MapTexture.Dispose(); } }
            if (ClassicMap4.MapTexture != null) { if (!ClassicMap4.MapTexture.IsDisposed) { ClassicMap4.MapTexture.Dispose(); } }
            if (ClassicMap5.MapTexture != null) { if (!ClassicMap5.MapTexture.IsDisposed) { ClassicMap5.MapTexture.Dispose(); } }
            if (MultiplayerMap1.MapTexture != null) { if (!MultiplayerMap1.MapTexture.IsDisposed) { MultiplayerMap1.MapTexture.Dispose(); } }
            if (MultiplayerMap2.MapTexture != null) { if (!MultiplayerMap2.MapTexture.IsDisposed) { MultiplayerMap2.MapTexture.Dispose(); } }
        }
        //Returns to mainmenu, kills lobby and game sessions
        public void GoToMainMenu()
        {
            // Clearing game and lobby is what makes Update and Draw switch back to the menu
            // branch.
            game = null;
            if (lobby != null)
            {
                // The lobby is closed before its reference is dropped.
                lobby.CloseLobby();
            }
            lobby = null;
            // Makes the next Update skip mainMenu.Update once. The old pad states are still copied
            // during that frame, so the new menu first sees input a frame later, measured against
            // fresh old states.
            skipUpdate = true;
            // A new MainMenu replaces the previous one rather than reusing it, and its state is
            // set to the top-level menu.
            mainMenu = new MainMenu(this);
            mainMenu.State = MainMenu.MenuStates.MainMenu;
        }
        Texture2D border;
        //Updates the program
        protected override void Update(GameTime gameTime)
        {
            //Gets the gamepadstates
            newGamePadState[0] = GamePad.GetState(PlayerIndex.One);
            // All four pads are read every frame, whoever is controlling the menu, because the
            // static arrays are shared with other classes.
            newGamePadState[1] = GamePad.GetState(PlayerIndex.Two);
            newGamePadState[2] = GamePad.GetState(PlayerIndex.Three);
            newGamePadState[3] = GamePad.GetState(PlayerIndex.Four);

            // ControllingPlayer indexes the four-entry pad arrays, so it must stay in the range 0
            // to 3.
            //Determines if the gamepad pressed the back button to exit
            if (oldGamePadState[ControllingPlayer].Buttons.Back == ButtonState.Pressed)
            {
                // Fires once when Back goes from pressed to released. Because && stops early,
                // mainMenu.Back() is called only while neither a game nor a lobby is active, and
                // the game exits only when that call returns true.
                if (newGamePadState[ControllingPlayer].Buttons.Back == ButtonState.Released)
                {
                    //Goes to the mainmenu playmenu and exits the game if needed
                    if (game == null && lobby == null && mainMenu.Back())
                    {
                        Exit();
                    }
                }
            }

            //Mainmenu stuff with the dpad
            if (game == null && lobby == null)
            {
                //Determines which direction the dpad is going
                if (newGamePadState[ControllingPlayer].DPad.Down == ButtonState.Pressed)
                {
                    //Tells the mainmenu which direction it is currently going
                    mainMenu.DPad(Game1.DPad.Down);
                }
                else if (newGamePadState[ControllingPlayer].DPad.Up == ButtonState.Pressed)
                {
                    //Tells the mainmenu which direction it is currently going
                    mainMenu.DPad(Game1.DPad.Up);
                }
                else if (newGamePadState[ControllingPlayer].DPad.Left == ButtonState.Pressed)
                {
                    //Tells the mainmenu which direction it is currently going
                    mainMenu.DPad(Game1.DPad.Left);
                }
                else if (newGamePadState[ControllingPlayer].DPad.Right == ButtonState.Pressed)
                {
                    //Tells the mainmenu which direction it is currently going
                    mainMenu.DPad(Game1.DPad.Right);
                }
            }

            //Updates the program depending on which part is active
            if (game == null && lobby == null)
            {
                // Consumes the one-frame skip set by GoToMainMenu: the menu is not updated this
                // frame and the flag is cleared.
                if (!skipUpdate)
                {
                    mainMenu.Update(gameTime);
                }
                else
                {
                    skipUpdate = false;
                }
            }
            else
            {
                // Reaching this branch means game or lobby is set. With no lobby, the game runs on
                // its own.
                if (lobby == null)
                {
                    game.Update(gameTime);
                }
                else
                {
                    // While a lobby exists, it updates until its game is playing, and then the
                    // game takes over. The lobby branch never touches game, so game may still be
                    // null while the lobby updates.
                    if (lobby.IsGamePlaying)
                    {
                        game.Update(gameTime);
                    }
                    else
                    {
                        lobby.Update(gameTime);
                    }
                }
            }
            //Sets the old states
            oldGamePadState[0] = newGamePadState[0];
            // Copied after every consumer has run, so during the next frame these hold this
            // frame's input for edge checks.
            oldGamePadState[1] = newGamePadState[1];
            oldGamePadState[2] = newGamePadState[2];
            oldGamePadState[3] = newGamePadState[3];

            //Updates the sounds
            soundEffectPlayer.Update(gameTime);

            // Updates the registered components, including the gamer services and the save device.
            base.Update(gameTime);
        }

        //Draws the game
        protected override void Draw(GameTime gameTime)
        {
            //Clears the draw
            GraphicsDevice.Clear(Color.Black);
            // time sums the millisecond part of each elapsed time. At 18 ms per call it reaches
            // 1008 on the 56th call, passes 1000 and resets both counters.
            frame++;
            time += gameTime.ElapsedGameTime.Milliseconds;
            if (time > 1000)
            {
                time = 0;
                frame = 0;
            }
            if(game == null && lobby == null)
            {
                // Only the menu is wrapped in Begin and End here, with the scaling effect.
                // game.Draw and lobby.Draw get the batch without Begin, so they must begin and end
                // it themselves.
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, effect);
                mainMenu.Draw(spriteBatch);
                spriteBatch.End();
            }
            else
                if (lobby == null)
                {
                    // The same choice as in Update: with no lobby, game is drawn. With a lobby,
                    // the lobby is drawn until its game is playing.
                    game.Draw(spriteBatch);
                }
                else
                {
                    if (lobby.IsGamePlaying)
                    {
                        game.Draw(spriteBatch);
                    }
                    else
                    {
                        lobby.Draw(spriteBatch);
                    }
                }
            // Draws the registered game components after the active screen.
            base.Draw(gameTime);
        }
    }
}
