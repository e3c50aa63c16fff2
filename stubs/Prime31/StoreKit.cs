// Stand-in for Prime31's StoreKit plug-in (Apple in-app purchase). There is no App Store here: it
// answers as an account that has paid for nothing, so a purchase fails and a restore finds nothing.
// Only tests may set paidProduct, the product this account has paid for.
using System;
using UnityEngine;

namespace Prime31
{
    public static class StoreKit
    {
        /// <summary>
        /// Test hook: the product id this account has paid for; null (nothing paid) by default.
        /// </summary>
        public static string paidProduct;

        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action restoreTransactionsFinishedEvent;

        public static void purchaseProduct(string productIdentifier, int quantity)
        {
            if (productIdentifier != null && productIdentifier == paidProduct)
            {
                Engine.Print("[store] apple purchase " + productIdentifier + ": paid");
                purchaseSucceededEvent(productIdentifier);
            }
            else
            {
                Engine.Print("[store] apple purchase " + productIdentifier + ": failed, not paid");
                purchaseFailedEvent("payment not made");
            }
        }

        /// <summary>
        /// Sends each purchase the account owns as a succeeded purchase, then says the restore ended.
        /// </summary>
        public static void restoreCompletedTransactions()
        {
            if (paidProduct != null)
            {
                Engine.Print("[store] apple restore: " + paidProduct);
                purchaseSucceededEvent(paidProduct);
            }
            else
            {
                Engine.Print("[store] apple restore: nothing to restore");
            }
            restoreTransactionsFinishedEvent();
        }
    }
}
