// Stand-in for the engine's in-app purchase service (UnityEngine.Purchasing) and its purchase
// button, a store billing service that is not rebuilt: a purchase answers unpaid, prints a
// [billing] line and completes nothing. Only a test's own call to SetPaying makes it pay.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class Product
    {
    }

    public class IAPButton : MonoBehaviour
    {
        private static bool paying;

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        public static void SetPaying(bool pays) { paying = pays; }

        public void PurchaseProduct()
        {
            if (!paying)
            {
                Console.WriteLine("[billing] " + productId + " not paid");
                return;
            }
            onPurchaseComplete.Invoke(new Product());
        }

        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }
    }
}
