// Stand-in for the app store behind IAPMgr: a fixed product list; every purchase is answered unpaid unless a test says otherwise.
using System;
using UnityEngine;

namespace Billing
{
    public class Product
    {
        public string id;
        public string priceString;
    }

    public static class Store
    {
        static readonly Product[] products =
        {
            new Product { id = "stone_small", priceString = "$0.99" },
            new Product { id = "stone_medium", priceString = "$4.99" },
            new Product { id = "stone_large", priceString = "$9.99" },
        };
        static bool paid;

        static Store()
        {
            EngineLoop.resetting += () => paid = false;
        }

        // null if unknown
        public static Product getProduct(string id)
        {
            return Array.Find(products, p => p.id == id);
        }

        // Answers at once; paid only after a test called answerPaidForTest(true).
        public static void purchase(string id, Action<Product, bool> onResult)
        {
            Product p = getProduct(id);
            onResult(p, p != null && paid);
        }

        public static void answerPaidForTest(bool paid)
        {
            Store.paid = paid;
        }
    }
}
