/*
 * Holds MockTime, a mutable static int that starts at 0 and is shared across the process.
 */
namespace ZalteRio.Commons
{
    public static class Numbers
    {
        public static int MockTime;
    }
}
