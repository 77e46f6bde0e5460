// Plain stand-in for the social sign-in SDK (Facebook.Unity.FB), which is not rebuilt: the player is
// logged out, and only a test's own call logs in.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn { get; set; }
    }
}
