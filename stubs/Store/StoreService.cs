// Stand-in for the app store: every purchase answers unpaid. Only a test's own call may make it
// answer paid.
using System;

namespace Store
{
    public static class StoreService
    {
        static bool paidForTest;

        /// <summary>Asks the store to buy a product; the callback hears whether it was paid.</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = paidForTest;
            paidForTest = false;
            onResult?.Invoke(paid);
        }

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void AnswerPaidForTest() { paidForTest = true; }
    }
}
