// Stands in for the platform's in-app purchase service, unreachable: it knows no prices and leaves every purchase unpaid, unless a test plays the store through Prices and Pay. Like a store, it answers a purchase on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
    public static class InAppStore
    {
        public static Dictionary<string, string> Prices = new Dictionary<string, string>();
        public static Func<string, int, bool> Pay;
        static Answerer _Answerer;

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
            if (!_Answerer)
            {
                _Answerer = new GameObject("InAppStore").AddComponent<Answerer>();
                UnityEngine.Object.DontDestroyOnLoad(_Answerer.gameObject);
            }
            _Answerer.Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, () => inOnDone(Pay != null && Pay(inProductId, inCount))));
        }

        // Answers, each frame, the purchases asked for on an earlier frame.
        class Answerer : MonoBehaviour
        {
            public readonly List<KeyValuePair<int, Action>> Pending = new List<KeyValuePair<int, Action>>();

            void Update()
            {
                List<KeyValuePair<int, Action>> due = Pending.FindAll(p => p.Key < Time.frameCount);
                Pending.RemoveAll(p => p.Key < Time.frameCount);
                foreach (KeyValuePair<int, Action> answer in due)
                    answer.Value();
            }
        }
    }
}
