// Stand-in for Unity's Handheld full-screen movie player: records the path it was asked to play.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static string lastMoviePath;

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            lastMoviePath = path;
            return true;
        }
    }
}
