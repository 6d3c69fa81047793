/*
 * Counts overlapping tasks under one lock, so callers can act only on the first start and the last
 * finish. Calls must pair: each StartTaskAndCheckIfFirst needs one FinishTaskAndCheckIfLast, or
 * the count never returns to zero.
 */
using TalroNor.ViewModels;
using Prism.Services;
using Rg.Plugins.Popup.Services;

namespace TalroNor.Helpers
{
    public static class LoadingHelper
    {
        private static readonly object _lock = new object();
        public static int RunningTasks { get; private set; }

        public static bool StartTaskAndCheckIfFirst()
        {
            lock (_lock)
            {
                var isFirst = false;

                if (RunningTasks == 0)
                    isFirst = true;

                RunningTasks++;

                return isFirst;
            }
        }   

        public static bool FinishTaskAndCheckIfLast()
        {
            lock (_lock)
            {
                var isLast = false;

                if (RunningTasks == 1)
                    isLast = true;

                // A finish with no matching start, made at zero, returns false and leaves the
                // count at zero rather than negative.
                if (RunningTasks > 0)
                    RunningTasks--;

                return isLast;
            }            
        }
    }    
}
