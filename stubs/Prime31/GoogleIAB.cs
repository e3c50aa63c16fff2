// Stand-in for Prime31's GoogleIAB plug-in (Google Play billing). There is no Play store here: it
// answers as an account that has paid for nothing, so a purchase fails and the inventory is empty.
// Only tests may set paidProduct, the product this account has paid for.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        /// <summary>
        /// Test hook: the product id this account has paid for; null (nothing paid) by default.
        /// </summary>
        public static string paidProduct;

        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<List<string>> queryInventorySucceededEvent;

        private static bool m_BillingReady;

        /// <summary>
        /// Connects to billing; until then subscriptions are reported unsupported.
        /// </summary>
        public static void init()
        {
            m_BillingReady = true;
            Engine.Print("[store] google billing ready");
        }

        public static bool areSubscriptionsSupported()
        {
            return m_BillingReady;
        }

        public static void purchaseProduct(string sku)
        {
            if (sku != null && sku == paidProduct)
            {
                Engine.Print("[store] google purchase " + sku + ": paid");
                purchaseSucceededEvent(sku);
            }
            else
            {
                Engine.Print("[store] google purchase " + sku + ": failed, not paid");
                purchaseFailedEvent("payment not made");
            }
        }

        /// <summary>
        /// Answers with the asked products that the account owns.
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            var owned = new List<string>();
            foreach (var sku in skus)
            {
                if (sku != null && sku == paidProduct)
                {
                    owned.Add(sku);
                }
            }
            Engine.Print("[store] google inventory: " + (owned.Count > 0 ? string.Join(", ", owned) : "nothing owned"));
            queryInventorySucceededEvent(owned);
        }
    }
}
