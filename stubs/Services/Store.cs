// Stand-in for the app store's billing service (not the store): nothing is paid here, so every
// purchase and every restore answers unpaid. Only a test's own call marks a product as bought.
using System;
using System.Collections.Generic;

namespace Billing
{
    /// <summary>
    /// The store that UnityIAP buys from and restores through.
    /// </summary>
    public static class Store
    {
        private static readonly HashSet<string> bought = new HashSet<string>();

        /// <summary>
        /// For a test's own call only.
        /// </summary>
        public static void MarkBought(string productId)
        {
            bought.Add(productId);
        }

        public static void Clear()
        {
            bought.Clear();
        }

        /// <summary>
        /// True when the product is paid for.
        /// </summary>
        public static bool Buy(string productId)
        {
            Console.WriteLine("store: purchase of " + productId + (bought.Contains(productId) ? " paid" : " not paid"));
            return bought.Contains(productId);
        }

        /// <summary>
        /// The products bought earlier.
        /// </summary>
        public static List<string> Restore()
        {
            Console.WriteLine("store: restore found " + bought.Count + " product(s)");
            return new List<string>(bought);
        }
    }
}
