// Stand-in for the mobile ad service: no ad is ever ready here and a shown ad ends unfinished.
// Only a test's own call may make one ready.
using System;

namespace Ads
{
    public static class AdService
    {
        static bool readyForTest;

        public static bool IsReady() { return readyForTest; }

        /// <summary>Shows an ad; the callback hears whether it was watched to the end.</summary>
        public static void Show(Action<bool> onFinished)
        {
            bool finished = readyForTest;
            readyForTest = false;
            onFinished?.Invoke(finished);
        }

        /// <summary>For tests only: the next ad is ready and is watched to the end.</summary>
        public static void MakeReadyForTest() { readyForTest = true; }
    }
}
