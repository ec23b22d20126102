// Stand-in for the Oculus Platform SDK (Oculus.Platform): the store's sign-in and entitlement requests.
using System;

namespace Oculus.Platform
{
    public static class Core
    {
        public static void Initialize(string appId = null) { }
    }

    public static class Users
    {
        // The signed-in user comes from GAME_OCULUS_USER, "ID:OculusID[:ImageURL]"; without it the answer is an error.
        public static Request GetLoggedInUser()
        {
            string setting = Environment.GetEnvironmentVariable("GAME_OCULUS_USER");
            if (string.IsNullOrEmpty(setting)) return new Request(new Message(true, null));
            string[] parts = setting.Split(':', 3);
            var user = new Models.User
            {
                ID = ulong.Parse(parts[0]),
                OculusID = parts[1],
                ImageURL = parts.Length > 2 ? parts[2] : ""
            };
            return new Request(new Message(false, user));
        }
    }

    public static class Entitlements
    {
        // The ownership check answers "not entitled" (an error) unless a test sets this.
        public static bool entitledForTests;

        public static Request IsUserEntitledToApplication() => new Request(new Message(!entitledForTests, null));
    }

    // The answer is ready at once, so OnComplete calls back straight away.
    public class Request
    {
        readonly Message message;
        internal Request(Message message) { this.message = message; }

        public Request OnComplete(Message.Callback callback)
        {
            callback(message);
            return this;
        }
    }

    public class Message
    {
        public delegate void Callback(Message message);

        readonly Models.User user;
        internal Message(bool isError, Models.User user) { IsError = isError; this.user = user; }

        public bool IsError { get; }
        public Models.User GetUser() => user;
    }
}

namespace Oculus.Platform.Models
{
    public class User
    {
        public ulong ID { get; internal set; }
        public string OculusID { get; internal set; }
        public string ImageURL { get; internal set; }
    }
}
