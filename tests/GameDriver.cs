using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Orb_Tower_Defense;
using Xunit;

// One Game1 at a time: the game keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Orb_Tower_Defense.Tests
{
    // Pad buttons as SDL numbers them on a virtual game controller (shared/NOTES.md).
    public enum Pad
    {
        A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LB = 9, RB = 10,
        Up = 11, Down = 12, Left = 13, Right = 14
    }

    /// <summary>
    /// Starts the real Game1 as Program does, steps it one frame at a time and presses buttons on
    /// virtual SDL gamepads, which MonoGame's GamePad reads like real ones.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        const string Lib = "libSDL2-2.0.so.0";
        [DllImport(Lib)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Lib)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Lib)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Lib)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Lib)] static extern void SDL_JoystickUpdate();

        public readonly Game1 Game;
        readonly IntPtr[] pads;

        /// <summary>
        /// saveDir is the save device's folder; by default a new empty one.
        /// </summary>
        public GameDriver(int padCount = 1, string saveDir = null)
        {
            Environment.SetEnvironmentVariable("OTD_SAVE_DIR", saveDir ?? NewFolder());
            // Statics that outlive a Game1 are cleared, as at a fresh start of the program: an
            // unpaid copy with nobody signed in.
            Game1.game = null;
            Game1.lobby = null;
            Game1.ShouldExitOnResume = false;
            Game1.ShowMarket = false;
            Guide.IsTrialMode = true;
            // The map pictures are read once a program; a new Game1 reads them again.
            ClassicMap1.MapTexture = ClassicMap2.MapTexture = ClassicMap3.MapTexture = ClassicMap4.MapTexture =
                ClassicMap5.MapTexture = RandomMap.MapTexture = FreestyleMap.MapTexture = null;
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                Guide.SignOut(i);
            Game = new Game1();
            // One update of 18 ms per frame however slow the machine is: a late frame does not
            // catch up with extra updates, so a button held two frames is seen in two updates.
            Game.MaxElapsedTime = Game.TargetElapsedTime;
            pads = new IntPtr[padCount];
            for (int i = 0; i < padCount; i++)
            {
                pads[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 1));
                // Triggers rest fully released.
                SDL_JoystickSetVirtualAxis(pads[i], 4, short.MinValue);
                SDL_JoystickSetVirtualAxis(pads[i], 5, short.MinValue);
            }
            SDL_JoystickUpdate();
            Frames(3);
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "otd-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // MonoGame's loop runs, after each frame, the work other threads left for the game's
        // thread (textures the game loads on its own threads); RunOneFrame does not.
        static readonly MethodInfo RunQueued = typeof(Microsoft.Xna.Framework.Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic);

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
                RunQueued.Invoke(null, null);
            }
        }

        /// <summary>
        /// Steps frames until done holds, at most maxFrames of them; tells whether it holds.
        /// </summary>
        public bool Until(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
                Frames(1);
            return done();
        }

        /// <summary>
        /// Reads a field of the game's, public or not, for asserting what a screen shows.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Holds a button for two frames and releases it for two: the game acts on most buttons
        /// on release.
        /// </summary>
        public void Press(Pad button, int pad = 0)
        {
            Hold(button, true, pad);
            Frames(2);
            Hold(button, false, pad);
            Frames(2);
        }

        public void Hold(Pad button, bool down, int pad = 0)
        {
            SDL_JoystickSetVirtualButton(pads[pad], (int)button, (byte)(down ? 1 : 0));
            SDL_JoystickUpdate();
        }

        /// <summary>
        /// Sets a stick or trigger axis: 0 LeftX, 1 LeftY (+ is down), 2 RightX, 3 RightY, 4 LT, 5 RT.
        /// </summary>
        public void Axis(int axis, short value, int pad = 0)
        {
            SDL_JoystickSetVirtualAxis(pads[pad], axis, value);
            SDL_JoystickUpdate();
        }

        public void Dispose()
        {
            // MediaPlayer outlives a Game1 and tells every SongPlayer when a song ends: this
            // game's stops its music, so it never plays its songs once they are disposed.
            Game.songPlayer.Stop();
            // Game1 loads the multiplayer maps' pictures on threads of its own, whose texture work
            // waits for this game's thread: they are let finish, so none is left for the next game.
            Until(() => MultiplayerMap1.MapTexture?.GraphicsDevice == Game.GraphicsDevice && MultiplayerMap2.MapTexture?.GraphicsDevice == Game.GraphicsDevice, 300);
            Game.Dispose();
        }
    }
}
