// Stand-in for Microsoft.Xna.Framework.GamerServices, the Xbox 360 sign-in and marketplace services
// that MonoGame does not have. One local, offline profile is signed in on PlayerIndex.One; it is not
// signed in to Live, so nothing can be bought, and the game always runs as the trial.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode { None, AtMenu }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class Gamer
    {
        public static List<SignedInGamer> SignedInGamers = new List<SignedInGamer> { new SignedInGamer() };
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get { return PlayerIndex.One; } }
        public bool IsSignedInToLive { get { return false; } }
        public bool IsGuest { get { return false; } }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public GamerPresence Presence { get; } = new GamerPresence();
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        // no purchase can be made here: the game is always the trial
        public static bool IsTrialMode { get { return true; } }

        public static bool IsVisible { get { return false; } }

        // the marketplace cannot be reached
        public static void ShowMarketplace(PlayerIndex player) { }

        public static int? EndShowMessageBox(IAsyncResult result) { return null; }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Task.FromResult(new StorageDevice());
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }
}
