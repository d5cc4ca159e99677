// Stand-in for the host's UX library (KillerUX), which can't be had here: the app categories,
// in the order of the add-in's category names, and the one conversion the add-in calls.
namespace KillerUX
{
    public enum CategoryID
    {
        ALL,
        DOWNLOADS,
        CREATOR,
        DEFAULT,
        GAMES,
        REALTIME,
        STREAMING,
        WEBDOWNLOAD
    }

    public static class Utils
    {
        public static double BitsPerSecondToMegaBitsPerSecond(long bits)
        {
            return bits / 1000000.0;
        }
    }
}
