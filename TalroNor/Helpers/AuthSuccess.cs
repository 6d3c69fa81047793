/*
 * Runs the app's NavigationToAuth on a worker thread and blocks until it finishes.
 */
using System.Threading.Tasks;

namespace TalroNor.Helpers
{
    public static class AuthSuccess
    {
        public static void NavTo()
        {
            Task.Run(() => ((App) App.Current).NavigationToAuth()).Wait();
        }

    }
}
