// Stand-in for Microsoft.AppCenter.Crashes.Crashes: one events.log line per handled error.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception) =>
            AppCenter.Log(typeof(Crashes), "Crashes.TrackError " + exception.GetType().FullName + ": " + exception.Message);
    }
}
