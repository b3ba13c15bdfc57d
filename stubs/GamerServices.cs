// Stands in for the console's gamer services (Microsoft.Xna.Framework.GamerServices): a sign-in
// service and a billing service, which MonoGame and the registries do not serve. Only the members
// the game calls. Nobody is signed in at the start; Guide.ShowSignIn signs in a profile named after
// its pad. The copy is a trial: Guide.IsTrialMode answers true, and only a test may set it to
// false (nothing in the game sets it). The marketplace never sells; like the console's overlay it
// takes the game away and gives it back: the game is deactivated and activated again on the
// component's next update.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        // Closes the marketplace opened since the last update. The game's OnDeactivated and
        // OnActivated are protected, so they are called as the platform would call them.
        public override void Update(GameTime gameTime)
        {
            if (Guide.IsVisible)
            {
                Guide.IsVisible = false;
                Raise("OnDeactivated");
                Raise("OnActivated");
            }
        }

        void Raise(string name)
        {
            typeof(Game).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Game, new object[] { this, EventArgs.Empty });
        }
    }

    public abstract class Gamer
    {
        static List<SignedInGamer> signedIn = new List<SignedInGamer>();
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection(signedIn);

        public string Gamertag { get; internal set; }
        public object Tag { get; set; }

        /// <summary>
        /// The signed-in profiles, in pad order.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        // Signs a profile in on the pad and raises SignedIn.
        internal static void SignIn(PlayerIndex index, bool online)
        {
            SignedInGamer gamer = new SignedInGamer(index, "Player " + index, online);
            signedIn.Add(gamer);
            signedIn.Sort((a, b) => a.PlayerIndex.CompareTo(b.PlayerIndex));
            SignedInGamer.OnSignedIn(gamer);
        }

        // Signs the pad's profile out and raises SignedOut.
        internal static void SignOut(PlayerIndex index)
        {
            SignedInGamer gamer = signedInGamers[index];
            if (gamer != null)
            {
                signedIn.Remove(gamer);
                SignedInGamer.OnSignedOut(gamer);
            }
        }
    }

    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> list)
            : base(list)
        {
        }
    }

    public class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> list)
            : base(list)
        {
        }

        // Declared here too, so that a literal 0 means the first profile and not PlayerIndex.One.
        public new SignedInGamer this[int index]
        {
            get { return base[index]; }
        }

        /// <summary>
        /// The profile signed in on the pad, or null where no one is.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPresence Presence { get; private set; }
        public GamerPrivileges Privileges { get; private set; }

        internal SignedInGamer(PlayerIndex index, string gamertag, bool online)
        {
            PlayerIndex = index;
            Gamertag = gamertag;
            Presence = new GamerPresence();
            Privileges = new GamerPrivileges(online);
        }

        internal static void OnSignedIn(SignedInGamer gamer)
        {
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs(gamer));
        }

        internal static void OnSignedOut(SignedInGamer gamer)
        {
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs(gamer));
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }

        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }

        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public enum GamerPresenceMode
    {
        MainMenu,
        SinglePlayer,
        Multiplayer,
        WaitingInLobby
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; private set; }

        internal GamerPrivileges(bool allowOnlineSessions)
        {
            AllowOnlineSessions = allowOnlineSessions;
        }
    }

    public class GamerPrivilegeException : Exception
    {
    }

    public class GuideAlreadyVisibleException : Exception
    {
    }

    public static class Guide
    {
        /// <summary>
        /// True: an unpaid copy. Only a test may set it to false; nothing in the game sets it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>
        /// True while the marketplace is open, until the GamerServicesComponent's next update.
        /// The sign-in finishes at once.
        /// </summary>
        public static bool IsVisible { get; internal set; }

        /// <summary>
        /// Signs in a profile on the first pad that has none, named after that pad, with online
        /// privileges when onlineOnly asks for an online profile. Does nothing if every pad has one.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                if (Gamer.SignedInGamers[index] == null)
                {
                    Gamer.SignIn(index, onlineOnly);
                    return;
                }
            }
        }

        /// <summary>
        /// Stands for the player signing the pad's profile out in the Guide (the game never calls
        /// it; a test may). Raises SignedOut.
        /// </summary>
        public static void SignOut(PlayerIndex index)
        {
            Gamer.SignOut(index);
        }

        /// <summary>
        /// Throws GamerPrivilegeException with no profile on the pad; otherwise opens the
        /// marketplace, where nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            if (Gamer.SignedInGamers[player] == null)
                throw new GamerPrivilegeException();
            IsVisible = true;
        }

        public static void ShowGamerCard(PlayerIndex player, Gamer gamer)
        {
        }
    }
}
