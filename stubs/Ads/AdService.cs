// Stand-in for the mobile ad service: no ad is ever ready here and a shown ad ends unfinished.
// Only a test's own call may make ads ready.
using System;
using UnityEngine;

namespace Ads
{
    public static class AdService
    {
        static bool readyForTest;

        static AdService() { Engine.reset += () => readyForTest = false; }

        public static bool IsReady() { return readyForTest; }

        /// <summary>Shows an ad; the callback hears whether it was watched to the end.</summary>
        public static void Show(Action<bool> onFinished)
        {
            onFinished?.Invoke(readyForTest);
        }

        /// <summary>For tests only: ads are ready and are watched to the end, until the world is reset.</summary>
        public static void MakeReadyForTest() { readyForTest = true; }
    }
}
