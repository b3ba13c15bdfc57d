using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Per-player state and statistics; HealthMax keeps the starting health after Health drops.
    /// </summary>
    public class Player
    {
        public int TowersBuilt { get; set; }
        public int TowersSold { get; set; }
        public int UpgradesPurchased { get; set; }
        public int CreepsKilled { get; set; }
        public TimeSpan TimePlayed { get; set; }
        public int Health { get; set; }
        public int HealthMax { get; private set; }
        public int Cash { get; set; }
        public int WaterUpgrades { get; set; }
        public int ElectricUpgrades { get; set; }
        public int FireUpgrades { get; set; }
        public int PlantUpgrades { get; set; }
        public int ID { get; private set; }
        public bool IsPlaying { get; set; }
        public bool IsReadyToStartRound { get; set; }
        public bool SpeedUp { get; set; }
        public GameOverScreen GameOverScreen;

        public Player(int health, int cash, int id = 0)
        {
            SpeedUp = false;
            IsReadyToStartRound = false;
            IsPlaying = true;
            ID = id;
            Health = health;
            HealthMax = health;
            Cash = cash;
            TimePlayed = new TimeSpan(0, 0, 0, 0, 0);
        }
    }
    /// <summary>
    /// Shared base for game modes: players, pause and disconnect state, the tower manager, map,
    /// rounds and music.
    /// </summary>
    public abstract class Game
    {
        //define delegate and event for game over
        public delegate void GameOver();
        /// <summary>
        /// Raised through CallGameOverEvent, which skips the call when nothing is subscribed.
        /// </summary>
        public event GameOver GameOverEvent;    //a delegate that gets set by the game instance from Game1

        //upgrade multipliers
        public const int UpgradeCostMultiplier = 5;
        public const int UpgradeDamageMultiplier = 5;
        
        //key variables
        public Player[] players;
        public Game1 game1;
        protected bool paused;
        /// <summary>
        /// Index into players and into the BuildingTower lookup used when drawing towers.
        /// </summary>
        public int PlayingPlayer { get; protected set; }  //tracks which player is playing; used to determine where the UI and menu goes on the screen as well as disabling the Pause menu and giving players different placement indicator colors

        //Pause
        public int pausedPlayer;
        private int disconnectPlayer;
        private Vector2 dpTextPos;

        //Colors
        protected Color startColor = new Color(0, 0, 0, 255);

        //Controller disconnect
        protected bool IsPlayerDisconnected;
        protected void ControllerDisconnected(int player)   //flags the disconnected controller and positions the reconnect message
        {
            this.IsPlayerDisconnected = true;
            // Stored 1-based so the message reads "Controller 1" for player index 0.
            this.disconnectPlayer = player + 1;
            // Centred on an 800-pixel width using the width of the player-1 text, so every
            // player's message shares that position.
            dpTextPos = new Vector2((800 - MainMenu.Font.MeasureString("Reconnect Controller 1").X) / 2, 380);
        }
        protected void DrawDisconnect(SpriteBatch sb)
        {
            sb.DrawString(MainMenu.Font, "Reconnect Controller " + disconnectPlayer.ToString(), dpTextPos, Color.LightGray);
        }

        /// <summary>
        /// Thumbstick Y is positive upward, so Up maps to (0, 1) and Down to (0, -1); any other
        /// value gives sticks at rest.
        /// </summary>
        public static GamePadThumbSticks DPad(Game1.DPad dPad)     //returns the thumbsticks structure that corresponds to the given DPad direction as if the user were pressing the given direction on their controller
        {                                                           //this allows the user to use the DPad for UI navigation without having to turn on pre-release XNA
            switch (dPad)
            {
                case Game1.DPad.Down:
                    return new GamePadThumbSticks(new Vector2(0, -1), Vector2.Zero);
                case Game1.DPad.Left:
                    return new GamePadThumbSticks(new Vector2(-1, 0), Vector2.Zero);
                case Game1.DPad.Right:
                    return new GamePadThumbSticks(new Vector2(1, 0), Vector2.Zero);
                case Game1.DPad.Up:
                    return new GamePadThumbSticks(new Vector2(0, 1), Vector2.Zero);
                default:
                    return new GamePadThumbSticks();
            }
        }

        public Random random = new Random();

        //Game objects
        public Playlist playList;
        protected bool IsFadedOut;
        /// <summary>
        /// Counts rounds already played; the next RandomCourse roll is chosen from it.
        /// </summary>
        public int currentRoundNumber;  //keeps track of how many rounds have been played & is _used to know what round to roll on the next RandomCourse
        public int numberOfRounds;
        public GameDifficulty difficulty;
        public GameMode gameMode;
        public UI ui;
        public TowerManager towerManager;
        public Map map;
        public ElementRounds elementRounds;
        public Round currentRound;
        public PauseMenu pauseMenu;
        public RandomCourse currentCourse;
        public SpecialStructureManager ssm;

        public static Texture2D BlackScreen;

        //Songs
        public static Song CoolRock;
        public static Song DelayRock;
        public static Song DeadDrop;
        public static Song PulseRock;
        public static Song Raw;

        /// Tells the Game to play its next round
        public abstract void RoundOver();

        /// Pauses the game - also brings up the pause menu
        /// <param name="Player">the player (1 or 2) that is pausing the game</param>
        public abstract void Pause(int Player, bool overridePause = false); //overridePause is true when a list screen is pushed onto the Pause Menu stack when the menu already exists

        /// Update the game

        public abstract void Update(GameTime gameTime);
        public abstract void Draw(SpriteBatch sb);

        //Delegate for events (does not necessarily happen at the end of a round - that is what RoundOver is for)
        public abstract void CreepEscaped();

        //Game Over event - called whether the user beats the game and the round is successfully completed or not
        protected void CallGameOverEvent()
        {
            // Calling an event with no subscribers would throw a NullReferenceException.
            if (this.GameOverEvent != null)
            {
                this.GameOverEvent();
            }
        }
    }
}
