// Stand-in for Twitter Kit's Fabric.Twitter: no session unless a test sets one; LogIn fails unless a test gives LogInSession.
using System;

namespace Fabric.Twitter
{
    public static class Twitter
    {
        public static TwitterSession Session { get; set; }
        public static TwitterSession LogInSession; // test hook: the session the next LogIn succeeds with

        public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
        {
            if (LogInSession == null) { failureCallback(new ApiError { message = "Twitter is not available" }); return; }
            Session = LogInSession;
            successCallback(Session);
        }

        public static void LogOut() { Session = null; }
    }

    public class TwitterSession
    {
        public AuthToken authToken;
    }

    public class AuthToken
    {
        public string token;
        public string secret;
    }

    public class ApiError
    {
        public string message;
    }
}
