// Stand-in for the Facebook SDK: the FB entry point, the access token, and the SDK interfaces that
// the SDK's own files in src/Facebook build on. No Facebook service is reached: signing in
// succeeds at once as the machine's user, whose name is the access token. It compiles into the
// scripts assembly, beside the SDK files whose types it uses.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IFacebook
    {
    }

    public interface IFacebookCallbackHandler
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken(Environment.UserName);
            Console.WriteLine("[facebook] signed in as " + Environment.UserName);
            callback(new LoginResult());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Console.WriteLine("[facebook] signed out");
        }

        private class LoginResult : ILoginResult
        {
            public AccessToken AccessToken { get { return AccessToken.CurrentAccessToken; } }

            public string Error { get { return null; } }

            public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }

            public string RawResult { get { return string.Empty; } }

            public bool Cancelled { get { return false; } }
        }
    }
}
