// Stand-in for the app store: every purchase answers unpaid. Only a test's own call may make it
// answer paid.
using System;
using UnityEngine;

namespace Store
{
    public static class StoreService
    {
        static bool paidForTest;

        static StoreService() { Engine.reset += () => paidForTest = false; }

        /// <summary>Asks the store to buy a product; the callback hears whether it was paid.</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            onResult?.Invoke(paidForTest);
        }

        /// <summary>For tests only: purchases are paid, until the world is reset.</summary>
        public static void AnswerPaidForTest() { paidForTest = true; }
    }
}
