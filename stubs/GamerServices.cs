// Stand-in for Microsoft.Xna.Framework.GamerServices: the Xbox 360 guide and Xbox Live sign-in,
// which MonoGame does not have and which are not rebuilt here. Nobody is signed in, nothing can be
// bought (the game stays a trial unless a test switches SimulateTrialMode off), and every guide
// dialog completes at once, on the calling thread, before its Begin... call returns.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException(string message) : base(message) { }
    }

    public class SignedInGamer
    {
        public string Gamertag;

        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        // Nobody is signed in on any pad.
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class GamerServicesDispatcher
    {
        /// <summary>
        /// Does nothing in this stub, unlike XNA, which starts gamer services here.
        /// </summary>
        public static void Initialize(IServiceProvider services) { }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new GamerPrivilegeException("No gamer signed in to Xbox Live on " + player);
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text + " [" + string.Join(", ", buttons) + "]");
            // The result is always focusButton, as if the player pressed the focused button,
            // unlike XNA, whose guide returns the button actually chosen, or null if the box is
            // cancelled.
            return Complete(focusButton, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideResult)result).Value;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            // The result is always defaultText unchanged, unlike XNA, which returns what the
            // player typed, or null on cancel.
            return Complete(defaultText, callback, state);
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((GuideResult)result).Value;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideResult)result).Value;
        }

        static IAsyncResult Complete(object value, AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(value, state);
            if (callback != null)
                callback(result);
            return result;
        }
    }

    class GuideResult : IAsyncResult
    {
        public object Value;
        object state;

        public GuideResult(object value, object s)
        {
            Value = value;
            state = s;
        }

        public object AsyncState { get { return state; } }
        public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }
}
