// Stand-in for Firebase (Firebase, Firebase.Messaging): no Firebase server here. Dependencies are
// available; each TokenReceived handler gets a registration token made on this machine, on the
// main thread. No message arrives.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
    }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; internal set; }
    }

    public class FirebaseMessage
    {
        public string From { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public static class FirebaseMessaging
    {
        private static readonly string s_Token = Guid.NewGuid().ToString("N");

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { Engine.Post(() => value(null, new TokenReceivedEventArgs { Token = s_Token })); }
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add { }
            remove { }
        }
    }
}
