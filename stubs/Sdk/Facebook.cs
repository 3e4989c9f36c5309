// Stand-in for the Facebook SDK's Facebook.Unity.FB: never logged in unless a test sets IsLoggedIn.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn { get; set; }
        public static void LogOut() { IsLoggedIn = false; }
    }
}
