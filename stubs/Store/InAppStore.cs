// Stands in for the platform's in-app purchase service, unreachable: it knows no prices and leaves every purchase unpaid, unless a test plays the store through Prices and Pay.
using System;
using System.Collections.Generic;

namespace Store
{
    public static class InAppStore
    {
        public static Dictionary<string, string> Prices = new Dictionary<string, string>();
        public static Func<string, int, bool> Pay;

        public static void RequestProducts(List<string> inProductIds, Action<Dictionary<string, string>> inOnDone)
        {
            Dictionary<string, string> found = new Dictionary<string, string>();
            foreach (string id in inProductIds)
                if (Prices.ContainsKey(id))
                    found[id] = Prices[id];
            inOnDone(found);
        }

        public static void Purchase(string inProductId, int inCount, Action<bool> inOnDone)
        {
            inOnDone(Pay != null && Pay(inProductId, inCount));
        }
    }
}
