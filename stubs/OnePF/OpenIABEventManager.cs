// Stand-in for OnePF's OpenIABEventManager: the SDK's object in the scene that raises the billing events.
// It delivers the OpenIAB stand-in's answers a frame after the call and holds the stand-in store (its
// inventory and a purchase a test has paid for), so that Player.Reset clears them with the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public sealed class OpenIABEventManager : SdkSceneObject<OpenIABEventManager>
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal bool m_Bound;
        internal readonly Inventory m_Store = new Inventory();
        internal Purchase m_NextPurchase;

        internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
        internal static void RaiseQueryInventorySucceeded(Inventory inventory) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
        internal static void RaiseQueryInventoryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
        internal static void RaisePurchaseSucceeded(Purchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
        internal static void RaisePurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
        internal static void RaiseConsumePurchaseSucceeded(Purchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
        internal static void RaiseConsumePurchaseFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
    }
}
